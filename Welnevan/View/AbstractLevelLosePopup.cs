/*
 * Shows the end-of-level failure popup and routes the player's choice once it closes. Build copies
 * the target and progress out of the running game, tears that game down, picks one of three goal
 * layouts and wires the retry button. The close and retry handlers store a ClickAction in the
 * shared action field and start the show-out animation. OnShowOut runs when that animation ends,
 * clears the popup state and passes the stored action to the subclass's ExecuteQuit. Subclasses
 * supply only the texts, the retry button path and where each action leads.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AudioService = Welnevan.Controller.Services.AudioService;

namespace Welnevan.View
{
    public abstract class AbstractLevelLosePopup : BaseGui, IBaseCarPopup
    {
        public readonly ICarServices Services;
        /// <summary>
        /// Set by Hide and read by OnShowOut. Build resets it to Default so a reused instance does
        /// not carry over the previous choice.
        /// </summary>
        protected ClickAction action;
        /// <summary>
        /// Kept after Build so subclasses can reopen the same kind of lose popup, for example when
        /// a retry cannot start.
        /// </summary>
        public GameResultType ResultType;

        /// <summary>
        /// Filled by SetStatsFromGameModel. When no game model exists, these fields keep whatever
        /// the previous Build left.
        /// </summary>
        private Target target;
        private string targetResult;
        private bool isEmpty;

        /// <summary>
        /// Hierarchy path of the retry button. It is used for the button's label, for its click
        /// listener and for removing that listener on hide.
        /// </summary>
        protected abstract string RetryButton { get; }

        protected abstract string GetLoseDescription();

        protected abstract string GetQuitDescription();

        protected abstract string GetTitleText();

        protected abstract string GetRetryButtonText();

        protected abstract void ExecuteQuit(ClickAction state);

        public GameObject GO { get { return go; } }

        /// <summary>
        /// The prefab is created once and reused by every Build. The FxComponent callback ties
        /// OnShowOut to the show-out clip, and all navigation happens there. The close listener is
        /// added only here, while the retry listener is added on each Build because Hide removes
        /// it.
        /// </summary>
        protected AbstractLevelLosePopup(ICarServices services, string gui) : base(services.AudioService)
        {
            Services = services;

            go = Services.PrefabFactoryService.Create(gui);
            go.AddComponent<FxComponent>().SetCallback("FinishLevelFailedScreenShowOut", OnShowOut, 0.95f);
            
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
        }

        public virtual AbstractLevelLosePopup Build(GameResultType resultType)
        {
            action = ClickAction.Default;
            
            Services.EventService.PopupChanged(PopupType.LEVEL_LOSE);
            Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

            Services.AudioService.Play("banner_next_time", 1f);
            // Switches from the game music to the menu music because play has ended.
            Services.AudioService.MusicPlayer.Stop(AudioService.MusicType.Game);
            Services.AudioService.MusicPlayer.Play(AudioService.MusicType.Menu, 1.0f);
            
            ResultType = resultType;

            // Must run before DestroyActiveGame below, which tears down the model and the GUI view
            // this reads from.
            SetStatsFromGameModel();
            // A QUIT result takes precedence over an empty target. Only a non-quit result with a
            // real target shows the icon and counter.
            if (ResultType == GameResultType.QUIT)
                ShowQuitView();
            else if (isEmpty)
                ShowEmptyTargetView();
            else
                ShowDefaultView();

            getTextField(RetryButton + "/Text").text = GetRetryButtonText();
            getTextField("MainWindow/Ribbon/Level").text = GetTitleText();
            
            enableButtons();

            Services.GameService.DestroyActiveGame();
            // Pairs with the removal in Hide, so each Build/Hide cycle adds and removes the retry
            // listener.
            AddListeners();
            return this;
        }

        public void Back()
        {
            // Back behaves like pressing the close button, so it also ends in ClickAction.Close.
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public override void Destroy()
        {
        }

        private void AddListeners()
        {
            addOnClickEvent(RetryButton, OnRetryClicked);
        }

        /* FB */
        private void OnFbLogin()
        {
            Services.AnalyticsService.Helper.FBLoginSummary("lose");
        }

        /* ON CLICK RESPONSE */
        private void OnRetryClicked()
        {
            Hide(ClickAction.Retry);
            Services.AnalyticsService.Helper.OneMoreTimeButtonLose();
        }

        private void OnCloseClicked()
        {
            Hide(ClickAction.Close);
            Services.AnalyticsService.Helper.CloseSummaryScreenLose();
        }

        /// <summary>
        /// Only records the choice, starts the show-out animation and disables the buttons for its
        /// duration. The actual navigation waits for OnShowOut.
        /// </summary>
        protected virtual void Hide(ClickAction clickAction)
        {
            action = clickAction;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
            RemoveListeners(RetryButton);
        }

        private Sprite GetSpriteByTarget()
        {
            return Services.SpriteFactoryService.GetDynamic(target.Sprite);
        }

        /// <summary>
        /// Popup type and blend are cleared before ExecuteQuit, so the screen it opens starts
        /// without them. The result is then logged under the enum name of the action, for example
        /// "Retry" or "Close".
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.PopupService.Hide(this);
            ExecuteQuit(action);
            Services.DataStoreService.GameHelper.Level("lose", action.ToString());
        }

        /* CONCRETE RESULT VIEWS */
        private void ShowEmptyTargetView()
        {
            // With no target to show, the lose text goes into the QuitDescription field and the
            // goal icon and counter are hidden.
            getTextField("MainWindow/Goal/QuitDescription").text = GetLoseDescription();
            getChild("MainWindow/Goal/QuitDescription").gameObject.SetActive(true);
            getChild("MainWindow/Goal/Description").gameObject.SetActive(false);
            getChild("MainWindow/Goal/Icon").gameObject.SetActive(false);
            getChild("MainWindow/Goal/Counter").gameObject.SetActive(false);
        }

        private void ShowQuitView()
        {
            // Same layout as the empty-target view, but with the quit wording.
            getTextField("MainWindow/Goal/QuitDescription").text = GetQuitDescription();
            getChild("MainWindow/Goal/QuitDescription").gameObject.SetActive(true);
            getChild("MainWindow/Goal/Description").gameObject.SetActive(false);
            getChild("MainWindow/Goal/Icon").gameObject.SetActive(false);
            getChild("MainWindow/Goal/Counter").gameObject.SetActive(false);
        }

        private void ShowDefaultView()
        {
            // Only this layout uses the Description field and shows the target icon together with
            // the progress text.
            getTextField("MainWindow/Goal/Description").text = GetLoseDescription();
            SetTarget();

            getChild("MainWindow/Goal/QuitDescription").gameObject.SetActive(false);
            getChild("MainWindow/Goal/Description").gameObject.SetActive(true);
            getChild("MainWindow/Goal/Icon").gameObject.SetActive(true);
            getChild("MainWindow/Goal/Counter").gameObject.SetActive(true);
        }

        private void SetTarget()
        {
            getChild("MainWindow/Goal/Icon").GetComponent<Image>().sprite = GetSpriteByTarget();
            getTextField("MainWindow/Goal/Counter").text = targetResult;
        }

        /* Stats */
        private void SetStatsFromGameModel()
        {
            // Returns early without a model, so target, targetResult and isEmpty keep their values
            // from the last Build.
            if (Services.GameService.Model == null) return;
            target = Services.SettingsService.FindTarget(Services.GameService.Model.Data.Target.Id);
            // The progress text is taken already formatted from the in-game GUI view.
            targetResult = Services.GameService.View.GuiView.ProgressResult;
            isEmpty = target.isEmpty();
        }
    }
}
