/*
 * A police bonus that clears a one-cell-wide lane from the spawn cell onward, with only the
 * police-light state applied on spawn.
 */
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    using Boost.PoliceCar;
    using Model;
    using View;

    public class RegularPoliceController : PoliceController
    {
        public RegularPoliceController(IBoardModel model, IBoardView view) : base(model, view)
        {
            Spawner = new PoliceSpawner(model, new [] {  CarStateTypes.POLICE_LIGHT });
        }

        /// <summary>
        /// Queues the current cell before stepping, so the start cell is included and the first
        /// out-of-bounds cell is not, but that cell is returned as the end position. For example,
        /// from x=3 stepping +1 with 3 and 4 in bounds and 5 out, cells 3 and 4 are queued and x=5
        /// is returned.
        /// </summary>
        protected override Utils.Point EnqueueCleanAndReturnFinalPosition(Utils.Point position, int direction)
        {
            while(true)
            {
                Cleaner.Enqueue(position);
                position = Model.FinderModule.Helper.GetNextPosition(position, direction);

                if (Model.BoundsModule.IsOutOfBounds(position))
                    break;
            }
            return position;
        }
    }
}
