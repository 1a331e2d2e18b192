/*
 * Presents the review question. Build counts the showing through ReviewService and logs a view
 * with ShownTimes. Each of the close, yes and no buttons records a state and analytics, starts the
 * show-out animation and disables the buttons, and yes also opens the market page. When the
 * animation callback fires, OnShowOut restores input and the blend, hides the popup and shows the
 * map.
 */
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class ReviewPopup : BaseGui, IBaseCarPopup
	{
		public new GameObject GO => go;
		public const string GUI = "ReviewsQuestionPopup";

		private readonly Controller.Services.ICarServices Services;
		private ReviewPropositionPopupState state;

		public ReviewPopup(Controller.Services.ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = Services.PrefabFactoryService.Create(GUI);

			((TMP_Text)getTextField("MainWindow/Name")).text = Services.TranslationService.Translate("ReviewPropositionPopup_Description");
			((TMP_Text)getTextField("MainWindow/ButtonYesAnim/ButtonYes/Text")).text = Services.TranslationService.Translate("ReviewPropositionPopup_Yes");
			((TMP_Text)getTextField("MainWindow/ButtonNoAnim/ButtonNo/Text")).text = Services.TranslationService.Translate("ReviewPropositionPopup_No");
			((TMP_Text)getTextField("MainWindow/Stars2/Text")).text = Services.TranslationService.Translate("ReviewPropositionPopup_NoDescription");

			AddListeners();
		}

		public void Back()
		{
			// Back triggers the close button, so it counts as a RemindLater close with the close
			// analytics.
			InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
		}

		public ReviewPopup Build()
		{
			Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.REVIEW);
			Services.ViewService.CarView.ShowBlend(0.4f, 0, 0, 0);
			// Runs before ShownTimes is read on the next line, so the logged value is what it
			// holds after this call.
			Services.ReviewService.OnReviewPopupShown();
			Services.AnalyticsService.DesignEvent(new object[] { Controller.Services.AnalyticsService.GaEvent.Review, "Views", Services.ReviewService.ShownTimes });
			enableButtons();
			Services.AnalyticsService.Helper.ReviewEvent("open");
			return this;
		}

		public override void Destroy()
		{
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
			addOnClickEvent("MainWindow/ButtonYesAnim/ButtonYes", OnYesClicked);
			addOnClickEvent("MainWindow/ButtonNoAnim/ButtonNo", OnNoClicked);
			var functionsComponent = go.AddComponent<FxComponent>();
			functionsComponent.SetCallback("UniversalPopupShowOut", OnShowOut, 0.95f);
		}

		private void OnCloseClicked()
		{
			state = ReviewPropositionPopupState.RemindLater;
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			Services.AnalyticsService.DesignEvent(new object[] { Controller.Services.AnalyticsService.GaEvent.Review, "Close" });
			Services.AnalyticsService.Helper.ReviewEvent("close");
			disableButtons();
		}

		private void OnNoClicked()
		{
			state = ReviewPropositionPopupState.No;
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			Services.AnalyticsService.DesignEvent(new object[] { Controller.Services.AnalyticsService.GaEvent.Review, "SoSo4" });
			Services.AnalyticsService.Helper.ReviewEvent("so_so_clicked");
			disableButtons();
		}

		private void OnYesClicked()
		{
			state = ReviewPropositionPopupState.Yes;
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			Services.AnalyticsService.DesignEvent(new object[] { Controller.Services.AnalyticsService.GaEvent.Review, "Great5" });
			Services.AnalyticsService.Helper.ReviewEvent("great_clicked");
			// The market page opens at click time, while the popup is still animating out.
			Services.ReviewService.ShowMarketPage();
			disableButtons();
		}

		private void OnShowOut(GameObject go)
		{
			Services.EventService.PopupChanged(PopupType.NONE);
			Services.ViewService.CarView.HideBlend();
			Services.InputService.Activate();
			Services.PopupService.Hide(this);
			// Every close path, whether yes, no or close, ends by showing the map.
			Services.ViewService.ShowMap().Show();
		}

		private enum ReviewPropositionPopupState
		{
			RemindLater,
			No,
			Yes
		}
	}
}
