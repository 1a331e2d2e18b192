/*
 * Rush-hour step that builds the rush-hour background animation under the GUI game object on its
 * first Update and then reports itself complete. Later Updates do nothing. Destroy finishes the
 * animation if one was built.
 */
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.RushHours
{
    public class RushHoursBaner : IRushHourUpdatable
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private bool completed;
        private bool isFirstEnter = true;
        private IAnimationBuilder rushBackgroundAnimation;

        public RushHoursBaner(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Update(float deltaTime)
        {
            // Stops a second background animation from being built on later ticks.
            if (!isFirstEnter)
            {
                return;
            }

            rushBackgroundAnimation = View.AnimationService.GetRushHourBackgroundAnimation().SetParent(View.GuiView.GO.transform).Build();

            isFirstEnter = false;
            completed = true;
        }

        public void Destroy()
        {
            // The animation is null if Update never ran, so Destroy has nothing to finish.
            if (rushBackgroundAnimation != null)
            {
                rushBackgroundAnimation.Finish();
            }
        }
    }
}
