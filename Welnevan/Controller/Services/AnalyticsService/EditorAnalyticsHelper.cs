/*
 * Implements the analytics helper contract with methods that all do nothing.
 * EditorAnalyticsService hands out this class as its Helper, so code can report events without
 * anything being sent or recorded. The only state is the two auto-properties, which store whatever
 * is assigned to them. No method here reads or changes them.
 */
using Welnevan.Controller.Services.PlayService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.View;
using HUF.Analytics.API;

namespace Welnevan.Controller.Services.AnalyticsService
{
    /// <summary>
    /// Every method body is empty, so calls have no side effects and never throw, whatever their
    /// arguments, nulls included.
    /// </summary>
    public class EditorAnalyticsHelper : IAnalyticsHelper
    {
        /// <summary>
        /// Holds an assigned event only; LogHBIEvent below does not read or send it.
        /// </summary>
        public AnalyticsEvent HBIEvent { get; set; }
        /// <summary>
        /// Stored as given; no method in this class uses it.
        /// </summary>
        public Target Target { get; set; }
        public void AddLifeFbLogin()
        {
        }

        public void AddLifePopupClose()
        {
        }

        public void AddLifePopupFBFail()
        {
        }

        public void AddLifePopupOpen()
        {
        }

        public void BoostEvent(BoostType type, BoostEventType eventType)
        {
        }

        public void BoostPopupBuyEvent(BoostType boostType, int cost)
        {
        }

        public void BoostPopupComplete(BoostType boostType)
        {
        }

        public void BoostPopupEvent(string name, BoostType boostType)
        {
        }

        public void BoostTease(int position, BoostType boostType)
        {
        }

        public void BoostUsedEvent(string name, BoostType boostType)
        {
        }

        /// <summary>
        /// Kept next to ClickInviteFriendsButton further down; both names must stay as long as
        /// IAnalyticsHelper declares both.
        /// </summary>
        public void ClickInviteFirnedsButton(string where)
        {
        }

        public void CloseIOBranchWindow()
        {
        }

        public void CloseMessageIconFromMap()
        {
        }

        public void CloseNoMovesWindow()
        {
        }

        public void CloseSummaryScreenLose()
        {
        }

        public void CloseSummaryScreenWon()
        {
        }

        public void CoinsReward(int quantity, GaItemType itemType, string itemId)
        {
        }

        public void ContinuesPackBought(ContinuesPack pack)
        {
        }

        /// <summary>
        /// The parameterless overload and the SpinReward overload below are separate members, and
        /// both ignore their input.
        /// </summary>
        public void DailySpinClickedFree()
        {
        }

        public void DailySpinClickedFree(SpinReward reward)
        {
        }

        public void DailySpinClickedPaid()
        {
        }

        public void DailySpinClickedPaid(SpinReward reward)
        {
        }

        public void DailySpinClose()
        {
        }

        public void DailySpinOpen()
        {
        }

        /// <summary>
        /// When callers leave out onMap it defaults to true; the value is ignored either way.
        /// </summary>
        public void DisplayPopupToUnlockClicked(string popup, bool onMap = true)
        {
        }

        public void EpisodeFinished(int episode, int days)
        {
        }

        public void FailFacebookLoginInMessageWindowFromMap()
        {
        }

        public void FBFriendInvitationFromOptions(string st2)
        {
        }

        public void FBInviteOneMoreTime()
        {
        }

        public void FBLoginButtonClicked(string where, string popup)
        {
        }

        public void FBLoginSummary(string st3)
        {
        }

        public void FBRequestFriendsForLives(int livesAsked, string where)
        {
        }

        public void FeatureUnlocked(string feature)
        {
        }

        public void FirstTutorialStepDisplay(int step)
        {
        }

        public void FocusLost(string st2)
        {
        }

        public void ForceUpdateEvent(string name)
        {
        }

        public void ForceUpdatePopupDisplay()
        {
        }

        public void FuelPurchased(int refillFuel, int cost)
        {
        }

        public void GameLost(bool x)
        {
        }

        public void GameQuit()
        {
        }

        public void GameStart(int currentLifes, int currentCoins, Board board)
        {
        }

        public void GameStartInSession()
        {
        }

        public void GdprPopupShow()
        {
        }

        public void GdprTermsAccepted()
        {
        }

        public void Happening(Model.Game.Objects.Happening happening, string value)
        {
        }

