/*
 * Asks the player in the middle of a level whether to keep playing or quit. The play and close
 * buttons both resume, and the quit button records a quit. Each click only stores closeState and
 * plays the show-out animation; OnShowOut acts on the choice when the animation finishes. A quit
 * is logged and turned into a lose popup with GameResultType.QUIT, which the lose popups show with
 * their quit wording. For event levels the event is marked lost first and the event lose popup is
 * used instead.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using PlayService = Welnevan.Controller.Services.PlayService;

namespace Welnevan.View
{
    public class QuitLevelPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "QuitLevelPopup";
        private readonly ICarServices Services;

        /// <summary>
        /// Each Build restores Default. Close means resume and Quit means leave the level.
        /// </summary>
        private enum QuitLevelPopupCloseState
        {
            Default = 0,
            Close,
            Quit
        }

        private QuitLevelPopupCloseState closeState;

        public GameObject GO { get { return go; } }

        /// <summary>
        /// Listeners and translated texts are set once, because the same prefab instance serves
        /// every Build.
        /// </summary>
        public QuitLevelPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;

            go = Services.PrefabFactoryService.Create(GUI);

            AddListeners();
            SetTexts();
        }

        public QuitLevelPopup Build()
        {
            closeState = QuitLevelPopupCloseState.Default;
            Services.EventService.PopupChanged(PopupType.QUIT_LEVEL);
            Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

            enableButtons();

            return this;
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        /// <summary>
        /// Popup type and blend are cleared only here; OnShowOut hides the popup without resetting
        /// them.
        /// </summary>
        public override void Destroy()
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", Close);
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", Close);
            addOnClickEvent("MainWindow/ButtonQuitAnim/ButtonQuit", OnQuitClicked);

            // Reuses an FxComponent already on the prefab and adds one only when it is missing,
            // then registers OnShowOut for the show-out clip.
            var fx = go.GetComponent<FxComponent>();
            if (fx == null)
            {
                fx = go.AddComponent<FxComponent>();
            }

            fx.SetCallback("QuitLevelPopupShowOut", OnShowOut, 0.95f);
        }

        private void OnQuitClicked()
        {
            // Synchronizes, if connected, before leaving the level.
            Services.SynchronizeService.SynchronizeIfConnected();

            closeState = QuitLevelPopupCloseState.Quit;
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        /// <summary>
        /// Used by both the play and close buttons, so Back also resumes play.
        /// </summary>
        private void Close()
        {
            closeState = QuitLevelPopupCloseState.Close;
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        /// <summary>
        /// Only Quit leads anywhere. After Close the popup is just hidden and play continues.
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);
            if (closeState == QuitLevelPopupCloseState.Quit)
            {
                Services.AnalyticsService.Helper.GameQuit();
                Services.DataStoreService.GameHelper.Level("terminate");
                // Event levels are marked lost before the event lose popup is shown. Every other
                // game type gets the regular lose popup.
                if (Services.PlayService.GameType == PlayService.GameType.Happening)
                {
                    Services.HappeningService.Lose();
                    Services.PopupService.ShowHappeningLevelLose(GameResultType.QUIT);
                }
                else
                    Services.PopupService.ShowLevelLose(GameResultType.QUIT);
            }
        }

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text =
                Services.TranslationService.Translate("QuitLevelPopup_Title");

            getTextField("MainWindow/Goal/Description").text =
                Services.TranslationService.Translate("QuitLevelPopup_Description");

            getTextField("MainWindow/ButtonPlayAnim/ButtonPlay/Text").text =
                Services.TranslationService.Translate("QuitLevelPopup_ButtonPlay");

            getTextField("MainWindow/ButtonQuitAnim/ButtonQuit/Text").text =
                Services.TranslationService.Translate("QuitLevelPopup_ButtonQuit");
        }
    }
}
