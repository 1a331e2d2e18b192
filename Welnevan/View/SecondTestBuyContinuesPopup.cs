/*
 * Shows the out-of-moves offer with a small and a big continues pack, lets the player pick one and
 * buy it, and sends a shortage of coins through the payments popup. The constructor builds both
 * pack boxes under the container and wires the buttons. Build fills the texts and packs, selects
 * the big pack, lifts the ribbon panel to the tutorial canvas and logs the showing. Each button
 * sets a state before the show-out animation, and OnShowOut uses that state to continue the game,
 * buy the marked pack or open payments. HidePopup runs on each of those paths and undoes the dim,
 * popup type and ribbon layer.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using LayerService = Welnevan.Controller.Services.LayerService;

namespace Welnevan.View
{
    public class SecondTestBuyContinuesPopup : BaseGui, IBaseCarPopup
    {
        private readonly ICarServices Services;
        public GameObject GO => go;

        public const string GUI = "Pay2continueScreenTest2";

        public ISecondBuyContinuesBigBox BigBox;
        public ISecondBuyContinuesSmallBox SmallBox;
        /// <summary>
        /// The box the buy button acts on. The slot clicks set it, and so does SetSlots, which
        /// marks the big box on each Build.
        /// </summary>
        public IBuyableBox MarkedBox;

        private enum PopupState
        {
            Default,
            Close,
            Bought,
            NoMoney
        }

        private PopupState state;
        /// <summary>
        /// True from Build until the first selection, so the automatic big-pack selection in
        /// SetSlots sends no offer-selected event.
        /// </summary>
        private bool firstEnter;

        public SecondTestBuyContinuesPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = Services.PrefabFactoryService.Create(GUI);

            CreateSlots();
            AddListeners();
        }

        public SecondTestBuyContinuesPopup Build()
        {
            firstEnter = true;
            Services.EventService.PopupChanged(PopupType.CONTINUES);
            Services.ViewService.CarView.ShowBlend(0.4f);
            state = PopupState.Default;
            Fill();
            enableButtons();
            Services.AudioService.Play("moves_banner");
            // The ribbon panel stays on the tutorial canvas while the popup is up; HidePopup moves
            // it back to the game canvas.
            Services.GameService.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerService.LayerType.TutorialCanvas);
            Services.AnalyticsService.DesignEvent("SuperBonusContinues", "Show");
            return this;
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public override void Destroy()
        {
            BigBox.Destroy();
        }

        private void Fill()
        {
            SetTexts();
            SetSlots();
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/CoinTop/ButtonAdd", OnAddCoinsClicked);
            addOnClickEvent("MainWindow/ButtonBuyAnim/ButtonBuy", OnBuyClicked);

            addOnClickEvent("MainWindow/Container/Win_Small", OnDefaultClicked);
            addOnClickEvent("MainWindow/Container/Win_Big", OnExtendedClicked);

            go.AddComponent<FxComponent>().SetCallback("Pay2continueScreenShowOut", OnShowOut);
        }
        

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("BuyContinuesPopup_Title");
            getTextField("MainWindow/TimeInfo").text = Services.TranslationService.Translate("BuyContinuesPopup_Description2");
            getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Text").text = Services.TranslationService.Translate("Next");
            // The coin counter is filled only on Build, so it does not change while the popup
            // stays open.
            getTextField("MainWindow/CoinTop/Counter").text = Services.GameStateService.GameState.stats.coins.ToString();

        }

        private void SetSlots()
        {
            SmallBox.Build(Services.GameService.Model.ContinuesController.GetContinuesPack());
            BigBox.Build(Services.GameService.Model.ContinuesController.GetExtendedContinuesPack());

            // This runs while firstEnter is still true, so it marks the big pack without logging a
            // selection and then clears the flag.
            OnExtendedClicked();
        }

        private void OnAddCoinsClicked()
        {
            disableButtons();
            state = PopupState.NoMoney;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnBuyClicked()
        {
            disableButtons();
            // Affordability is checked at click time, but the purchase itself waits for OnShowOut,
            // after the animation.
            if (MarkedBox.CanBuy())
            {
                state = PopupState.Bought;
            }
            else
            {
                state = PopupState.NoMoney;
            }
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnDefaultClicked()
        {
            Services.AnalyticsService.Helper.OfferSelectedNoMovesWindow("default_" + Services.GameService.Model.ContinuesController.GetContinuesPack().Id);
            MarkedBox = SmallBox;
            SetHighlight(false);
            firstEnter = false;
        }

        private void OnExtendedClicked()
        {
            if (!firstEnter)
                Services.AnalyticsService.Helper.OfferSelectedNoMovesWindow("extended_" + Services.GameService.Model.ContinuesController.GetExtendedContinuesPack().Id);
            MarkedBox = BigBox;
            SetHighlight(true);
            firstEnter = false;
        }

        private void OnCloseClicked()
        {
            Services.AnalyticsService.Helper.CloseNoMovesWindow();
            Services.AudioService.Play("button_red");
            disableButtons();
            state = PopupState.Close;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            if (state == PopupState.Close)
            {
                OnClose();
            }
            else if (state == PopupState.Bought)
            {
                Buy();
            }
            else if (state == PopupState.NoMoney)
            {
                // HidePopup runs before payments open, so dim, popup type and ribbon layer are
                // restored first.
                HidePopup();
                OnBuyFail();
            }
        }

        private void ShowBuyPopup()
        {
            Services.PopupService.ShowBuyContinuesPopup();
        }

        private void OnBuyFail()
        {
            // The first callback retries the marked pack through OnCoinsBought, and the second
            // calls ShowBuyContinuesPopup.
            Services.PopupService.ShowPayments(GaPaymentSource.BuyMoves, OnCoinsBought, ShowBuyPopup);
        }

        private void OnCoinsBought()
        {
            // If coins are still short, the payments popup opens again. The loop repeats until the
            // pack is affordable or the other payments callback is taken.
            if (MarkedBox.CanBuy())
            {
                Buy();
            }
            else
            {
                OnBuyFail();
            }
        }

        private void Buy()
        {
            // Only the marked box is bought: the big one, unless the small slot was clicked since
            // Build.
            MarkedBox.Buy();
            Services.AudioService.Play("moves_yes");
            HidePopup();
        }

        private void OnClose()
        {
            HidePopup();
            // This is the only path that clears CanBuyContinuesPack; buying or opening payments
            // leaves it as it is.
            Services.GameService.Model.ContinuesController.CanBuyContinuesPack = false;
            Services.GameService.Model.Continue();
        }

        private void HidePopup()
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.GameService.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerService.LayerType.GameCanvas);
            Services.PopupService.Hide(this);

        }

        private void CreateSlots()
        {
            SmallBox = new SecondBuyContinuesSmallBox(Services);
            SmallBox.Go.transform.SetParent(getChild("MainWindow/Container"), false);

            BigBox = new SecondBuyContinuesBigBox(Services);
            BigBox.Go.transform.SetParent(getChild("MainWindow/Container"), false);
        }

        private void SetHighlight(bool extend)
        {
            BigBox.SetHighlight(extend);
            // The two boxes and their glow objects are always set to opposite values, so exactly
            // one slot appears highlighted.
            getChild("MainWindow/Glow_UnderSlotBig").gameObject.SetActive(extend);

            SmallBox.SetHighlight(!extend);
            getChild("MainWindow/Glow_UnderSlotSmall").gameObject.SetActive(!extend);
        }

    }
}
