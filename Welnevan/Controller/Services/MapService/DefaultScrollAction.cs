/*
 * Consumes the Conquer or Won entrance flag, clearing it in the shared state so later actions see
 * it as handled.
 */
using System;
using Welnevan.Controller.Services.TweenService;
using UnityEngine;

namespace Welnevan.Controller.Services.MapService
{
	public class DefaultScrollAction : IVisitable
	{
		public const float cameraScrollDuration = 0.5f;
		
		private readonly ICarServices Services;

		public DefaultScrollAction(ICarServices services)
		{
			Services = services;
		}

		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			if (state.HasFlag(MapEntranceState.Conquer))
			{
				state &= ~MapEntranceState.Conquer;
				// For Conquer the avatar's full move carries the completion, and the camera scroll
				// runs alongside without a callback. For Won only the scroll completes the step;
				// with neither flag the step finishes at once.
				Services.MapService.AvatarController.AnimateFull(onComplete);
				Services.TweenService.ScrollCamera(CameraUtils.main.gameObject, Services.MapService.MinMaxPosition(Services.MapService.ScrollPosition), cameraScrollDuration);
				return;
			}
			if (state.HasFlag(MapEntranceState.Won))
			{
				state &= ~MapEntranceState.Won;
				Services.TweenService.ScrollCamera(CameraUtils.main.gameObject, Services.MapService.MinMaxPosition(Services.MapService.ScrollPosition), cameraScrollDuration, t => onComplete());
				return;
			}
			onComplete();
		}
	}
}
