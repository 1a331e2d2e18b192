/*
 * A police bonus that clears a lane three cells wide. Its spawner applies both the flame and
 * police-light states, and each step of the lane walk queues the centre cell plus its two side
 * cells.
 */
using System.Collections.Generic;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    using Boost.PoliceCar;
    using Model;
    using View;

    public class MegaPoliceController : PoliceController
    {
        public MegaPoliceController(IBoardModel model, IBoardView view) : base(model, view)
        {
            Spawner = new PoliceSpawner(model, new [] {  CarStateTypes.FLAME, CarStateTypes.POLICE_LIGHT });
        }

        /// <summary>
        /// Steps before queueing, so the start cell itself is never queued. Side directions turn
        /// the 1 to 4 direction by one with wraparound: for direction 4, left uses 1 and right uses
        /// 3; for direction 1, left uses 2 and right uses 4. The first out-of-bounds step is still
        /// queued with its sides before the loop stops, and it is returned as the end position.
        /// </summary>
        protected override Utils.Point EnqueueCleanAndReturnFinalPosition(Utils.Point position, int direction)
        {
            while(true)
            {
                position = Model.FinderModule.Helper.GetNextPosition(position, direction);
                var left = Model.FinderModule.Helper.GetNextPosition(position, 
                    direction + 1 == 5 ? 1 : direction + 1);
                var right = Model.FinderModule.Helper.GetNextPosition(position, 
                    direction - 1 == 0 ? 4 : direction - 1);
                Cleaner.Enqueue(new List<Utils.Point> { position, left, right });

                if (Model.BoundsModule.IsOutOfBounds(position))
                    break;
            }
            return position;
        }
    }
}
