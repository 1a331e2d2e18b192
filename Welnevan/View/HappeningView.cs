/*
 * Builds the happening screen once from its prefab; the constructor wires the play and close
 * buttons and sets the fixed texts. Show works once per shown period: it subscribes to the
 * manager's time changes, disables the buttons and starts the entry animation. When the animation
 * ends, any rewards are shown in a popup; then the play button is set up and the buttons are
 * enabled. Destroy removes the time subscription only when Show had added it.
 */
using System;
using System.Collections.Generic;

using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View {
    /// <summary>
    /// The happening's screen: the five stages with the avatar at the stage the player stands on,
    /// the time left and the play button. Shown after a lost game, the avatar goes back down to the
    /// first stage; shown after the fifth stage is won, the happening's rewards are granted and shown.
    /// Play starts the board of the current stage; close and the back key go back to the map.
    /// </summary>
    [ViewVisibleElements(new[] { "TopBar", "TopCoin", "SettingsButton" })]
    public class HappeningView : BaseGui, IHappeningView {
        public const string GUI = "HappeningView";
        public const int Stages = 5;

        private const string TitlePath = "Title";
        private const string DescriptionPath = "Description";
        private const string TimePath = "TimeImg/Time";
        private const string PlayButtonPath = "ButtonPlayAnim/ButtonPlay";
        private const string CloseButtonPath = "ButtonCloseAnim/ButtonClose";

        private readonly ICarServices Services;

        private List<NamedReward> rewards;
        private bool shown;

        /// <summary>
        /// Creates the happening view.
        /// </summary>
        public HappeningView(ICarServices services)
            : base(services.AudioService) {
            Services = services;
            go = Services.PrefabFactoryService.Create(GUI);
            go.transform.SetParent(Services.LayerService.GetView(), false);

            addOnClickEvent(PlayButtonPath, OnPlayClicked);
            addOnClickEvent(CloseButtonPath, OnCloseClicked);
            SetTexts();
        }

        /// <inheritdoc />
        public void Show() {
            // A second Show while already shown would subscribe OnTimeChanged twice and restart
            // the animation, so it returns instead.
            if (shown) {
                return;
            }
            shown = true;

            var manager = Services.HappeningService.Manager;
            var progress = Services.GameStateService.GameState.happeningProgress;
            manager.OnTimeChanged += OnTimeChanged;
            // Called once directly so the time text is filled before the first change arrives.
            OnTimeChanged(manager.Time);

            // The buttons stay off until OnReady, which runs after the animation and any reward
            // popup.
            disableButtons();
            // Rewards are taken only for a won fifth stage while a contest is running; otherwise
            // rewards is null, which OnAnimated treats as none.
            rewards = progress.state == HappeningState.Won && progress.current == Stages && manager.Contest != null
                ? Services.SettingsService.GetHappeningRewards(manager.Contest)
                : null;
            // A lost state plays the animation that goes back down; every other state plays the
            // default one at the current stage.
            HappeningViewAnimaton animation = progress.state == HappeningState.Lost
                ? (HappeningViewAnimaton)new FirstLostHappeningViewAnimation(OnAnimated, go, Services)
                : new DefaultHappeningViewAnimation(OnAnimated, go, Services, progress.current);

            Services.HappeningService.Shown();
            go.SetActive(true);
            animation.Animate();
        }

        /// <inheritdoc />
        public CarViewType Back() {
            // The back key acts exactly as the close button does and returns None, because the
            // click itself changes the view.
            InvokeClick(CloseButtonPath);
            return CarViewType.None;
        }

        /// <inheritdoc />
        public override void Destroy() {
            if (shown) {
                shown = false;
                Services.HappeningService.Manager.OnTimeChanged -= OnTimeChanged;
            }
            base.Destroy();
        }

        private void SetTexts() {
            getTextField(TitlePath).text = Services.TranslationService.Translate("Event_Title");
            getTextField(DescriptionPath).text = Services.TranslationService.Translate("Event_Description");
            getTextField(PlayButtonPath + "/Text").text = Services.TranslationService.Translate("LevelStartPopup_ButtonPlay");
        }

        private void OnAnimated() {
            // rewards is cleared after the popup is requested so they are shown once; the popup's
            // callback then runs OnReady.
            if (rewards != null && rewards.Count > 0) {
                Services.PopupService.ShowReward(rewards, OnReady);
                rewards = null;
                return;
            }
            OnReady();
        }

        private void OnReady() {
            var state = Services.GameStateService.GameState.happeningProgress.state;
            // Play is hidden when no contest is running or the happening is completed; the close
            // button stays usable.
            getChild(PlayButtonPath).gameObject.SetActive(Services.HappeningService.Manager.Contest != null && state != HappeningState.Completed);
            enableButtons();
        }

        private void OnPlayClicked() {
            disableButtons();
            Services.HappeningService.Play(OnStartFailed);
        }

        private void OnStartFailed() {
            // If the contest has ended in the meantime, the player goes back to the map; otherwise
            // the buttons come back for another try.
            if (Services.HappeningService.Manager.Contest == null) {
                Services.ViewService.ShowMap().Show();
                return;
            }
            enableButtons();
        }

        private void OnCloseClicked() {
            disableButtons();
            Services.ViewService.ShowMap().Show();
        }

        private void OnTimeChanged(long value) {
            // The value is in milliseconds; HumanizeBig turns the span into its display text.
            getTextField(TimePath).text = TimeSpan.FromMilliseconds(value).HumanizeBig();
        }
    }
}
