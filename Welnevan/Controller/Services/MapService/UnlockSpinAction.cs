/*
 * Runs the daily spin unlock tutorial while the spin unlock state, fed by the Spin OnUnlock event,
 * is View. After the tutorial popup, the map's spin element flies to a pooled spin icon placed in
 * the right icon container. The icon is then revealed on the tutorial layer with a hand pointer.
 * Clicking it hands the icon to the car view, restores the game layer, opens the free spin popup
 * and sets the spin unlock to Full. Closing that popup completes the step.
 */
using System;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.MapService
{
	public class UnlockSpinAction : IVisitable
	{
		private readonly ICarServices Services;

		public UnlockState unlockState;
		private GameObject spinIcon;
		private Action onComplete;

		public UnlockSpinAction(ICarServices services)
		{
			Services = services;
			Services.UnlockService.Spin.OnUnlock += OnUnlocked;
		}
		
		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			this.onComplete = onComplete;
			if (unlockState == UnlockState.View)
			{
				Services.AnalyticsService.DesignEvent("TutorialDailySpin01");
				Services.PopupService.ShowSimpleTutorial("DailySpinUnlockedTutorial_Button", "DailySpinUnlockedTutorial_Desc", OnTutorialPopupClosed);
			}
			else
			{
				onComplete?.Invoke();
			}
		}

		private void OnUnlocked(UnlockState state)
		{
			unlockState = state;
			if (unlockState == UnlockState.Full)
			{
				// Once Full, no further unlock changes are tracked, so this instance's Accept
				// never shows the tutorial again.
				Services.UnlockService.Spin.OnUnlock -= OnUnlocked;
			}
		}

		private void OnTutorialPopupClosed()
		{
			spinIcon = Services.PoolService.GetObject("IconDailySpin", true);
			// The icon is parented without keeping its world position, then read at once as the
			// flight target; it stays hidden until the element arrives.
			spinIcon.transform.SetParent(Services.CarView.RightIconContainer, false);

			Services.MapService.ElementsHolder.Get(MapElementType.Spin).AnimateTo(spinIcon.transform.position, OnMapElementAnimationFinished);
			spinIcon.SetActive(false);
		}

		private void OnMapElementAnimationFinished()
		{
			Services.CarView.ShowBlend(0.4f, 0f, 0f, 0f);
			spinIcon.SetActive(true);
			// The layout is rebuilt after the icon is activated and before the hand pointer takes
			// its position.
			Services.CarView.RebuildRightContainerLayout();

			spinIcon.transform.Find("IconDailySpin/Button/DailySpin_Text").GetComponent<TMPro.TextMeshProUGUI>().text = Services.TranslationService.Translate("SpinIconLabel");
			spinIcon.transform.Find("Free Spin").GetComponent<TMPro.TextMeshProUGUI>().text = Services.TranslationService.Translate("SpinReadyLabel");

			spinIcon.transform.Find("IconDailySpin/Button").GetComponent<Button>().onClick.AddListener(OnClicked);
			spinIcon.transform.Find("TimeImg").gameObject.SetActive(false);

			Services.LayerService.SetLayer(spinIcon.GetComponent<Canvas>(), Controller.Services.LayerService.LayerType.TutorialCanvas);
			Services.TutorialService.HandDrawer.Draw(spinIcon.transform.position, true);
			Services.AnalyticsService.DesignEvent("TutorialDailySpin02");
		}

		private void OnClicked()
		{
			Services.BackService.SetEnabled(true);
			// All listeners are removed so later clicks do not rerun this tutorial step.
			spinIcon.transform.Find("IconDailySpin/Button").GetComponent<Button>().onClick.RemoveAllListeners();

			Services.CarView.SpinIcon.SetGameObject(spinIcon);
			Services.TutorialService.HandDrawer.Undraw();
			Services.LayerService.SetLayer(spinIcon.GetComponent<Canvas>(), Controller.Services.LayerService.LayerType.GameCanvas);

			Services.AudioService.Play("daily_spin_open");
			Services.PopupService.ShowFreeSpin(OnSpinClosed);
			Services.UnlockService.Spin.Unlock(UnlockState.Full);
		}

		private void OnSpinClosed()
		{
			Services.InputService.Deactivate();
			Services.CarView.ShowBlend(0f, 0f, 0f, 0f);
			Services.BackService.SetEnabled(false);

			onComplete?.Invoke();
		}
	}
}
