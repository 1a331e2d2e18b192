/*
 * Merges the local game state with a remote dataset through the AWS game state handler. Execute
 * loads stored state if none is in memory, then synchronizes only for a logged-in Facebook player
 * with existing, untampered state. Init subscribes to sync events, snapshots the state as strings
 * and starts the sync; on success the remote values are fetched and merged. Several fields take
 * the remote value only if their local value still equals the snapshot, so changes made during the
 * sync are kept. The blocking subclass reports the merge result, while the non-blocking one
 * resolves as soon as the sync starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Model;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.UpdateService.Promises {
	[LogAttributes("SynchronizeGameStatePromise")]
	public abstract class AbstractSynchronizeGameStatePromise : Promise {
		/// <summary>
		/// Substring of a sync failure message that marks an expired token.
		/// </summary>
		public const string expiredStringMatch = "expired";
		public override event Action OnDone;
		public override event Action OnBroke;
		/// <summary>
		/// Values sent at the start of the sync; the merge compares live fields against them to
		/// detect local changes.
		/// </summary>
		private IDictionary<string, string> GameStateSnapshot;
		/// <summary>
		/// The first successful merge of each instance also saves the game state and PlayerPrefs.
		/// </summary>
		private bool isFirstSync = true;

		protected AbstractSynchronizeGameStatePromise(ICarServices services) : base(services) {
		}

		public override void Execute() {
			if (!GameStateExists() && Services.LocalStorageService.DoesExist<GameState>()) {
				Services.GameStateService.Load();
				// The session count rises only when the state is loaded from storage here, not
				// when it is already in memory.
				Services.GameStateService.GameState.PlayerAnalytics.SessionCount++;
			}
			if (CanSynchronize()) {
				Synchronize();
			} else {
				OnDone();
			}
		}

		protected void CallResolve() {
			OnDone();
		}

		protected void CallFail() {
			OnBroke();
		}

		protected abstract void Finish(bool result);

		protected virtual void Init() {
			Services.AwsService.AddFacebookToken();
			// Detaches itself so that a later initialization event does not start another sync
			// through this subscription.
			Services.AwsService.OnInitialized -= Init;
			Services.AwsService.GameStateHandler.OnSyncFail += OnSyncFail;
			Services.AwsService.GameStateHandler.OnSyncSuccess += OnSyncSuccess;
			GameStateSnapshot = GetDatasetFromGameState();
			Services.AwsService.GameStateHandler.Synchronize(GameStateSnapshot);
		}

		private void Synchronize() {
			if (!Services.AwsService.IsInitialized) {
				Services.AwsService.OnInitialized += Init;
			} else {
				Init();
			}
		}

		private void OnSyncSuccess() {
			// Both handlers are detached first, so each sync attempt leads to a single merge or
			// failure.
			RemoveCallbacks();
			Services.AwsService.GameStateHandler.GetValues(UpdateGameStateFromDataset);
		}

		private void OnSyncFail(string message) {
			RemoveCallbacks();
			// For example, a message containing "token expired" records the token-expired reason;
			// null or other text records the generic failure.
			if (!string.IsNullOrEmpty(message) && message.Contains(expiredStringMatch)) {
				Services.SynchronizeService.SetFailReason(SynchronizationFailType.GAMESTATE_SYNCHRO_FAIL_TOKEN_EXPIRED);
			} else {
				Services.SynchronizeService.SetFailReason(SynchronizationFailType.GAMESTATE_SYNCHRO_FAIL);
			}
			Finish(false);
		}

		private IDictionary<string, string> GetDatasetFromGameState() {
			var gs = Services.GameStateService.GameState;
			gs.identityId = Services.PlayerPrefsService.GetString("ga_id");
			var values = new Dictionary<string, string>();
			// Each boost is stored under its type name with its quantity; UpdateBoost reads these
			// keys back.
			foreach (var curr in gs.boosts.GetBoosts()) {
				values.Add(curr.Key.ToString(), curr.Value.Quantity.ToString());
			}
			// Scores are joined with commas, for example [3, 0, 5] becomes "3,0,5".
			values.Add(AwsDatasetKeys.scores, string.Join(",", gs.playerProgress.scores.Select(i => i.ToString()).ToArray()));
			values.Add(AwsDatasetKeys.coins, gs.stats.coins.ToString());
			values.Add(AwsDatasetKeys.lifes, gs.stats.lifes.ToString());
			values.Add(AwsDatasetKeys.lastrefilltime, gs.stats.lastRefillTime.ToString());
			values.Add(AwsDatasetKeys.unlocks, string.Join(",", gs.unlocks.unlockedItems.ToArray()));
			values.Add(AwsDatasetKeys.id, Services.FacebookService.PlayerId);
			values.Add(AwsDatasetKeys.androidIdentifier, gs.identityId);
			values.Add(AwsDatasetKeys.testId, Services.AbTestService.TestId.ToString());
			values.Add(AwsDatasetKeys.lastFreeSpinTime, gs.stats.lastFreeSpinTime.ToString());
			values.Add(AwsDatasetKeys.freeSpinsInRow, gs.stats.freeSpinsInRow.ToString());
			values.Add(AwsDatasetKeys.moneySpend, gs.stats.moneySpend.ToString());
			values.Add(AwsDatasetKeys.skillPointsSum, gs.PlayerAnalytics.SkillPointsSum.ToString());
			values.Add(AwsDatasetKeys.sessionsCount, gs.PlayerAnalytics.SessionCount.ToString());
			values.Add(AwsDatasetKeys.gamesCount, gs.PlayerAnalytics.GamesCount.ToString());
			values.Add(AwsDatasetKeys.name, gs.name);
			values.Add(AwsDatasetKeys.paymentHistory, JSON.Stringify(gs.PaymentHistories, false));
			values.Add(AwsDatasetKeys.transactionCount, gs.transactionCount.ToString());
			return values;
		}

		private void UpdateGameStateFromDataset(IDictionary<string, string> values) {
			var gs = Services.GameStateService.GameState;

			// Unlocks and scores always take the remote values.
			gs.unlocks.unlockedItems = values[AwsDatasetKeys.unlocks].Split(',').ToList();
			Services.GameStateService.ReplaceScoresAndDispatchIfLevelChange(GetScores(values));
			// Example: the snapshot holds "100" coins; if local coins are still 100, a remote 120
			// is applied, but if the player spent down to 90 during the sync, the remote value is
			// ignored.
			if (gs.stats.coins == int.Parse(GameStateSnapshot[AwsDatasetKeys.coins])) {
				Services.GameStateService.SetCoinsAndDispatch(Convert.ToInt32(values[AwsDatasetKeys.coins]));
			}
			if (gs.stats.lifes == int.Parse(GameStateSnapshot[AwsDatasetKeys.lifes])) {
				Services.GameStateService.SetLifesAndDispatch(Convert.ToInt32(values[AwsDatasetKeys.lifes]));
			}
			if (gs.transactionCount == int.Parse(GameStateSnapshot[AwsDatasetKeys.transactionCount])) {
				gs.transactionCount = int.Parse(values[AwsDatasetKeys.transactionCount]);
			}
			// These fields are overwritten without the snapshot check.
			gs.PaymentHistories = JSON.Parse<List<PaymentHistory>>(values[AwsDatasetKeys.paymentHistory]);
			gs.stats.lastRefillTime = Convert.ToInt64(values[AwsDatasetKeys.lastrefilltime]);
			gs.testId = int.Parse(values[AwsDatasetKeys.testId]);
			if (gs.stats.lastFreeSpinTime == long.Parse(GameStateSnapshot[AwsDatasetKeys.lastFreeSpinTime])) {
				gs.stats.lastFreeSpinTime = long.Parse(values[AwsDatasetKeys.lastFreeSpinTime]);
			}
			gs.stats.freeSpinsInRow = int.Parse(values[AwsDatasetKeys.freeSpinsInRow]);
			gs.PlayerAnalytics.SkillPointsSum = float.Parse(values[AwsDatasetKeys.skillPointsSum]);
			gs.PlayerAnalytics.GamesCount = int.Parse(values[AwsDatasetKeys.gamesCount]);
			gs.PlayerAnalytics.SessionCount = int.Parse(values[AwsDatasetKeys.sessionsCount]);
			if (gs.stats.moneySpend == decimal.Parse(GameStateSnapshot[AwsDatasetKeys.moneySpend])) {
				Services.GameStateService.SetMoneySpend(decimal.Parse(values[AwsDatasetKeys.moneySpend]));
			}
			string nameAws;
			// The name changes only if it is unchanged locally and the remote dataset has a name
			// key.
			if (gs.name == GameStateSnapshot[AwsDatasetKeys.name] && values.TryGetValue(AwsDatasetKeys.name, out nameAws)) {
				gs.name = nameAws;
			}
			Services.AbTestService.UpdateTestId(gs.testId);
			SetIdentityAndAnalyticsIfChanged(gs, values);
			UpdateBoost(gs, values, BoostType.CLEAN);
			UpdateBoost(gs, values, BoostType.REWIND);
			UpdateBoost(gs, values, BoostType.POLICE);
			// PlayerPrefs.Save writes the preferences to disk, alongside the game state saved just
			// before.
			if (isFirstSync) {
				isFirstSync = false;
				Services.GameStateService.Save();
				PlayerPrefs.Save();
			}
			Finish(true);
		}

		private List<int> GetScores(IDictionary<string, string> values) {
			var scores = new List<int>();
			foreach (var score in values[AwsDatasetKeys.scores].Split(',').ToList()) {
				// Empty entries count as 0, so "3,,5" yields [3, 0, 5].
				scores.Add(string.IsNullOrEmpty(score) ? 0 : Convert.ToInt32(score));
			}
			return scores;
		}

		private void SetIdentityAndAnalyticsIfChanged(GameState gs, IDictionary<string, string> values) {
			var oldGuid = Services.PlayerPrefsService.GetString("ga_id");
			// An empty remote identifier keeps the stored one.
			var newGuid = GetValidatedGuid(values[AwsDatasetKeys.androidIdentifier], oldGuid);
			// When the identifier changes, it is passed to analytics and the flyer service and
			// stored as "ga_id".
			if (newGuid != oldGuid) {
				Services.AnalyticsService.SetCustomId(newGuid);
				Services.FlyerService.SetCustomerUserID(newGuid);
				Services.PlayerPrefsService.SaveString("ga_id", newGuid);
			}
			gs.identityId = newGuid;
		}

		private string GetValidatedGuid(string guid, string old_guid) {
			if (string.IsNullOrEmpty(guid)) {
				return old_guid;
			}
			return guid;
		}

		/// <summary>
		/// Skips boosts the remote dataset lacks. A snapshot entry that is missing leaves null,
		/// which Convert.ToInt32 turns into 0, so a local count of 0 still counts as unchanged.
		/// </summary>
		private void UpdateBoost(GameState gs, IDictionary<string, string> values, BoostType boostType) {
			if (!values.ContainsKey(boostType.ToString())) {
				return;
			}
			string snapshot;
			GameStateSnapshot.TryGetValue(boostType.ToString(), out snapshot);
			if (gs.boosts.GetBoostCount(boostType) == Convert.ToInt32(snapshot)) {
				Services.GameStateService.SetBoost(boostType, Convert.ToInt32(values[boostType.ToString()]));
			}
		}

		private bool GameStateExists() {
			return Services.GameStateService.GameState != null;
		}

		private void RemoveCallbacks() {
			Services.AwsService.GameStateHandler.OnSyncSuccess -= OnSyncSuccess;
			Services.AwsService.GameStateHandler.OnSyncFail -= OnSyncFail;
		}

		private bool CanSynchronize() {
			return Services.FacebookService.IsLoggedIn && GameStateExists() && !Services.Parameters.isTampered;
		}
	}

	/// <summary>
	/// Completes only when the merge finishes: OnDone on success and OnBroke on a failed sync.
	/// </summary>
	public class BlockingSynchronizeGameStatePromise : AbstractSynchronizeGameStatePromise {

		public BlockingSynchronizeGameStatePromise(ICarServices services) : base(services) {
		}

		protected override void Finish(bool result) {
			if (result) {
				CallResolve();
			} else {
				CallFail();
			}
		}
	}

	public class NoBlockingSynchronizeGameStatePromise : AbstractSynchronizeGameStatePromise {

		public NoBlockingSynchronizeGameStatePromise(ICarServices services) : base(services) {
		}

		/// <summary>
		/// Resolves as soon as the sync is started; the merge still runs later, but Finish ignores
		/// its result.
		/// </summary>
		protected override void Init() {
			base.Init();
			CallResolve();
		}

		protected override void Finish(bool result) {
		}
	}
}
