/*
 * Shows a popup asking friends for lives. The constructor instantiates the "AskLivesScreen"
 * prefab, caches the life counter, creates a Facebook connector and binds the close and send
 * buttons. Build then subscribes to life changes, blocks input, dims the car view and fills in
 * translated texts. Every exit (close, send, Facebook failure) records a state and plays the
 * show-out animation. The animation's callback, OnShowOut, restores input and the blend, reports
 * analytics from that state and may open a follow-up popup. Destroy detaches the life handler that
 * Build attached.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;
using DataStoreService = Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.View
{
    public class AskLifesPopup : BaseGui, IBaseCarPopup
    {
        
        private readonly ICarServices Services;
        public static string GUI = "AskLivesScreen";

        /// <summary>
        /// Why the popup is closing. It is read only in OnShowOut, after the show-out animation, to
        /// pick analytics labels and any follow-up popup.
        /// </summary>
        private enum AskLifesPopupState
        {
            DEFAULT, ASK, FB_FAIL
        }


        public GameObject GO
        {
            get { return go; }
        }

        public AbstractFacebookConnector FbConnector { get; set; }

        private AskLifesPopupState state;
        private readonly TextMeshProUGUI lifesText;
        
        public AskLifesPopup(ICarServices services) : base(services.AudioService)
        {
            this.Services = services;
            // The prefab must exist before the text lookup below, because getTextField resolves
            // paths inside go.
            this.go = services.PrefabFactoryService.Create(GUI);
            lifesText = getTextField("MainWindow/SlotsBG/Icon/Counter");
            // The connector reports back through OnFbFail and OnFbSuccess, so a failed login
            // closes this popup.
            FbConnector = new FacebookConnectorButton(this.Services, go, OnFbFail, OnFbSuccess);
            AddListeners();
            
        }

        /// <summary>
        /// Routes the back action through the close button's click, so it takes the same Hide path
        /// as a tap.
        /// </summary>
        public void Back()
        {
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }
        

        public AskLifesPopup Build()
        {
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.AskLivesWindowAction, "Open");
            // Paired with the unsubscription in Destroy; the counter follows the game state only
            // between these two calls.
            Services.GameStateService.OnLifesChanged += LifesChanged;
            FbConnector.Init();
            // Resets the state on every Build, so a reused instance does not carry ASK or FB_FAIL
            // from an earlier showing into OnShowOut.
            state = AskLifesPopupState.DEFAULT;
            this.Services.InputService.Deactivate();
            this.Services.EventService.PopupChanged(PopupType.LIFES);
            this.Services.ViewService.CarView.ShowBlend(0.4f);
            
            Services.AnalyticsService.Helper.AddLifePopupOpen();
            // The connect button is bound here rather than in AddListeners; its handler only logs
            // analytics, and the login itself is left to the connector.
            addOnClickEvent("MainWindow/ButtonsConnectAnim/ButtonConnect", OnLoginClicked);

            
            SetTexts();
            enableButtons();
            return this;
        }

        public override void Destroy()
        {
            FbConnector.Destroy();
            Services.GameStateService.OnLifesChanged -= LifesChanged;
        }
        
        protected override void disableButtons()
        {
            base.disableButtons();
            FbConnector.Disable();
        }

        private void OnLoginClicked()
        {
            Services.AnalyticsService.Helper.AddLifeFbLogin();
        }

        private void SetTexts()
        {
            
            ((TMP_Text) getTextField("MainWindow/Ribbon/Level")).text =
                    Services.TranslationService.Translate("AskLivesPopup_Title");
            ((TMP_Text) getTextField("MainWindow/Description")).text =
                Services.TranslationService.Translate("AskLivesPopup_Description");
            ((TMP_Text) getTextField("MainWindow/ButtonsSendAnim/ButtonSend/Text")).text =
                Services.TranslationService.Translate("AskLivesPopup_ButtonText");
            // Pushes the current count through the same handler the event uses, so the counter is
            // correct before any change arrives.
            LifesChanged(Services.GameStateService.GameState.stats.lifes);
        }
        
        /// <summary>
        /// Reuses an FxComponent already on the prefab or adds one, then registers OnShowOut for
        /// the "AskLivesScreenShowOut" animation event.
        /// </summary>
        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", Hide);
            addOnClickEvent("MainWindow/ButtonsSendAnim/ButtonSend", OnSendClicked);
            
            (go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>()).SetCallback("AskLivesScreenShowOut", OnShowOut, 0.95f);
        }

        private void LifesChanged(int value)
        {
            ((TMP_Text) lifesText).text = value.ToString();
        }

        private void OnSendClicked()
        {
            // Set before Hide, because OnShowOut reads the state only after the animation ends.
            state = AskLifesPopupState.ASK;
            Services.AnalyticsService.Helper.FBRequestFriendsForLives(1, "add_for_lives");
            Hide();
        }

        private void OnShowOut(GameObject obj)
        {
            this.Services.EventService.PopupChanged(PopupType.NONE);
            
            this.Services.ViewService.CarView.HideBlend();
            this.Services.InputService.Activate();
            this.Services.PopupService.Hide(this);
            // Any non-DEFAULT state takes the second label. So FB_FAIL is also reported as "Ask"
            // and "request", not only ASK.
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.AskLivesWindowAction, state == AskLifesPopupState.DEFAULT ?  "Close" : "Ask");
            Services.DataStoreService.ActionHelper.Window("addLives", state == AskLifesPopupState.DEFAULT ?  "close" : "request");
            Services.AnalyticsService.Helper.AddLifePopupClose();
            // ASK opens the request popup with no callback. FB_FAIL opens the Facebook-fail popup,
            // and closing that popup reopens this one through OnFbFailClose.
            if (state == AskLifesPopupState.ASK)
            {
                Services.PopupService.ShowRequestAsk(null);
            } else if (state == AskLifesPopupState.FB_FAIL)
            {
                Services.PopupService.ShowFacebookFail(OnFbFailClose);
            }
            
        }
        
        private void OnFbFail()
        {
            Services.AnalyticsService.Helper.AddLifePopupFBFail();
            state = AskLifesPopupState.FB_FAIL;
            Hide();
        }

        /// <summary>
        /// A successful login does not close the popup; it only reports the connection source.
        /// </summary>
        private void OnFbSuccess()
        {
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Connect.ToString(), "AskLifes");
            Services.DataStoreService.FacebookInfo(DataStoreService.FacebookSource.AskLifes);
        }

        private void OnFbFailClose()
        {
            Services.PopupService.ShowAskLifes();
        }

        /// <summary>
        /// Disabling the buttons also disables the Facebook connector through the override, so
        /// nothing can be clicked again while the show-out animation plays.
        /// </summary>
        private void Hide()
        {
            this.Services.CarView.TopCoin.Hide();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
        }
    }
}
