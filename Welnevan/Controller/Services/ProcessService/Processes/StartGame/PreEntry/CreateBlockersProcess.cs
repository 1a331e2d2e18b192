/*
 * Creates views for Blocker fields that have no stake and a non-negative Id, in one Process call
 * that then marks the process complete. Lawn blockers also switch their "Child" part on or off
 * depending on whether the tile at y + 1 is empty.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateBlockersProcess : IProcess
    {
        private const string Child = "Child";

        private readonly IBoardModel Model;
        private readonly IBoardView View;

        private bool completed = false;

        public CreateBlockersProcess(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            foreach (var field in Model.GameFields)
            {
                // Blockers with a stake or with a negative Id get no view from this process.
                if (field.IsTypeOf(Welnevan.Model.FIELDS.Blocker) && field.Stake == 0 && field.Id >= 0)
                {
                    CreateFieldView(field);
                }
            }

            completed = true;
        }

        private void CreateFieldView(IFieldModel field)
        {
            View.CreateField(field);
            // The asset path is compared without regard to case.
            if (String.Equals(field.Asset, "lawnBlocker/lawnBlocker.prefab", StringComparison.OrdinalIgnoreCase))
            {
                SetBottom(field);
            }
        }

        private void SetBottom(IFieldModel field)
        {
            // The child is switched on when the tile at y + 1 is missing or blocked, and switched
            // off otherwise.
            if (IsEmptyTile(field.Position.x, field.Position.y + 1))
            {
                field.ActivateChild(Child);
            }
            else
            {
                field.DeactivateChild(Child);
            }
        }

        private bool IsEmptyTile(int x, int y)
        {
            ITileModel tile = Model.GetTile(x, y);
            return tile == null || tile.IsBlocked;
        }
    }
}
