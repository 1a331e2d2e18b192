/*
 * Strips blocker layers from a board field and credits blocker score for each layer removed.
 * Instances come from a pool, so Init must hand over the board model before any other call, and
 * OnDestroy drops it again. Decrease takes one layer with an animation step, while Remove and
 * RemoveWithoutAnim clear every remaining layer at once.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class BlockStateRemover : Pool<BlockStateRemover>, IBlockStateRemover, IDisposable
    {
        private IBoardModel Model;

        public BlockStateRemover Init(IBoardModel model)
        {
            Model = model;
            return this;
        }

        /// <summary>
        /// At Block 0 the last layer goes and the BLOCKED status is removed. Otherwise the
        /// animation is chosen from the count before it is decremented, so Block 2 plays
        /// FROM_THREE_TO_TWO and then becomes 1.
        /// </summary>
        public void Decrease(IFieldModel field)
        {
            if (field.Block == 0)
            {
                field.RemoveStatus(CarStateTypes.BLOCKED);
            }
            else
            {
                field.UpdateStatus(CarStateTypes.BLOCKED, GetAnimationHash(field.Block));
                field.Block--;
            }

            Model.ScoreController.Add(ScoreType.BLOCKER);
        }

        public void Remove(IFieldModel field)
        {
            field.RemoveStatus(CarStateTypes.BLOCKED);
            RemoveWithoutAnim(field);
        }

        public void RemoveWithoutAnim(IFieldModel field)
        {
            // Adds Block + 1 score entries, one more than the counter: Block 2 gives three, and
            // Block 0 still gives one.
            for (int i = 0; i <= field.Block; i++)
            {
                Model.ScoreController.Add(ScoreType.BLOCKER);
            }

            field.Block = 0;
        }

        protected override void OnDestroy()
        {
            Model = null;
        }

        private int GetAnimationHash(int value)
        {
            if (value == 2)
            {
                return AnimationHashes.FROM_THREE_TO_TWO;
            }

            return AnimationHashes.FROM_TWO_TO_ONE;
        }
    }
}
