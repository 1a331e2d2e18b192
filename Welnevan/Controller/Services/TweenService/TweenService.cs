/*
 * Owns the list of running tweens and advances them once per frame through Updatable.Update. Each
 * frame every tween receives deltaTime. Any tween that then reports complete is disposed and
 * removed from the list, and its OnComplete is invoked with it. The accessors dictionary, filled
 * once in the constructor, is shared with subclasses that build tweens.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.TweenService
{
    public class TweenService : ITweenService,
        Updatable
    {
        readonly List<ITween> tweens = new List<ITween>();
        protected Dictionary<AccessorTypes, ITweenAccessor> accessors;

        public TweenService()
        {
            accessors = new Dictionary<AccessorTypes, ITweenAccessor>();
            accessors.Add(AccessorTypes.Position, new PositionAccessor());
            accessors.Add(AccessorTypes.Scale, new ScaleAccessor());
            accessors.Add(AccessorTypes.Rotation, new RotationAccessor());
        }

        public void Add(ITween tween)
        {
            tweens.Add(tween);
        }

        public void Remove(ITween tween)
        {
            // Null is ignored, and a tween that is not in the list is still disposed.
            if (tween == null)
            {
                return;
            }

            tween.Dispose();
            tweens.Remove(tween);
        }

        public void Update(float deltaTime)
        {
            // Count is read on each pass, so tweens added by a completion callback are updated in
            // this same loop. When the current tween is removed, the next one shifts into index i
            // and is not updated until the following frame.
            for (var i = 0; i < tweens.Count; i++)
            {
                var tween = tweens[i];
                tween.Update(deltaTime);

                if (tween.IsComplete())
                {
                    // The callback is captured before Remove disposes the tween, so it still runs
                    // and receives the tween after disposal.
                    var onComplete = tween.OnComplete;

                    Remove(tween);

                    if (onComplete != null)
                    {
                        onComplete.Invoke(tween);
                    }

                }
            }
        }
    }
}
