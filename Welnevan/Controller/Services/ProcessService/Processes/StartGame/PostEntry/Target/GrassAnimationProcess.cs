/*
 * Bounces each tile that carries any target layer, one per timer tick, with a "grass_in" sound
 * each time, and makes a Car on that same tile jump. The first Process call fills a stack through
 * the inherited FillStacks and the AddToStack override. Each later call counts the shared timer
 * down and pops one tile once it falls below zero. The process completes on the call after the
 * stack empties, or on the first call if no tile qualified.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target
{
    public class GrassAnimationProcess : AbstractSpiral, IProcess
    {
        private const float AnimateOffset = 0.05f;
        private readonly IBoardView View;
        private readonly IBoardModel Model;

        private Stack<ITileModel> tilesStack = new Stack<ITileModel>();

        private bool completed = false;
        private bool IsFirstEnter = true;

        private float time = 0f;

        public GrassAnimationProcess(IBoardView view, IBoardModel model)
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
            // The timer starts at 0, so the first tile animates at once. After each pop it is
            // reset to 0.05 s.
            time -= Time.deltaTime;
            if (tilesStack.Count > 0)
            {
                AnimateNextTile();
            }
            else
            {
                completed = true;
            }
        }

        protected override void AddToStack(int x, int y)
        {
            ITileModel tileModel = Model.GetTile(x, y);
            // Any layer value above None qualifies, so chopper tiles are also bounced here.
            if (tileModel != null && tileModel.Target > TargetLayers.None)
            {
                tilesStack.Push(tileModel);
            }
        }

        private void AnimateNextTile()
        {
            if (time < 0f)
            {
                var model = tilesStack.Pop();
                // The depth passed for the tile view is derived from the tile's row through
                // SortVertically, so different rows get different sort values.
                var tile = View.TileCreator.GetTile(model.Position, SortOrder.SortVertically(0.9002f, model.Position.y));       
                tile.GetComponent<Animator>().SetTrigger(AnimationHashes.BOARD_BOUNCE);

                BounceFieldIfIsCar(model.Position);

                time = AnimateOffset;
                View.AudioService.Play("grass_in", 1f);
            }
        }

        private void BounceFieldIfIsCar(Point point)
        {
            // Only the field at the tile's own position is checked, not its neighbours.
            var field = Model.GetField(point.x, point.y);
            if (field != null && field.IsTypeOf(Welnevan.Model.FIELDS.Car))
            {
                JumpField(field);
            }
        }
        /// <summary>
        /// The caller has already checked that the field is not null and is a Car.
        /// </summary>
        private void JumpField(IFieldModel field)
        {
            field.ReplaceAnimation(AnimationHashes.JUMP);
            field.ReplaceAnimation(AnimationHashes.NONE);
        }
    }
}
