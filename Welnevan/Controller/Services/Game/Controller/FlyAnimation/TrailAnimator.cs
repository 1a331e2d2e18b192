/*
 * Drives one pooled car trail effect. Init stores the view; Animate takes an effect object from
 * the pool by color, places it at the start, and tweens x and y toward the end. Completion is
 * signalled by the effect clip ending, not by the tweens; the object then goes back to the pool
 * and onComplete receives this animator. OnDestroy clears the tween list and returns the object
 * only if the clip has not already done so.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Controller.Services.TweenService;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class TrailAnimator : Pool<TrailAnimator>, ITrailAnimator
    {
        private const string FxClip = "CarTrailFx";

        /// <summary>
        /// Running move tweens; each removes itself on completion, so the list holds only
        /// unfinished ones.
        /// </summary>
        public readonly IList<ITween> Tweens = new List<ITween>();

        private IBoardView view;
        private GameObject gameObject;
        private Action<ITrailAnimator> onComplete;

        /// <summary>
        /// Must be called before Animate, which uses the stored view.
        /// </summary>
        public ITrailAnimator Init(IBoardView view)
        {
            this.view = view;
            return this;
        }

        public ITrailAnimator Animate(string color, Vector2 scale, Vector2 start, Vector2 end,
            Action<ITrailAnimator> onComplete)
        {
            this.onComplete = onComplete;

            InitGameObject(color, scale, start);

            Tweens.Add(view.TweenService.MoveTrailX(gameObject, end.x).SetOnComplete(RemoveTweenFromList));
            Tweens.Add(view.TweenService.MoveTrailY(gameObject, end.y).SetOnComplete(RemoveTweenFromList));

            return this;
        }

        protected override void OnDestroy()
        {
            Tweens.Clear();

            if (gameObject != null)
                view.PoolService.SetObject(gameObject);
            gameObject = null;

            onComplete = null;
            view = null;
        }

        private void InitGameObject(string color, Vector2 scale, Vector2 start)
        {
            gameObject = view.PoolService.GetObject(GetTrailFxByColor(color));
            gameObject.transform.position = new Vector3(start.x, start.y, -2.5f);
            gameObject.transform.localScale = scale;
            // The clip callback is what ends this animator; see OnClipFinished.
            GetFxComponent(gameObject).SetCompletedCallback(FxClip, OnClipFinished);
        }

        /// <summary>
        /// gameObject is nulled after being returned, so a later OnDestroy does not hand it back to
        /// the pool a second time.
        /// </summary>
        private void OnClipFinished(GameObject go)
        {
            if (gameObject != null)
                view.PoolService.SetObject(gameObject);
            gameObject = null;

            if (onComplete != null)
                onComplete(this);
        }

        private void RemoveTweenFromList(ITween obj)
        {
            Tweens.Remove(obj);
        }

        /// <summary>
        /// Picks the pooled effect by color prefix, checked in order; for example "blue_2" gives
        /// CarTrailFxBlue, and a color with no listed prefix gets the plain CarTrailFx effect.
        /// </summary>
        private string GetTrailFxByColor(string color)
        {
            if (color.StartsWith("red")) return "CarTrailFxRed";
            if (color.StartsWith("yellow")) return "CarTrailFxYellow";
            if (color.StartsWith("green")) return "CarTrailFxGreen";
            if (color.StartsWith("violet")) return "CarTrailFxViolet";
            if (color.StartsWith("blue")) return "CarTrailFxBlue";
            if (color.StartsWith("orange")) return "CarTrailFxOrange";
            if (color.StartsWith("police")) return "CarTrailFxPolice";
            if (color.StartsWith("clown")) return "CarTrailFxClown";

            return FxClip;
        }

        private FxComponent GetFxComponent(GameObject go)
        {
            // Reuses the effect component already on the object, or adds one when it has none.
            return go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
        }
    }
}
