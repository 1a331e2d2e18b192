/*
 * Pooled base for a sound that may be requested many times but plays at most once per Delay().
 * Play only sets a flag. Update plays Sound() when the cooldown has run out and a request is
 * pending, then restarts the cooldown. For example, with a 0.1 delay, three Play calls in one
 * frame give one sound, and a call 0.05 later waits for the cooldown to end.
 */
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils.Pool;
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public abstract class AbstractSingleSoundPlayer<T> : Pool<T> where T : AbstractSingleSoundPlayer<T>, new()
    {
        public IBoardView View;
        public bool shouldPlay;
        private float delay;

        protected abstract float Delay();
        protected abstract string Sound();

        public T Init(IBoardView view)
        {
            View = view;

            return (T) this;
        }

        public void Play()
        {
            shouldPlay = true;
        }

        public void Update(float deltaTime)
        {
            if (delay >= 0)
            {
                delay -= deltaTime;
            }

            if (delay <= 0 && shouldPlay)
            {
                View.AudioService.Play(Sound());
                delay = Delay();
                shouldPlay = false;
            }
        }

        /// <summary>
        /// Drops a pending request and leaves the cooldown as it is.
        /// </summary>
        public void Refresh()
        {
            shouldPlay = false;
        }

        /// <summary>
        /// Resets all state, so a reused instance starts with no cooldown, no request and no view.
        /// </summary>
        protected override void OnDestroy()
        {
            shouldPlay = false;
            delay = 0;
            View = null;
        }
    }
}
