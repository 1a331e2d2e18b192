/*
 * Turns a field model into a spawning police car. It takes the field off the grid holder, applies
 * each status given to the constructor in order, picks a start animation from the field's
 * direction, then moves the field to the final point with a fixed sort value.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar
{
    public class PoliceSpawner : IPoliceSpawner
    {
        private readonly IBoardModel Model;
        /// <summary>
        /// Statuses shown on every spawned field, in the order passed to the constructor; an empty
        /// array shows none.
        /// </summary>
        private readonly CarStateTypes[] animStates;

        public PoliceSpawner(IBoardModel model, params CarStateTypes[] animStates)
        {
            Model = model;
            this.animStates = animStates;
        }
        public void OnSpawn(IFieldModel fieldModel, Utils.Point finalPoint)
        {
            Model.HolderModule.RemoveFieldOnGrid(fieldModel);
            for (int i = 0; i < animStates.Length; i++)
                fieldModel.ShowStatus(animStates[i]);
            fieldModel.ReplaceAnimation(GetAnimationHash(fieldModel.Direction));
            fieldModel.ReplacePosition(finalPoint);
            fieldModel.ReplaceSort(-2.5f);
        }

        /// <summary>
        /// Direction 4 maps to the upward start, 2 to the downward start, and any other value falls
        /// back to the leftward start.
        /// </summary>
        private int GetAnimationHash(int direction)
        {
            if (direction == 4)
                return AnimationHashes.POLICE_START_UP;
            if (direction == 2)
                return AnimationHashes.POLICE_START_DOWN;

            return AnimationHashes.POLICE_START_LEFT;
        }
    }
}
