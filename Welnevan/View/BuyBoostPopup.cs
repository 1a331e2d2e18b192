/*
 * Sells one booster pack, and all exits run through a single show-out animation. Build looks up
 * the pack that the booster's window names and creates a fresh slot whose buy click calls
 * OnBuyClicked. It also blocks input, darkens the HUD and logs the opening. Each click sets
 * closeState and plays the show-out animation. When the animation ends, the FxComponent callback
 * restores input and the blend, hides the popup, and opens the confirm popup or the payments popup
 * according to closeState.
 */
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    /// <summary>
    /// Offers the pack of a booster the player has run out of (the settings name the pack that the
    /// window of each booster sells). With enough coins the purchase goes on in the confirm popup,
    /// which buys the pack; without, the payments popup opens and, once coins were bought, the
    /// purchase goes on or this popup comes back.
    /// </summary>
    public class BuyBoostPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "BuyBoostScreen";
        public const string SlotContainer = "MainWindow/SlotsBG/Container";

        private enum BuyBoostCloseState
        {
            Default,
            Close,
            Buy,
            NoMoney
        }

        private readonly ICarServices Services;

        private BoostType type;
        private BoostPack pack;
        private BoostSlot slot;
        /// <summary>
        /// Written by whichever click hid the popup and read in OnShowOut; Default and Close open
        /// nothing further.
        /// </summary>
        private BuyBoostCloseState closeState;

        public GameObject GO => go;

        public BuyBoostPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);

            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/CoinTop/ButtonAdd", OnAddCoinsClicked);
            // All teardown waits for this callback on the show-out animation, not for the click
            // itself.
            go.AddComponent<FxComponent>().SetCallback("BuyBoostScreenShowOut", OnShowOut, 0.95f);
        }

        public void Back()
        {
            // Back acts exactly like a close click and is ignored while the buttons are disabled.
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }

        public BuyBoostPopup Build(BoostType type)
        {
            this.type = type;
            closeState = BuyBoostCloseState.Default;

            BoostPopup window = Services.SettingsService.GetBoostPopup(type);
            pack = Services.SettingsService.GetBoostPack(window.boostPack);

            getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.Translate(window.title);
            getTextField("MainWindow/SlotsBG/Description").text = Services.TranslationService.Translate(window.description);
            getTextField("MainWindow/CoinTop/Counter").text = Services.GameStateService.GameState.stats.coins.ToString();

            // Build can run again on a reused instance, so the old slot goes first and only one
            // slot sits in the container.
            DestroySlot();
            slot = new BoostSlot(Services, pack, OnBuyClicked);
            slot.Go.transform.SetParent(getChild(SlotContainer), false);

            // These effects are undone in OnShowOut.
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.BOOST);
            Services.ViewService.CarView.ShowBlend();
            Services.AnalyticsService.Helper.BoostPopupEvent("boost_window_open", type);
            Services.AudioService.Play("banner_boost_buy");

            // A previous Hide left the buttons disabled, so they must be enabled again on each
            // Build.
            enableButtons();
            return this;
        }

        public override void Destroy()
        {
            DestroySlot();
        }

        protected override void disableButtons()
        {
            base.disableButtons();
            // The slot's buttons are separate, so they are disabled too; otherwise the pack could
            // be bought during the animation.
            if (slot != null)
            {
                slot.DisableButtons();
            }
        }

        private void DestroySlot()
        {
            if (slot != null)
            {
                slot.Destroy();
                slot = null;
            }
        }

        private void OnBuyClicked(BoostPack boostPack)
        {
            // Affordability is decided at click time: if CanBuy fails, the show-out opens the
            // payments popup instead of the confirm popup.
            closeState = Services.BoostService.CanBuy(boostPack) ? BuyBoostCloseState.Buy : BuyBoostCloseState.NoMoney;
            Hide();
        }

        private void OnAddCoinsClicked()
        {
            // Treated as lacking money so that the show-out opens the payments popup.
            closeState = BuyBoostCloseState.NoMoney;
            Hide();
        }

        private void OnCloseClicked()
        {
            closeState = BuyBoostCloseState.Close;
            Services.AnalyticsService.Helper.BoostEvent(type, BoostEventType.Cancel);
            Hide();
        }

        private void Hide()
        {
            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.InputService.Activate();
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            // This popup is hidden before the next one is shown.
            Services.PopupService.Hide(this);

            if (closeState == BuyBoostCloseState.Buy)
            {
                Services.PopupService.ShowBoostConfirm(pack);
            }
            else if (closeState == BuyBoostCloseState.NoMoney)
            {
                Services.PopupService.ShowPayments(GaPaymentSource.BuyBoost, OnCoinsBought, ShowAgain);
            }
        }

        private void OnCoinsBought()
        {
            // CanBuy is checked again because the bought coins may still fall short, and in that
            // case this popup comes back.
            if (Services.BoostService.CanBuy(pack))
            {
                Services.PopupService.ShowBoostConfirm(pack);
            }
            else
            {
                ShowAgain();
            }
        }

        private void ShowAgain()
        {
            // Shows the popup again through the popup service with the stored booster type, which
            // leads to a fresh Build.
            Services.PopupService.ShowBuyBoost(type);
        }
    }
}
