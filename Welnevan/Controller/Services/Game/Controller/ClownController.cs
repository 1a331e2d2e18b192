/*
 * Clears the clown's own cell and its four side neighbours when the clown bonus fires, without
 * awarding points for any cell. OnSpawn stores the clown field. Check reports whether that exact
 * object still occupies its stored board position. Refresh does the clearing and then forgets the
 * field, so it must follow a spawn.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    using Joker.ColorPicker;
    using Joker.SplashHelper;
    using Model;
    using View;

    public class ClownController : IBonusCarController
    {

        private readonly IBoardModel Model;
        private readonly IBoardView View;
        public IFieldModel clownField;

        public ClownController(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public bool Check()
        {
            // The comparison is by reference, so a different field object now sitting at that cell
            // makes the check fail.
            return clownField != null && Model.GetField(clownField.Position.x, clownField.Position.y) == clownField;
        }

        public bool OnSpawn(IFieldModel fieldModel)
        {
            clownField = fieldModel;
            return true;
        }

        public void Refresh()
        {
            // The clown's own cell is cleaned with no animation or sound; only the neighbours get
            // both.
            Model.TileCleaner.Clean(clownField.Position, addScore: false);
            // Neighbours are handled in the order x-1, y-1, x+1, y+1.
            CleanAndAnimate(new Utils.Point(clownField.Position.x - 1, clownField.Position.y));
            CleanAndAnimate(new Utils.Point(clownField.Position.x, clownField.Position.y - 1));
            CleanAndAnimate(new Utils.Point(clownField.Position.x + 1, clownField.Position.y));
            CleanAndAnimate(new Utils.Point(clownField.Position.x, clownField.Position.y + 1));
            // Cleared so Check returns false until the next clown spawns.
            clownField = null;
            View.Locker.Increase("ClownController:Refresh");
            View.Locker.Decrease("ClownController:Refresh");
        }

        private void CleanAndAnimate(Utils.Point position)
        {
            // The animation is placed at the cell's view position and scale before the model cell
            // is cleaned.
            View.AnimationService.GetClownAnimation(
                View.PositionProvider.GetPosition(position),
                View.PositionProvider.TileScale
            ).Build();
            Model.TileCleaner.Clean(position, addScore: false);
            View.AudioService.Play("clown_use", 0.25f);
        }
    }
}
