/*
 * Flies one pooled sprite from a board position to a destination using three tweens, for y, x and
 * scale. When the y tween completes, it plays a sound and calls the caller's arrival callback.
 * Each tween completion lowers a shared counter. At zero, the view locker raised in Animate is
 * lowered and the instance is disposed, and OnDestroy returns the game object to the view's pool.
 */
using System;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
	public class FlyAnimator : Pool<FlyAnimator>, IFlyAnimator
	{
		public void Animate(IBoardView view, string spritePath, Vector2 position, Vector2 targetPosition, Action onDestinationReached)
		{
			this.view = view;
			this.onDestinationReached = onDestinationReached;

			// One count per tween started below; the instance is disposed only after all three
			// have completed.
			count = 3;

            view.Locker.Increase("FlyAnimator:Animate");
			
			go = view.PoolService.GetObject("Target");
			go.transform.Find("Child").GetComponent<SpriteRenderer>().sprite = view.SpriteFactoryService.GetDynamic(spritePath);
			go.transform.position =  new Vector3(position.x, position.y, -2.5f);
			go.transform.localScale = view.PositionProvider.TileScale;

			view.TweenService.TargetFlyY(go, targetPosition.y).SetOnComplete(OnDestinationReached);
            view.TweenService.TargetFlyX(go, targetPosition.x).SetOnComplete(OnTweenComplete);
            view.TweenService.TargetFlyScale(go, OnTweenComplete);
		}

		protected override void OnDestroy()
		{
            view.PoolService.SetObject(go);
            count = 0;
            
            view = null;
            go = null;
		}

        private void OnDestinationReached(ITween obj)
        {
            // view is nulled in OnDestroy, so the sound and locker calls are skipped once the
            // instance has been disposed.
            if (view != null)
                view.AudioService.Play("box_aim");
            if (onDestinationReached != null)
                onDestinationReached();

            OnTweenComplete(obj);
        }

		private void OnTweenComplete(ITween obj)
		{
			if (--count == 0)
			{
                if (view != null)
                    view.Locker.Decrease("FlyAnimator:OnComplete");
				Dispose();
			}
		}

		private IBoardView view;
		private GameObject go;
		private Action onDestinationReached;
		private int count;
	}
}
