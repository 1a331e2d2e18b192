/*
 * Shared spawn flow for police bonuses. OnSpawn resets the move direction, lets the subclass walk
 * the lane and queue cells, passes the end position to the spawner, starts the cleaner and plays
 * the line-clear sound. Subclasses must assign Spawner in their constructors, because OnSpawn uses
 * it.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    using Boost.PoliceCar;
    using Model;
    using View;

    public abstract class PoliceController : IBonusCarController
    {
        protected readonly IBoardModel Model;
        protected readonly IBoardView View;

        public IPoliceCleaner Cleaner;
        public IPoliceSpawner Spawner;

        public bool Check()
        {
            // Always false, so BonusCarController.Check reports nothing pending after a police
            // spawn.
            return false;
        }

        public PoliceController(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            Cleaner = new PoliceCleaner(model, view);
        }

        public bool OnSpawn(IFieldModel fieldModel)
        {
            Model.MoveController.ResetDirection();
            var position = EnqueueCleanAndReturnFinalPosition(fieldModel.Position, fieldModel.Direction);
            Spawner.OnSpawn(fieldModel, position);
            Cleaner.Activate();
            View.AudioService.Play("line_clear");
            // Returning false makes BonusCarController.OnSpawn return false for every police car.
            return false;
        }

        protected abstract Utils.Point EnqueueCleanAndReturnFinalPosition(Utils.Point position, int direction);

        public void Refresh()
        {
            Cleaner.Destroy();
        }
    }
}
