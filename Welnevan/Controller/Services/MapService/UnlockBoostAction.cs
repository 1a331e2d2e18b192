/*
 * Runs when a Conquer entrance meets a boost unlocked by the last played map index. The avatar
 * moves halfway while the camera scrolls, the boost unlock popup appears, and the move then
 * finishes. The chain's completion fires only when the avatar arrives. Without a boost the Conquer
 * flag stays set for later actions, and completion is immediate.
 */
using System;
using Welnevan.Model;
using Welnevan.Controller.Services.TweenService;
using UnityEngine;

namespace Welnevan.Controller.Services.MapService
{
	public class UnlockBoostAction : IVisitable
	{
		public const float scrollDuration = 0.5f;

		private readonly ICarServices Services;
		
		private Action OnComplete;
		private BoostType BoostType;

		public UnlockBoostAction(ICarServices services)
		{
			Services = services;
		}
		
		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			OnComplete = onComplete;
			BoostType = Services.UnlockService.GetBoostToUnlock(Services.MapService.LastIndex);

			if (state.HasFlag(MapEntranceState.Conquer) && BoostType != BoostType.NONE)
			{
				state &= ~MapEntranceState.Conquer;

				Services.MapService.AvatarController.AnimateHalfway(OnAnimatedHalfway);
				Services.TweenService.ScrollCamera(CameraUtils.main.gameObject, Services.MapService.MinMaxPosition(Services.MapService.ScrollPosition), scrollDuration);
				return;
			}

			OnComplete();
		}

		private void OnAnimatedHalfway()
		{
			Services.PopupService.ShowBoostUnlock(BoostType, Continue);
		}

		private void Continue()
		{
			// Blend and input are reset before the second half of the move begins.
			Services.ViewService.CarView.ShowBlend(0f, 0f, 0f, 0f);
			Services.InputService.Deactivate();
			Services.MapService.AvatarController.AnimateFromHalfwayToEnd(OnComplete);
		}
	}
}
