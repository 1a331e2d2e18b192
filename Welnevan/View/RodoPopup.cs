/*
 * Shows a consent screen. Build sets the texts and logs a view, the two description texts open the
 * terms of service and privacy pages, and accept saves the rodo_accepted flag, turns on analytics
 * consent and starts the show-out animation. It does not block input, report a popup change or
 * show a blend, and Back does nothing, so accepting is the only way out. OnShowOut hides the popup
 * and calls OnClose.
 */
using System;
using Firebase.Analytics;
using HUF.Analytics.API;
using Welnevan.Controller.Services.AnimationService;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class RodoPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "RodoScreen";
		public const string GDPR = "GDPR";
		public const string Vieved = "viewed";
		public const string Accepted = "accepted";


		public new GameObject GO => go;

		private readonly Controller.Services.ICarServices Services;
		private Action OnClose;



		public RodoPopup(Controller.Services.ICarServices services) : base(services.AudioService)
		{
			this.Services = services;
			go = this.Services.PrefabFactoryService.Create(GUI);
			AddListeners();
		}

		public RodoPopup Build(Action onClose)
		{
			OnClose = onClose;
			SetText();
			Services.AnalyticsService.DesignEvent(new object[] { GDPR, Vieved });
			enableButtons();
			Services.AnalyticsService.Helper.GdprPopupShow();
			return this;
		}

		public void Back()
		{
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", ClickAccept);
			addOnClickEvent("MainWindow/Description2", TermsOfService);
			addOnClickEvent("MainWindow/Description4", PrivacyePolicy);
			var functionsComponent = go.AddComponent<FxComponent>();
			functionsComponent.SetCallback("RodoScreenShowOut", OnShowOut, 0.95f);
		}

		private void ClickAccept()
		{
			disableButtons();
			Services.AnalyticsService.DesignEvent(new object[] { GDPR, Accepted });
			// The flag is stored at click time, before the animation ends.
			Services.PlayerPrefsService.SaveBool("rodo_accepted", true);
			go.GetComponent<Animator>().SetTrigger(Model.AnimationHashes.SHOW_OUT);
			Services.AnalyticsService.Helper.GdprTermsAccepted();

			// HAnalytics consent and Firebase collection are switched on only here, after
			// acceptance.
			HAnalytics.SetConsent(true);
			FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
		}

		private void PrivacyePolicy()
		{
			this.Services.SupportService.OpenPrivacy();
		}

		private void TermsOfService()
		{
			this.Services.SupportService.OpenTermsOfService();
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide(this);
			// Build must be given a non-null onClose, since it is invoked directly here.
			OnClose();
		}

		private void SetText()
		{
			((TMPro.TMP_Text)getTextField("MainWindow/Title")).text = Services.TranslationService.Translate("RodoPopup_Title");
			((TMPro.TMP_Text)getTextField("MainWindow/Description")).text = Services.TranslationService.Translate("RodoPopup_Description");
			((TMPro.TMP_Text)getTextField("MainWindow/Description2")).text = Services.TranslationService.Translate("RodoPopup_TermsOfService");
			((TMPro.TMP_Text)getTextField("MainWindow/Description4")).text = Services.TranslationService.Translate("RodoPopup_PrivacyePolicy");
			((TMPro.TMP_Text)getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text")).text = Services.TranslationService.Translate("RodoPopup_Accept");
		}
	}
}
