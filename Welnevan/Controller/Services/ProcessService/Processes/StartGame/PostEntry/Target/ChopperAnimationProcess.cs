/*
 * Bounces each tile whose target layer is Chopper, one per timer tick, and makes Car fields under
 * a landing chopper jump. It works like the other target animations: the first Process call fills
 * a stack through the inherited FillStacks and the AddToStack override, and later calls pop one
 * tile each time the 0.05 s timer runs out. For each popped tile, the tile's view gets the chopper
 * bounce trigger and a bounce sound plays. A 2×2 block of fields starting at the tile's position
 * is then checked for cars. The process completes on the call after the stack empties.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target
{
    public class ChopperAnimationProcess : AbstractSpiral, IProcess
    {
        private const float AnimateOffset = 0.05f;
        private readonly IBoardView View;
        private readonly IBoardModel Model;

        private Stack<ITileModel> tilesStack = new Stack<ITileModel>();

        private bool completed = false;
        private bool IsFirstEnter = true;

        private float time = 0f;

        public ChopperAnimationProcess(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            if ((IsFirstEnter))
            {
                FillStacks(Model.Dimension);                
                IsFirstEnter = false;
            }
            // The timer starts at 0, so the first chopper animates on the first call, and after
            // that one chopper animates every 0.05 s or more.
            time -= Time.deltaTime;
            if (tilesStack.Count > 0)
            {
                AnimateNextTile();
            }
            else
            {
                // With no chopper tiles, completion is flagged on the first call.
                completed = true;
            }
        }

        protected override void AddToStack(int x, int y)
        {
            ITileModel tileModel = Model.GetTile(x, y);
            // The layer must equal Chopper exactly; other target layers are ignored here.
            if (tileModel != null && tileModel.Target == TargetLayers.Chopper)
            {
                tilesStack.Push(tileModel);
            }
        }

        private void AnimateNextTile()
        {
            if (time < 0f)
            {
                var model = tilesStack.Pop();
                // The tile view is looked up with the same fixed depth value for every chopper.
                var tileView = View.TileCreator.GetTile(model.Position, 0.9602f);
                tileView.GetComponent<Animator>().SetTrigger(AnimationHashes.BOARD_CHOPPER_BOUNCE);

                JumpCarFieldsOnLanding(model.Position);

                time = AnimateOffset;
                Model.SoundController.BounceQueuePlayer.Bounce();
            }
        }

        /// <summary>
        /// The four fields checked are (x, y), (x+1, y), (x, y+1) and (x+1, y+1). For a chopper at
        /// (3, 5), that is (3,5), (4,5), (3,6) and (4,6).
        /// </summary>
        private void JumpCarFieldsOnLanding(Point point)
        {
            JumpField(Model.GetField(point.x, point.y));
            JumpField(Model.GetField(point.x + 1, point.y));
            JumpField(Model.GetField(point.x, point.y + 1));
            JumpField(Model.GetField(point.x + 1, point.y + 1));
        }

        private void JumpField(IFieldModel field)
        {
            // Null is accepted here, because the neighbouring coordinates can fall outside the
            // board.
            if (field != null && field.IsTypeOf(Welnevan.Model.FIELDS.Car))
            {
                field.ReplaceAnimation(AnimationHashes.JUMP);
                field.ReplaceAnimation(AnimationHashes.NONE);
            }
        }
    }
}
