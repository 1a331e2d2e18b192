/*
 * Drives the in-game settings ring with sound, music, retry and exit buttons. Show opens it only
 * when no process is running and interaction is enabled; it then refreshes the toggle icons, dims
 * the car view and reports the settings popup. Hide starts the show-out animation and calls the
 * owner's onHide callback. The actual close happens in OnShowOut, which the FxComponent calls for
 * the show-out clip. There the ring clears its flags, removes the dimming, reports no popup and
 * then carries out any pending exit or retry. The state field holds that choice from the click
 * until the animation ends.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.Events;
using AudioService = Welnevan.Controller.Services.AudioService;
using PlayService = Welnevan.Controller.Services.PlayService;

namespace Welnevan.View.Elements
{
    public class SettingsRing : BaseGui, ISettingsRing
    {
        private const string SettingsRingShowOutClip = "SettingsRingShowOut";

        /// <summary>
        /// The pending action, set by the retry and exit clicks and read in OnShowOut. OnShowOut
        /// sets it back to Default after every close.
        /// </summary>
        private SettingsRingState state;

        private readonly ICarServices Services;
        private readonly Action OnHide;

        /// <summary>
        /// True from Show until OnShowOut, so it stays true during the exit animation.
        /// </summary>
        public bool IsShown { get; private set; }

        /// <summary>
        /// Cleared in Hide as soon as the exit animation starts, while IsShown stays true until
        /// OnShowOut.
        /// </summary>
        public bool IsExtended { get; private set; }

        public SettingsRing(ICarServices services, Action onHide) : base(services.AudioService)
        {
            Services = services;
            CreateGo();
            SetupGo();
            // OnHide is only called from Hide, so setting it after setup still happens before any
            // use.
            OnHide = onHide;
        }

        private enum SettingsRingState
        {
            Default,
            Exit,
            Reset
        }

        public void Disable()
        {
            disableButtons();
        }

        public void Enable()
        {
            enableButtons();
        }

        public void SetParentToGameCanvas()
        {
            go.transform.SetParent(Services.LayerService.GetGameCanvas(), false);
        }

        public void SetParentToCanvas()
        {
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
        }

        public void Hide()
        {
            // Does nothing unless the ring is extended, so repeated hides do not trigger the
            // animation or the callback again.
            if (IsExtended)
            {
                disableButtons();
                go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
                IsExtended = false;
                OnHide.Invoke();
            }
        }

        public void Show()
        {
            // Opening is refused while any process runs or interaction is off. In that case
            // nothing changes and IsExtended stays false.
            if (Services.ProcessService.Processes.Count == 0 && Services.GameService.Model.InteractivityController.IsInteractionEnabled())
            {
                enableButtons();
                RefreshSoundImage(Services.AudioService.IsSoundOn);
                RefreshMusicImage(Services.AudioService.IsMusicOn);
                IsShown = true;
                IsExtended = true;
                go.SetActive(true);

                // Only Happening and MiniEpisode games set a trigger here, and it is the
                // no-reset-quit show-in variant.
                if (Services.PlayService.GameType == PlayService.GameType.Happening || Services.PlayService.GameType == PlayService.GameType.MiniEpisode)
                {
                    go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_IN_NO_RESET_QUIT);
                }

                Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);
                Services.EventService.PopupChanged(PopupType.SETTINGS);
                Services.AnalyticsService.Helper.OptionsGameplayEvent("options_opened");
            }
        }

        public void ChangeVisibility()
        {
            if (IsExtended)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        private void OnSoundClicked()
        {
            // The icon is refreshed from the flipped old value instead of reading the service
            // again. For example, sound on before the click gives RefreshSoundImage(false).
            bool wasSoundOn = Services.AudioService.IsSoundOn;

            if (wasSoundOn)
            {
                Services.AudioService.Disable(AudioService.CarAudioType.Sfx);
                Services.AnalyticsService.Helper.OptionsGameplayEvent("sound_turned_off");
            }
            else
            {
                Services.AudioService.Enable(AudioService.CarAudioType.Sfx);
                Services.AnalyticsService.Helper.OptionsGameplayEvent("sound_turned_on");
            }

            RefreshSoundImage(!wasSoundOn);
        }

        private void OnMusicClicked()
        {
            // Same toggle pattern as sound: the music icon is set from the negated value read
            // before the change.
            bool wasMusicOn = Services.AudioService.IsMusicOn;

            if (wasMusicOn)
            {
                Services.AudioService.Disable(AudioService.CarAudioType.Music);
                Services.AnalyticsService.Helper.OptionsGameplayEvent("music_turned_off");
            }
            else
            {
                Services.AudioService.Enable(AudioService.CarAudioType.Music);
                Services.AnalyticsService.Helper.OptionsGameplayEvent("music_turned_on");
            }

            RefreshMusicImage(!wasMusicOn);
        }

        private void OnResetClicked()
        {
            // Only records the choice and starts hiding; the reset popup is opened later in
            // OnShowOut.
            state = SettingsRingState.Reset;
            Hide();
            Services.AnalyticsService.Helper.OptionsGameplayEvent("retry");
        }

        private void OnExitClicked()
        {
            // The exit is not carried out here; OnShowOut goes back after the show-out clip.
            state = SettingsRingState.Exit;
            Hide();
            Services.AnalyticsService.Helper.OptionsGameplayEvent("terminate");
        }

        private void CreateGo()
        {
            go = Services.PrefabFactoryService.Create("SettingsRing");
            go.transform.SetParent(Services.LayerService.GetCanvas(), false);
            go.transform.SetAsLastSibling();
        }

        private void SetupGo()
        {
            // OnShowOut is registered for the show-out clip and is the only place where the ring
            // is deactivated after Show.
            go.AddComponent<FxComponent>().SetCallback(SettingsRingShowOutClip, OnShowOut, 0.95f);
            go.SetActive(false);
            AddListeners();
        }

        private void OnShowOut(GameObject obj)
        {
            IsShown = false;

            IsExtended = false;

            go.SetActive(false);
            Services.ViewService.CarView.HideBlend();
            Services.EventService.PopupChanged(PopupType.NONE);
            // Exit goes back through the view service. Retry opens the reset popup only if CanOpen
            // allows it, so a completed target or a running process drops the retry without
            // notice.
            if (state == SettingsRingState.Exit)
            {
                Services.ViewService.OnBackClicked();
            }
            else if (state == SettingsRingState.Reset && CanOpen())
            {
                Services.PopupService.ShowResetLevel();
            }

            // Clearing the state here stops a later close with no button choice from repeating the
            // last action.
            state = SettingsRingState.Default;
            Services.AnalyticsService.Helper.OptionsGameplayEvent("close");
        }

        /// <summary>
        /// Applies the same process check as Show, and also requires that the level target is not
        /// already complete.
        /// </summary>
        private bool CanOpen()
        {
            return Services.ProcessService.Processes.Count == 0 && !Services.GameService.Model.TargetController.IsComplete();
        }

        private void AddListeners()
        {
            addOnClickEvent("Ring/ButtonSoundAnim/ButtonSound", OnSoundClicked);
            addOnClickEvent("Ring/ButtonMusicAnim/ButtonMusic", OnMusicClicked);
            addOnClickEvent("Ring/ButtonResetAnim/ButtonReset", OnResetClicked);
            addOnClickEvent("Ring/ButtonExitAnim/ButtonExit", OnExitClicked);
        }

        private void RefreshSoundImage(bool isSoundOn)
        {
            // Chooses the on or off sound sprite from the given flag rather than from the audio
            // service.
            var type = isSoundOn ? UiReference.UiType.ButtonSound : UiReference.UiType.ButtonSoundOff;
            getPlaceholder("Ring/ButtonSoundAnim/ButtonSound/Icon").sprite = Services.SpriteFactoryService.Get(type);
        }

        private void RefreshMusicImage(bool isMusicOn)
        {
            var type = isMusicOn ? UiReference.UiType.ButtonMusic : UiReference.UiType.ButtonMusicOff;
            getPlaceholder("Ring/ButtonMusicAnim/ButtonMusic/Icon").sprite = Services.SpriteFactoryService.Get(type);
        }
    }
}
