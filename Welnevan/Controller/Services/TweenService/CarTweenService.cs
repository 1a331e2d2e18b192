/*
 * Builds the game's ready-made animations on top of the tween runner it inherits. Each method
 * takes a tween from its type's Create and gives it an easing function or an AnimationCurve. It
 * then picks a transform accessor from the inherited accessors dictionary plus a channel code,
 * reads start values from the GameObject's transform at call time, sets end values, and registers
 * the tween with Add so TweenService.Update advances it every frame. Curve-based methods take both
 * curve and duration from AnimationFactoryService by AnimationType, while easing-based ones use
 * fixed or caller-given durations. The returned ITween is the handle a caller can later pass to
 * Remove.
 */
using System;
using Welnevan.Controller.Services.AnimationFactoryService;
using Welnevan.Controller.Utils.Pool;
using static Welnevan.View.AnimationReference;
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public class CarTweenService : TweenService, ICarTweenService
    {
        /// <summary>
        /// Supplies the curve and the duration for each AnimationType used by the curve-based
        /// methods.
        /// </summary>
        private readonly IAnimationFactoryService AnimationFactoryService;

        public CarTweenService(IAnimationFactoryService animationFactoryService)
        {
            AnimationFactoryService = animationFactoryService;
        }

        /// <summary>
        /// Runs onComplete once duration seconds of Update time have passed; a duration of zero or
        /// less never completes, because DummyTween only finishes for a positive duration.
        /// </summary>
        public ITween Delay(float duration, Action<ITween> onComplete)
        {
            var tween = DummyTween.Create().SetDuration(duration);
            tween.OnComplete = onComplete;
            Add(tween);
            return tween;
        }

        /// <summary>
        /// onUpdate receives each frame's deltaTime, not the progress; as with Delay, a duration of
        /// zero or less keeps the tween running until it is removed.
        /// </summary>
        public ITween DummyUpdate(float duration, Action<float> onUpdate)
        {
            var tween = DummyTween.Create().SetDuration(duration);
            tween.SetOnUpdate(onUpdate);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// A tiny positive duration is used because zero would never complete; any frame with a
        /// deltaTime of at least 0.001 finishes it, so onComplete runs on the next
        /// TweenService.Update.
        /// </summary>
        public ITween CallOnNextUpdate(Action<ITween> onComplete)
        {
            var tween = DummyTween.Create().SetDuration(0.001f);
            tween.OnComplete = onComplete;
            Add(tween);
            return tween;
        }

        /// <summary>
        /// count is truncated to whole frames; with count 3 the counter goes 3, 2, 1, 0 and
        /// onComplete runs on the third Update.
        /// </summary>
        public ITween CallOnFrame(int count, Action<ITween> onComplete)
        {
            var tween = FrameTween.Create().SetDuration(count);
            tween.OnComplete = onComplete;
            Add(tween);
            return tween;
        }

        /// <summary>
        /// onUpdate fires once per elapsed period and is always passed 0; with repeatCount 3 and
        /// duration 0.5 it fires at about 0.5, 1.0 and 1.5 seconds, and then the tween completes.
        /// </summary>
        public ITween CallRepeating(int repeatCount, float duration, Action<float> onUpdate)
        {
            var tween = RepeatTween.Create().Setup(repeatCount, duration).SetOnUpdate(onUpdate);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Channel code 3 moves x and y together and leaves z as it is.
        /// </summary>
        public ITween Move(GameObject go, Vector2 to, AnimationType type, Action<ITween> onComplete)
        {
            var tween = CurveTween.Create().SetCurve(AnimationFactoryService.GetCurve(type))
                .Setup(go, accessors[AccessorTypes.Position], 3, AnimationFactoryService.GetTime(type))
                .From(go.transform.position.x, go.transform.position.y).To(to.x, to.y).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Channel code 1 writes only x, so a tween running at the same time on the y of this
        /// object is not overwritten.
        /// </summary>
        public ITween MoveX(GameObject go, float to, AnimationType type, Action<ITween> onComplete)
        {
            var tween = CurveTween.Create().SetCurve(AnimationFactoryService.GetCurve(type))
                .Setup(go, accessors[AccessorTypes.Position], 1, AnimationFactoryService.GetTime(type))
                .From(go.transform.position.x).To(to).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Channel code 2 writes only y; no completion callback can be set through this method.
        /// </summary>
        public ITween MoveY(GameObject go, float to, AnimationType type)
        {
            var tween = CurveTween.Create().SetCurve(AnimationFactoryService.GetCurve(type))
                .Setup(go, accessors[AccessorTypes.Position], 2, AnimationFactoryService.GetTime(type))
                .From(go.transform.position.y).To(to);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// backIn overshoots before it shrinks. Starting from scale 1, at half time backIn(0.5) is
        /// about -0.088, which gives 1 + (-0.088)(0 - 1), about 1.09; the scale then falls to 0 by
        /// 0.2 seconds.
        /// </summary>
        public ITween ScaleDownCar(GameObject go, Action<ITween> onComplete)
        {
            var to = Vector2.zero;
            var tween = EaseTween.Create().SetEase(Easing.backIn)
                .Setup(go, accessors[AccessorTypes.Scale], 1, 0.2f)
                .From(go.transform.localScale.x, go.transform.localScale.y)
                .To(to.x, to.y).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Linear easing keeps the speed constant along the whole segment.
        /// </summary>
        public ITween MoveRailVehicle(GameObject go, Vector2 to, float duration, Action<ITween> onComplete)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Position], 3, duration)
                .From(go.transform.position.x, go.transform.position.y)
                .To(to.x, to.y).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Each leg takes half the duration, and Back makes the tween replay in reverse. With
        /// duration 0.4 and offset 0.2, a scale of 1 goes to 1.2 in 0.2 s and returns to 1 in the
        /// next 0.2 s. onComplete runs only after the return leg.
        /// </summary>
        public ITween ScaleUpAndDown(GameObject go, float offset, float duration, Action<ITween> onComplete)
        {
            var tween = EaseTween.Create().SetEase(Easing.backIn)
                .Setup(go, accessors[AccessorTypes.Scale], 1, duration / 2)
                .From(go.transform.localScale.x, go.transform.localScale.y)
                .To(go.transform.localScale.x + offset, go.transform.localScale.y + offset)
                .Back().SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Only y is moved; onComplete is attached only when one is given, and otherwise the tween
        /// completes with no callback.
        /// </summary>
        public ITween ScrollCamera(GameObject go, float to, float duration, Action<ITween> onComplete = null)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Position], 2, duration)
                .From(go.transform.position.y)
                .To(to);
            if (onComplete != null)
            {
                tween.SetOnComplete(onComplete);
            }

            Add(tween);
            return tween;
        }

        /// <summary>
        /// backOut overshoots past the target before settling, so the camera's x briefly passes 0
        /// and then comes back to it.
        /// </summary>
        public ITween CameraBoardEntry(GameObject go, float duration, Action<ITween> onComplete)
        {
            var tween = EaseTween.Create().SetEase(Easing.backOut)
                .Setup(go, accessors[AccessorTypes.Position], 1, duration)
                .From(go.transform.position.x)
                .To(0).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        public ITween CameraComplexBoardEntry(GameObject go, AnimationType animationType, Action<ITween> onComplete)
        {
            var tween = CurveTween.Create().SetCurve(AnimationFactoryService.GetCurve(animationType))
                .Setup(go, accessors[AccessorTypes.Position], 1, AnimationFactoryService.GetTime(animationType))
                .From(go.transform.position.x).To(0).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Works like the entry move, but always uses the BoardNext curve and time and takes its x
        /// target from the caller.
        /// </summary>
        public ITween CameraComplexBoardNext(GameObject go, float to, Action<ITween> onComplete)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.BoardNext)).Setup(go,
                    accessors[AccessorTypes.Position], 1, AnimationFactoryService.GetTime(AnimationType.BoardNext))
                .From(go.transform.position.x).To(to).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        public ITween Move(GameObject go, Vector2 position, float duration, Action<ITween> onComplete)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Position], 3, duration)
                .From(go.transform.position.x, go.transform.position.y)
                .To(position.x, position.y).SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        public ITween Move(GameObject go, Vector2 position, float duration)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Position], 3, duration)
                .From(go.transform.position.x, go.transform.position.y)
                .To(position.x, position.y);
            Add(tween);
            return tween;
        }

        public ITween Scale(GameObject go, Vector2 scale, float duration)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Scale], 1, duration)
                .From(go.transform.localScale.x, go.transform.localScale.y)
                .To(scale.x, scale.y);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// The start angle comes from localEulerAngles.z, while RotationAccessor writes the world
        /// rotation about the z axis.
        /// </summary>
        public ITween Rotate(GameObject go, float degree, float duration)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Rotation], 1, duration)
                .From(go.transform.localEulerAngles.z)
                .To(degree);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// SpriteTween has no chained setup, so Init sets the renderer, the frames, linear easing
        /// and the duration in one call.
        /// </summary>
        public ITween SpriteTween(SpriteRenderer renderer, Sprite[] sprites, float duration)
        {
            var tween = Pool<SpriteTween>.Create().Init(renderer, sprites, Easing.linear, duration);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Scales to 1.35 times the current size in 0.12 s and back in another 0.12 s; from scale 2
        /// it goes 2, then 2.7, then 2.
        /// </summary>
        public ITween BounceBarrier(GameObject go, Action<ITween> onComplete)
        {
            var tween = EaseTween.Create().SetEase(Easing.linear)
                .Setup(go, accessors[AccessorTypes.Scale], 1, 0.12f)
                .From(go.transform.localScale.x, go.transform.localScale.y)
                .To(go.transform.localScale.x * 1.35f, go.transform.localScale.y * 1.35f)
                .Back()
                .SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Ends at a fixed scale of 3 on both axes, whatever the starting scale.
        /// </summary>
        public ITween TargetFlyScale(GameObject go, Action<ITween> onComplete)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.TargetFlyScale))
                .Setup(go, accessors[AccessorTypes.Scale], 1, AnimationFactoryService.GetTime(AnimationType.TargetFlyScale))
                .From(go.transform.localScale.x, go.transform.localScale.y)
                .To(3, 3)
                .SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// TargetFlyX and TargetFlyY are separate tweens that write only x (code 1) or only y (code
        /// 2). Both can therefore run on one object at once, with a different curve for each axis.
        /// </summary>
        public ITween TargetFlyX(GameObject go, float x)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.TargetFlyX))
                .Setup(go, accessors[AccessorTypes.Position], 1, AnimationFactoryService.GetTime(AnimationType.TargetFlyX))
                .From(go.transform.position.x)
                .To(x);
            Add(tween);
            return tween;
        }

        public ITween TargetFlyY(GameObject go, float y)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.TargetFlyY))
                .Setup(go, accessors[AccessorTypes.Position], 2, AnimationFactoryService.GetTime(AnimationType.TargetFlyY))
                .From(go.transform.position.y)
                .To(y);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Uses the same split-axis flight as TargetFlyX and TargetFlyY, with the CarFly curves and
        /// times.
        /// </summary>
        public ITween MoveTrailX(GameObject go, float x)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.CarFlyX))
                .Setup(go, accessors[AccessorTypes.Position], 1, AnimationFactoryService.GetTime(AnimationType.CarFlyX))
                .From(go.transform.position.x)
                .To(x);
            Add(tween);
            return tween;
        }

        public ITween MoveTrailY(GameObject go, float y)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.CarFlyY))
                .Setup(go, accessors[AccessorTypes.Position], 2, AnimationFactoryService.GetTime(AnimationType.CarFlyY))
                .From(go.transform.position.y)
                .To(y);
            Add(tween);
            return tween;
        }

        /// <summary>
        /// Always starts at 0 degrees rather than at the object's current angle, and ends at
        /// degree.
        /// </summary>
        public ITween SpinWheel(GameObject go, float degree, Action<ITween> onComplete)
        {
            var tween = CurveTween.Create()
                .SetCurve(AnimationFactoryService.GetCurve(AnimationType.SpinWheel))
                .Setup(go, accessors[AccessorTypes.Rotation], 1, AnimationFactoryService.GetTime(AnimationType.SpinWheel))
                .From(0)
                .To(degree)
                .SetOnComplete(onComplete);
            Add(tween);
            return tween;
        }
    }
}