        public void HappeningReset(Model.Game.Objects.Happening happening, HappeningProgress happeningProgress)
        {
        }

        public void Launch()
        {
        }

        public void LevelConquered(int index, GameState gs)
        {
        }

        public void LevelNWindowEvent(string name, LevelStartSource source, int rating)
        {
        }

        public void LifeLost()
        {
        }

        public void LifeReward(int quantity, GaItemType itemType, string itemId)
        {
        }

        public void LifesFromRquest(int count)
        {
        }

        public void LifesPurchased(int count, int cost)
        {
        }

        public void LivesGainedFromFriend(int lives)
        {
        }

        /// <summary>
        /// Unlike AnalyticsService.LogHBIEvent, this sends nothing to HAnalytics.
        /// </summary>
        public void LogHBIEvent()
        {
        }

        public void MapButtonClicked(int rating)
        {
        }

        public void MiniEpisode(MiniEpisode miniEpisode, string value)
        {
        }

        public void MiniEpisodeStart(MiniEpisode miniEpisode, MiniEpisodeProgress progress)
        {
        }

        public void NextLevelSummaryScreenWon()
        {
        }

        public void NoLifeWindowClose()
        {
        }

        public void NoMoreLifesWindowClose()
        {
        }

        public void NoMoreLifesWindowFBFail()
        {
        }

        public void NoMoreLifesWindowOpen()
        {
        }

        public void OfferSelectedNoMovesWindow(string offer)
        {
        }

        public void OneMoreTimeButtonLose()
        {
        }

        public void OneMoreTimeFBFail()
        {
        }

        public void OpenBranchIOWindow(string popupParent)
        {
        }

        public void OpenInviteFriendsOnMap()
        {
        }

        public void OpenMessageIconFromMap()
        {
        }

        public void OptionsEvent(string name, string st1)
        {
        }

        public void OptionsGameplayEvent(string name)
        {
        }

        public void OptionsMapEvent(string name)
        {
        }

        public void PackBought(ExchangePack pack)
        {
        }

        /// <summary>
        /// One of three PackBought overloads, told apart by the pack type; each one is empty.
        /// </summary>
        public void PackBought(ContinuesPack pack, int level, int continuesIndex, string popupName)
        {
        }

        public void PackBought(BoostPack pack, int level)
        {
        }

        /// <summary>
        /// The one-argument and two-argument overloads of this method both do nothing.
        /// </summary>
        public void PurchaseLifeInNoMoreLifeWindow(int ammout)
        {
        }

        public void PurchaseSource(GaPaymentSource source, int level, GameType gameType, int happeningLevel, Happening happening)
        {
        }

        public void Refill(int lifesRefilled)
        {
        }

        public void ReviewEvent(string name)
        {
        }

        public void SendErrorInfoIfNotEmpty(string className, string methodName, string error)
        {
        }

        public void SendOrDeclineLivesToFriends(string name, int lives)
        {
        }

        public void ShopWindowEvent(string name)
        {
        }

        public void ShowBoostTutorial(TARGETS target, BoostType boostType)
        {
        }

        public void ShowTargetTutorial(Board model)
        {
        }

        public void SpinBought(int cost)
        {
        }

        public void StartRequestSession(int data)
        {
        }

        public void SummaryScreenWonFBFail()
        {
        }

        public void TempEvent(string name, string st1, string st2, string st3, long timeLeft, bool onMap)
        {
        }

        public void VideoAddsEvent(string reward, string networkName, string name)
        {

        }

        public void ShowAmbulanceTutorial()
        {

        }

        public void TutorialSpin(SpinReward reward)
        {

        }

        /// <summary>
        /// coins defaults to 0 and transactionId to null when callers leave them out; neither value
        /// is used.
        /// </summary>
        public void IAPPurchaseEvent(string id, string popup, string name, decimal value, string currency,
            int coins = 0, string transactionId = null)
        {
        }

        public void ForceUpdateButtonClicked()
        {
        }

        /// <summary>
        /// A third DailySpinClickedPaid overload that also takes the cost; like the others, it does
        /// nothing.
        /// </summary>
        public void DailySpinClickedPaid(SpinReward reward, int cost)
        {
        }

        public void PurchaseLifeInNoMoreLifeWindow(int ammout, int refillCost)
        {
        }

        public void ClickInviteFriendsButton(string where)
        {
        }
    }
}
