/*
 * Updatable factory of game-specific tweens: each method builds an ITween, either a pure timer or
 * callback with no target, a sprite sequence on a renderer, or a move, scale, rotate or camera
 * motion on a GameObject. Completion is reported through Action<ITween> callbacks and progress
 * through Action<float>, and Remove takes a tween back out of the service.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using AnimationReference = Welnevan.View.AnimationReference;
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public interface ICarTweenService : Updatable
    {
        void Remove(ITween tween);

        /// <summary>
        /// Delay, DummyUpdate and the Call methods take no GameObject; DummyUpdate and
        /// CallRepeating report progress as a float instead of passing the tween on completion.
        /// </summary>
        ITween Delay(float duration, Action<ITween> onComplete);

        ITween DummyUpdate(float duration, Action<float> onUpdate);

        /// <summary>
        /// Takes a SpriteRenderer and a Sprite array in place of a GameObject.
        /// </summary>
        ITween SpriteTween(SpriteRenderer renderer, Sprite[] sprites, float duration);

        ITween CallOnNextUpdate(Action<ITween> onComplete);

        /// <summary>
        /// Counts frames instead of seconds, unlike CallOnNextUpdate, which takes no count at all.
        /// </summary>
        ITween CallOnFrame(int count, Action<ITween> onComplete);

        ITween CallRepeating(int repeatCount, float duration, Action<float> onUpdate);

        /// <summary>
        /// Move and MoveX take an AnimationReference.AnimationType in place of a duration; MoveY
        /// below does the same but has no completion callback.
        /// </summary>
        ITween Move(GameObject go, Vector2 to, AnimationReference.AnimationType type, Action<ITween> onComplete);

        ITween MoveX(GameObject go, float to, AnimationReference.AnimationType type, Action<ITween> onComplete);

        ITween MoveY(GameObject go, float to, AnimationReference.AnimationType type);
        ITween ScaleDownCar(GameObject go, Action<ITween> onComplete);
        ITween MoveRailVehicle(GameObject go, Vector2 to, float duration, Action<ITween> onComplete);

        /// <summary>
        /// Duration-based Move overloads; only the second one takes a completion callback.
        /// </summary>
        ITween Move(GameObject go, Vector2 position, float duration);
        ITween Move(GameObject go, Vector2 position, float duration, Action<ITween> onComplete);

        ITween Scale(GameObject go, Vector2 scale, float duration);
        ITween Rotate(GameObject go, float degree, float duration);
        ITween ScaleUpAndDown(GameObject go, float offset, float duration, Action<ITween> onComplete);
        /// <summary>
        /// onComplete is optional here and defaults to null.
        /// </summary>
        ITween ScrollCamera(GameObject go, float to, float duration, Action<ITween> onComplete = null);
        
        ITween CameraBoardEntry(GameObject go, float duration, Action<ITween> onComplete);

        ITween CameraComplexBoardNext(GameObject go, float to, Action<ITween> onComplete);

        ITween CameraComplexBoardEntry(GameObject go, AnimationReference.AnimationType animationType,
            Action<ITween> onComplete);

        ITween BounceBarrier(GameObject go, Action<ITween> onComplete);

        ITween TargetFlyScale(GameObject go, Action<ITween> onComplete);

        /// <summary>
        /// TargetFlyX, TargetFlyY, MoveTrailX and MoveTrailY take only a coordinate, with no
        /// duration or callback.
        /// </summary>
        ITween TargetFlyX(GameObject go, float x);

        ITween TargetFlyY(GameObject go, float y);

        ITween MoveTrailX(GameObject go, float x);

        ITween MoveTrailY(GameObject go, float y);
        ITween SpinWheel(GameObject go, float degree, Action<ITween> onComplete);
    }
}
