/*
 * Declares a high-level analytics contract with a method for each reported gameplay, purchase,
 * popup, social and tutorial occurrence. Callers pass game objects such as Board, packs, boost
 * types, spin rewards and happening progress instead of raw event strings. Target is the only
 * property and is both readable and writable, so one call can set a value that later calls read.
 * IAnalyticsService exposes an instance through its Helper property, next to its lower-level
 * DesignEvent and ProgressionEvent calls.
 */
using Welnevan.Controller.Services.Game.Model;

using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

using Welnevan.View;

using Happening = Welnevan.Model.Game.Objects.Happening;
using Target = Welnevan.Model.Game.Objects.Target;

namespace Welnevan.Controller.Services.AnalyticsService
{
	public interface IAnalyticsHelper
	{
		/// <summary>
		/// Takes the life and coin balances at game start together with the board, so balances are
		/// reported alongside board data.
		/// </summary>
		void GameStart (int currentLifes, int currentCoins, Board board);

		void GameLost (bool isHappening);

		void GameQuit ();
		void Refill (int lifesRefilled);
		/// <summary>
		/// Counts lives received through a request, kept apart from Refill and LifesPurchased.
		/// </summary>
		void LifesFromRquest (int count);
		void LifesPurchased (int count, int cost);
		/// <summary>
		/// The three PackBought overloads differ by pack type; the continues variant also takes the
		/// level, continue index and popup name, and the boost variant the level.
		/// </summary>
		void PackBought (ExchangePack pack);
		void PackBought (ContinuesPack pack, int level, int continuesIndex, string popupName);
		void PackBought (BoostPack pack, int level);
		/// <summary>
		/// Carries class and method names together with an error string, so a report can point to
		/// where the error arose.
		/// </summary>
		void SendErrorInfoIfNotEmpty (string className, string methodName, string error);
		void BoostPopupComplete (BoostType boostType);
		void LevelConquered (int index, GameState gs);
		void SpinBought (int cost);
		/// <summary>
		/// Reward reports pair a quantity with a GaItemType and an item id string, the same item
		/// fields ResourceEvent accepts.
		/// </summary>
		void CoinsReward (int quantity, GaItemType itemType, string itemId);
		void LifeReward (int quantity, GaItemType itemType, string itemId);
		void EpisodeFinished (int episode, int days);
		void BoostTease (int position, BoostType boostType);
		void BoostEvent (BoostType type, BoostEventType eventType);
		void Happening (Happening happening, string value);
		void HappeningReset (Happening happening, HappeningProgress happeningProgress);
		/// <summary>
		/// Ties a GaPaymentSource to the level, game type, happening level and happening in effect
		/// at purchase time.
		/// </summary>
		void PurchaseSource (GaPaymentSource source, int level, Services.PlayService.GameType gameType, int happeningLevel, Happening happening);
		void MiniEpisode (MiniEpisode miniEpisode, string value);
		void MiniEpisodeStart (MiniEpisode miniEpisode, MiniEpisodeProgress progress);
		void FuelPurchased (int refillFuel, int cost);
		void NoLifeWindowClose ();
		void LifeLost ();
		void BoostPopupEvent (string name, BoostType boostType);
		void BoostUsedEvent (string name, BoostType boostType);
		void DailySpinOpen ();
		void DailySpinClose ();
		/// <summary>
		/// Free and paid spin clicks are reported separately, and only the paid one carries a cost.
		/// </summary>
		void DailySpinClickedFree (SpinReward reward);
		void DailySpinClickedPaid (SpinReward reward, int cost);
		void OpenMessageIconFromMap ();
		void CloseMessageIconFromMap ();
		void FailFacebookLoginInMessageWindowFromMap ();
		void AddLifePopupOpen ();
		void AddLifePopupClose ();
		void AddLifePopupFBFail ();
		void AddLifeFbLogin ();
		void NoMoreLifesWindowOpen ();
		void PurchaseLifeInNoMoreLifeWindow (int ammout, int refillCost);
		void NoMoreLifesWindowFBFail ();
		void NoMoreLifesWindowClose ();
		void ShopWindowEvent (string name);
		void OpenInviteFriendsOnMap ();
		/// <summary>
		/// Sends the event name with the level start source and the rating.
		/// </summary>
		void LevelNWindowEvent (string name, LevelStartSource source, int rating);
		void NextLevelSummaryScreenWon ();
		void SummaryScreenWonFBFail ();
		void CloseSummaryScreenWon ();
		void OneMoreTimeButtonLose ();
		void CloseSummaryScreenLose ();
		void OptionsGameplayEvent (string name);
		void OptionsMapEvent (string name);
		void VideoAddsEvent (string reward, string networkName, string name);
		/// <summary>
		/// The decimal value keeps the store price exact; coins defaults to 0 and transactionId to
		/// null, so callers may omit them.
		/// </summary>
		void IAPPurchaseEvent (string id, string popup, string name, decimal value, string currency, int coins = 0, string transactionId = null);
		void GdprPopupShow ();
		void GdprTermsAccepted ();
		void CloseNoMovesWindow ();
		void ContinuesPackBought (ContinuesPack pack);
		void OfferSelectedNoMovesWindow (string offer);
		void MapButtonClicked (int rating);
		void OpenBranchIOWindow (string popupParent);
		void ClickInviteFriendsButton (string where);
		void CloseIOBranchWindow ();
		void GameStartInSession ();
		void Launch ();
		void FBRequestFriendsForLives (int livesAsked, string where);
		void FBLoginButtonClicked (string where, string popup);
		/// <summary>
		/// onMap defaults to true, so callers only pass it for popups opened elsewhere.
		/// </summary>
		void DisplayPopupToUnlockClicked (string popup, bool onMap = true);
		void FeatureUnlocked (string feature);
		void FirstTutorialStepDisplay (int step);
		void ShowTargetTutorial (Board model);
		void ShowBoostTutorial (TARGETS target, BoostType boostType);
		void SendOrDeclineLivesToFriends (string name, int lives);
		void BoostPopupBuyEvent (BoostType boostType, int cost);
		void LivesGainedFromFriend (int lives);
		void StartRequestSession (int data);
		void ReviewEvent (string name);
		void OneMoreTimeFBFail ();
		void FBFriendInvitationFromOptions (string st2);
		void FBInviteOneMoreTime ();
		void FBLoginSummary (string st3);
		void ForceUpdateButtonClicked ();
		void ForceUpdatePopupDisplay ();
		/// <summary>
		/// Carries three generic string slots, a time-left value and whether the event fired on the
		/// map.
		/// </summary>
		void TempEvent (string name, string st1, string st2, string st3, long timeLeft, bool onMap);
		void FocusLost (string st2);
		void ShowAmbulanceTutorial ();
		void TutorialSpin (SpinReward reward);
		/// <summary>
		/// The interface's only property, readable and writable, so a target set by one caller can
		/// be read by later reporting calls.
		/// </summary>
		Target Target { get; set; }
		void ForceUpdateEvent (string name);
	}
}
