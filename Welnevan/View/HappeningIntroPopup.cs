/*
 * Introduces a timed event on the map and, however it is dismissed, opens the event view
 * afterwards. The constructor wires the buttons and texts once. Build locks map input, subscribes
 * the countdown label to the event manager's timer and logs an open analytics event; Destroy
 * removes that subscription. The OK and close buttons differ only in the analytics action they
 * log. Both start the show-out animation, whose callback restores input and the car view before
 * showing the event.
 */
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Controller.Services.AnimationService;
using System;
using UnityEngine.Events;
using Welnevan.Controller.Utils;
using TMPro;

namespace Welnevan.View 
{
	public class HappeningIntroPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "EventIntroPopup";
        private readonly ICarServices Services;

        public GameObject GO { get { return go; } }

		public HappeningIntroPopup (ICarServices services) : base(services.AudioService)
		{
			Services = services;
			go = services.PrefabFactoryService.Create (GUI);
            
            AddListeners();
			SetTexts();
		}
        
		public void Back()
		{
			InvokeClick("ButtonClose/ButtonClose");
		}

		public HappeningIntroPopup Build()
		{
			Services.InputService.Deactivate ();
			Services.EventService.PopupChanged (PopupType.HAPPENING);
			Services.ViewService.CarView.ShowBlend (0.8f, 0, 0, 0);

			// Subscribed for each showing and removed in Destroy; each tick rewrites the
			// TimeImg/Time label from a millisecond value.
			Services.HappeningService.Manager.OnTimeChanged += OnTimeChanged;
			Services.AnalyticsService.Helper.TempEvent("open", "map", "temporary_event", "reward_rush", Services.HappeningService.Manager.Time, false);
			enableButtons();
			return this;
		}

		public override void Destroy()
		{
			Services.HappeningService.Manager.OnTimeChanged -= OnTimeChanged;
		}

		private void AddListeners()
		{
			addOnClickEvent("ButtonOkAnim/ButtonOk", OnClick);
			addOnClickEvent("ButtonClose/ButtonClose", OnCloseClick);
			go.AddComponent<FxComponent>().SetCallback("EventIntroPopupShowOut", OnShowOut, 0.95f);
		}

        private void OnCloseClick()
		{
			Services.AnalyticsService.Helper.TempEvent("close", "map", "temporary_event", "reward_rush", Services.HappeningService.Manager.Time, false);
			// Buttons lock before the animation so a second click cannot log a second action.
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void SetTexts()
		{	

			getTextField("Treasure Rush").text = Services.TranslationService.Translate("Event_Title");
			getTextField("Text").text = Services.TranslationService.Translate("Event_Description");
			getTextField("ButtonOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("Event_ButtonCollectRewards");
		}

		private void OnClick()
		{
			Services.AnalyticsService.Helper.TempEvent("play_event", "map", "temporary_event", "reward_rush", Services.HappeningService.Manager.Time, false);
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide (this);
			Services.EventService.PopupChanged (PopupType.NONE);
			Services.ViewService.CarView.HideBlend ();
			Services.InputService.Activate ();
			// Reached from both buttons, so closing the intro still opens the event view.
			Services.ViewService.ShowHappening().Show();
		}
		
		private void OnTimeChanged(long value)
		{
			getTextField("TimeImg/Time").text = TimeSpan.FromMilliseconds(value).HumanizeBig();
		}
	}
}
