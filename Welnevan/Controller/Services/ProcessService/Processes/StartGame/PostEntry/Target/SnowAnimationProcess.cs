/*
 * Starts a snow animation over each tile that has a target layer, all at once on the first Process
 * call, and tracks how many are still running. Each started animation adds one to a counter, and
 * its Done callback takes one away. Complete becomes true when the counter is back at 0. The
 * "snow_in" sound plays once, even if no tile qualified.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target
{
    public class SnowAnimationProcess : IProcess
    {
        private readonly IBoardView View;

        private readonly IBoardModel Model;

        private bool complete = false;

        private int animationsInProgress = 0;

        private bool isFirstEnter = true;

        public SnowAnimationProcess(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;
        }

        public bool IsComplete()
        {
            return complete;
        }

        public void Process()
        {
            // Only the first call does any work. After that, completion depends only on the
            // animation callbacks.
            if (!isFirstEnter) return;
            for (int x = 0; x < Model.Dimension.x; x++)
            {
                for (int y = 0; y < Model.Dimension.y; y++)
                {
                    PlaySnowStartAnimationIfShould(Model.GetTile(x, y));
                }
            }
            // If no tile has a target, the counter is 0 and the process completes right away.
            complete = animationsInProgress == 0;
            View.AudioService.Play("snow_in", 1f);
            isFirstEnter = false;
        }

        private void PlaySnowStartAnimationIfShould(ITileModel tileModel)
        {
            if (tileModel == null || tileModel.Target == TargetLayers.None) return;
            // The counter is raised before the animation is built, so a callback that fires cannot
            // bring it below the number of animations started.
            animationsInProgress++;
            var animationParam = View.AnimationService.GetSnowStartAnimation();
            // The tile's board position and the tile scale are passed to the animation, so each
            // effect sits over its own tile.
            var position = (Vector3)View.PositionProvider.GetPosition(tileModel.Position);
            var scale = (Vector2)(View.PositionProvider.TileScale);
            animationParam.SetPosition(position).SetScale(scale)
                .Done(OnAnimationFinished).Build();
        }

        private void OnAnimationFinished()
        {
            // For example, with three snow tiles the counter goes 3, 2, 1, 0, and only the last
            // callback sets complete.
            complete = (--animationsInProgress) == 0;
        }
    }
}
