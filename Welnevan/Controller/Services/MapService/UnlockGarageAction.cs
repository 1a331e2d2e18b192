/*
 * Shows the garage tutorial popup on map entry while the garage unlock state is View. The state
 * arrives through the garage OnUnlock event, which is subscribed in the constructor and dropped
 * once the state reaches Full. Closing the popup clears the blend, disables back navigation and
 * completes the step. In any other state the step completes at once.
 */
using System;
using Welnevan.Model;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.MapService
{
	public class UnlockGarageAction : IVisitable
	{
		private readonly ICarServices Services;

		public UnlockState unlockState;
		private Action onComplete;

		public UnlockGarageAction(ICarServices services)
		{
			Services = services;
			Services.UnlockService.Garage.OnUnlock += OnUnlocked;
		}
		
		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			this.onComplete = onComplete;
			if (unlockState == UnlockState.View)
			{
				Services.AnalyticsService.DesignEvent("TutorialGarage");
				Services.BackService.SetEnabled(true);
				Services.PopupService.ShowGarageTutorialPopup(OnTutorialPopupClosed);
			}
			else
			{
				onComplete();
			}
		}

		private void OnUnlocked(UnlockState state)
		{
			unlockState = state;
			if (unlockState == UnlockState.Full)
			{
				Services.UnlockService.Garage.OnUnlock -= OnUnlocked;
			}
		}

		private void OnTutorialPopupClosed()
		{
			Services.CarView.ShowBlend(0f, 0f, 0f, 0f);
			Services.BackService.SetEnabled(false);

			onComplete();
		}
	}
}
