/*
 * Runs a variant popup that offers two packs at once: the regular continues pack and an extended
 * pack with a higher price, an old price shown beside it and up to three bonus rewards shown in
 * slots. Build fetches both packs from the continues controller, then fills the texts and places
 * the reward slots. Click handlers record a PopupState naming the chosen pack and whether the
 * coins suffice, then fire SHOW_OUT, and OnShowOut acts on that state. When coins are short, the
 * payments popup's OnCoinsBought retries against the pack kept in state. Both purchase paths
 * finish in OnDefaultPackSuccess, the extended one after granting its rewards.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// Попап для первого теста
    /// </summary>
    public class FirstTestBuyContinuesPopup : BaseGui, IBaseCarPopup
    {
        /// <summary>
        /// The Default and Extended suffixes keep which pack was chosen, so OnCoinsBought can retry
        /// with the right cost after payments.
        /// </summary>
        public enum PopupState
        {
            Default,
            Close,
            BoughtDefault,
            BoughtExtended,
            NoMoneyDefault,
            NoMoneyExtended,
        }

        public const string GUI = "Pay2continueBonusScreen";

        private readonly ICarServices Services;

        /// <summary>
        /// Three slots are created once in the constructor and re-parented on every Build.
        /// </summary>
        public readonly List<IFirstTestBuyContinuesSlot> Slots;

        /// <summary>
        /// Maps a reward count to one anchor path per slot, e.g. 2 maps to TwoRewards/Slot1 and
        /// TwoRewards/Slot2; only counts 1 to 3 have entries.
        /// </summary>
        public readonly Dictionary<int, string[]> RewardCountToParent;

        /// <summary>
        /// Reset to Default in Build and kept while the payments popup is open, so OnCoinsBought
        /// knows which pack to retry.
        /// </summary>
        public PopupState state;

        private ContinuesPack continuesPack;

        private ExtendedContinuesPack extendedContinuesPack;

        public GameObject GO { get { return go; } }

        public FirstTestBuyContinuesPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = Services.PrefabFactoryService.Create(GUI);

            // The list and map are built before CreateSlots fills the list.
            Slots = new List<IFirstTestBuyContinuesSlot>();
            RewardCountToParent = new Dictionary<int, string[]>
            {
                { 1, new[] { "MainWindow/Container/OneReward/Slot1" } },
                { 2, new[] { "MainWindow/Container/TwoRewards/Slot1", "MainWindow/Container/TwoRewards/Slot2" } },
                { 3, new[] { "MainWindow/Container/ThreeRewards/Slot1", "MainWindow/Container/ThreeRewards/Slot2", "MainWindow/Container/ThreeRewards/Slot3" } }
            };

            CreateSlots();
            AddListeners();
        }

        /// <summary>
        /// Both packs are fetched before Fill, since SetTexts and SetSlots read them.
        /// </summary>
        public FirstTestBuyContinuesPopup Build()
        {
            Services.EventService.PopupChanged(PopupType.CONTINUES);
            Services.ViewService.CarView.ShowBlend();

            state = PopupState.Default;
            continuesPack = Services.GameService.Model.ContinuesController.GetContinuesPack();
            extendedContinuesPack = Services.GameService.Model.ContinuesController.GetExtendedContinuesPack();

            Fill();

            enableButtons();

            Services.AudioService.Play("moves_banner");

            Services.GameService.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.TutorialCanvas);

            Services.AnalyticsService.DesignEvent("BonusContinues", "Show");

            return this;
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        /// <summary>
        /// Only deactivates the slot objects; the popup's own object is not touched here.
        /// </summary>
        public override void Destroy()
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].Destroy();
            }
        }

        private void Fill()
        {
            SetTexts();
            SetSlots();
        }

        //*************************************************************LISTERNERS*************************************************************//
        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/CoinTop/ButtonAdd", OnAddCoinsClicked);
            addOnClickEvent("MainWindow/ButtonBuyAnim/ButtonBuy", OnDefaultBuyClicked);
            addOnClickEvent("MainWindow/Container/ButtonBuyPromoAnim/ButtonBuyPromo", OnExtendedBuyClicked);
            go.AddComponent<FxComponent>().SetCallback("Pay2continueScreenShowOut", OnShowOut, 0.95f);
        }

        //*************************************************************TEXTS*************************************************************//

        private void SetTexts()
        {
            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("BuyContinuesPopup_Title");
            getTextField("MainWindow/Goal/Counter").text = "+" + Services.SettingsService.GetParameters().continuesMoves;
            getTextField("MainWindow/Goal/TimeInfo").text = Services.TranslationService.Translate("BuyContinuesPopup_Description");
            getTextField("MainWindow/OrText").text = Services.TranslationService.Translate("Or");
            getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Content/Text").text = Services.TranslationService.Translate("BuyContinuesPopup_ButtonBuy");
            getTextField("MainWindow/Container/ButtonBuyPromoAnim/ButtonBuyPromo/Content/Text").text = Services.TranslationService.Translate("BuyContinuesPopup_ButtonBuy");

            getTextField("MainWindow/ButtonBuyAnim/ButtonBuy/Content/Price").text = continuesPack.cost.ToString();
            // The extended button shows both the current cost and oldCost, e.g. 1200 next to 2000.
            getTextField("MainWindow/Container/ButtonBuyPromoAnim/ButtonBuyPromo/Content/Price").text = extendedContinuesPack.cost.ToString();
            getTextField("MainWindow/Container/ButtonBuyPromoAnim/ButtonBuyPromo/Content/OldPrice").text = extendedContinuesPack.oldCost.ToString();
            getTextField("MainWindow/CoinTop/Counter").text = Services.GameStateService.GameState.stats.coins.ToString();
        }

        //*************************************************************ELEMENTS*************************************************************//
        private void SetSlots()
        {
            // Example: two rewards run the loop for i 0 and 1, placing slot 0 under
            // TwoRewards/Slot1 and slot 1 under TwoRewards/Slot2, and only TwoRewards is
            // activated; a null or empty list skips the loop and hides all three groups.
            List<Reward> rewards = Services.RewardService.GetRewards(extendedContinuesPack);
            for (int i = 0; rewards != null && i < rewards.Count && Slots.Count > i; i++)
            {
                // Passing false to SetParent keeps the slot's local layout relative to the new
                // anchor instead of its world position.
                Slots[i].Go.transform.SetParent(getChild(RewardCountToParent[rewards.Count][i]), false);
                Slots[i].Build(rewards[i]);
            }

            getChild("MainWindow/Container/OneReward").gameObject.SetActive(rewards != null && rewards.Count == 1);
            getChild("MainWindow/Container/TwoRewards").gameObject.SetActive(rewards != null && rewards.Count == 2);
            getChild("MainWindow/Container/ThreeRewards").gameObject.SetActive(rewards != null && rewards.Count == 3);
        }

        private void OnExtendedBuyClicked()
        {
            disableButtons();

            // The coin check at click time only picks the state; the purchase waits for the
            // show-out callback.
            if (Services.GameStateService.HasCoins(extendedContinuesPack.cost))
            {
                state = PopupState.BoughtExtended;
            }
            else
            {
                state = PopupState.NoMoneyExtended;
            }

            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnDefaultBuyClicked()
        {
            disableButtons();

            if (Services.GameStateService.HasCoins(continuesPack.cost))
            {
                state = PopupState.BoughtDefault;
            }
            else
            {
                state = PopupState.NoMoneyDefault;
            }

            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnCloseClicked()
        {
            Services.AudioService.Play("button_red");

            disableButtons();

            state = PopupState.Close;

            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        /// <summary>
        /// The coin button counts as short of coins for the extended pack, so after payments
        /// OnCoinsBought retries against the extended pack's cost.
        /// </summary>
        private void OnAddCoinsClicked()
        {
            disableButtons();
            state = PopupState.NoMoneyExtended;
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        /// <summary>
        /// Maps the recorded state to its action; Default matches no branch and does nothing.
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            if (state == PopupState.Close)
            {
                OnClose();
                return;
            }

            if (state == PopupState.BoughtDefault)
            {
                OnDefaultPackSuccess(continuesPack);
                return;
            }
            if (state == PopupState.BoughtExtended)
            {
                OnExtendedBuySuccess(extendedContinuesPack);
                return;
            }

            if (state == PopupState.NoMoneyDefault || state == PopupState.NoMoneyExtended)
            {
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
            Services.PopupService.ShowPayments(GaPaymentSource.BuyMoves, OnCoinsBought, ShowBuyPopup);
        }

        /// <summary>
        /// Retries the pack named by state, e.g. NoMoneyDefault with cost 900 and a balance of 1000
        /// after payments buys the default pack, while a balance of 400 opens payments again; any
        /// other state does nothing.
        /// </summary>
        private void OnCoinsBought()
        {
            if (state == PopupState.NoMoneyDefault)
            {
                if (Services.GameStateService.HasCoins(continuesPack.cost))
                {
                    OnDefaultPackSuccess(continuesPack);
                }
                else
                {
                    OnBuyFail();
                }
            }
            else if (state == PopupState.NoMoneyExtended)
            {
                if (Services.GameStateService.HasCoins(extendedContinuesPack.cost))
                {
                    OnExtendedBuySuccess(extendedContinuesPack);
                }
                else
                {
                    OnBuyFail();
                }
            }
        }

        /// <summary>
        /// Grants the bonus rewards first, then passes the extended pack to OnDefaultPackSuccess,
        /// where it is logged, recorded and charged like the regular pack.
        /// </summary>
        private void OnExtendedBuySuccess(ExtendedContinuesPack pack)
        {
            Services.RewardService.AddRewards(pack);
            OnDefaultPackSuccess(pack);
        }

        private void OnDefaultPackSuccess(ContinuesPack pack)
        {
            // The "BonusContinues" label sets these purchases apart from the "DefaultContinues"
            // label in the standard popup.
            Services.AnalyticsService.Helper.PackBought(pack, Services.PlayService.Position, Services.GameService.Model.ContinuesController.PaidIndex, "BonusContinues");

            Services.FacebookService.LogAppEvent("fb_mobile_spent_credits", pack.cost, new Dictionary<string, object> { { "source", pack.name } });
            Services.GameService.Model.ContinuesController.BuyContinuesPack(pack);
            // Deducts coins with the negated cost, e.g. cost 1200 gives CoinsChange(-1200).
            Services.DataStoreService.CoinsChange(-pack.cost);

            HidePopup();
            Services.AudioService.Play("moves_yes", 1f);
        }

        /// <summary>
        /// CloseNoMovesWindow is logged here, after the show-out, where the standard popup logs it
        /// on the click.
        /// </summary>
        private void OnClose()
        {
            HidePopup();
            Services.GameService.Model.ContinuesController.CanBuyContinuesPack = false;
            Services.GameService.Model.Continue();
            Services.AnalyticsService.Helper.CloseNoMovesWindow();
        }

        /// <summary>
        /// Reverses the popup type, blend, ribbon layer and popup registration set up in Build.
        /// </summary>
        private void HidePopup()
        {
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.GameService.View.GuiView.ChangeLayer(GameViewElement.RibbonPanel, LayerType.GameCanvas);
            Services.PopupService.Hide(this);
        }

        /// <summary>
        /// Exactly three slots, matching the largest count in RewardCountToParent.
        /// </summary>
        private void CreateSlots()
        {
            Slots.Add(new FirstTestBuyContinuesSlot(Services));
            Slots.Add(new FirstTestBuyContinuesSlot(Services));
            Slots.Add(new FirstTestBuyContinuesSlot(Services));
        }
    }
}
