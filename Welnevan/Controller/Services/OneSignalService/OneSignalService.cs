/*
 * Mirrors player state into OneSignal tags. The constructor starts the SDK through the wrapper and
 * waits for game state to be set. On that event it unsubscribes and sends a full snapshot: level,
 * coins, lives, unlocked boost counts, next free-spin time and the stored analytics id. Only after
 * that does it subscribe to per-change events, so each later change resends just its own tag.
 */
using Welnevan.Model;

namespace Welnevan.Controller.Services.OneSignalService
{
    public class OneSignalService : IOneSignalService
    {
		/// <summary>
		/// Tag keys sent to OneSignal; every value sent under them is converted to a string.
		/// </summary>
		public static class Tags
		{
			public const string Level = "Level";
			public const string Life = "Life";
			public const string Coin = "Coin";
			public const string Id = "Id";
			public const string FreeSpin = "FreeSpin";
			public const string PoliceBoost = "PoliceBoost";
			public const string CleanBoost = "CleanBoost";
			public const string RewindBoost = "RewindBoost";
		}
		
		private readonly ICarServices Services;
		public IOneSignalWrapper Wrapper;
		
		public OneSignalService(ICarServices services, IOneSignalWrapper wrapper)
		{
			Services = services;
			Wrapper = wrapper;
			
			Wrapper.Init(Services.Parameters.oneSignalId, HandleNotificationReceived, HandleNotificationOpened, OneSignal.OSInFocusDisplayOption.Notification);
			Services.GameStateService.OnGameStateSet += OnGameStateSet;
		}
		
		public void SendTag(string tag, string value)
		{
			Wrapper.SendTag(tag, value);
		}
		
		private void HandleNotificationReceived(OSNotification notification)
		{
			var payload = notification.payload;
		}

		private void HandleNotificationOpened(OSNotificationOpenedResult result)
		{
			var payloadResult = result.notification.payload;
		}

		private void OnGameStateSet()
		{
			// Unsubscribing first makes the snapshot and AddCallbacks run once. A repeat run would
			// register each change handler twice, so every change would be tagged twice.
			Services.GameStateService.OnGameStateSet -= OnGameStateSet;
			var GameState = Services.GameStateService.GameState;
			
			OnLevelChanged(GameState.playerProgress.Level, GameStateChangeSource.Default);
			OnCoinsChanged(GameState.stats.coins);
			OnLifesChanged(GameState.stats.lifes);
			SendBoostTag(GameState, BoostType.CLEAN);
			SendBoostTag(GameState, BoostType.POLICE);
			SendBoostTag(GameState, BoostType.REWIND);
			OnFreeSpin();
			// The Id tag takes the string stored under ga_id in player prefs.
			SendTag(Tags.Id, Services.PlayerPrefsService.GetString("ga_id"));
			
			// Registered after the snapshot so the initial values are not sent twice through the
			// change handlers.
			AddCallbacks();
		}
		
		private void AddCallbacks()
		{
			Services.GameStateService.OnBoostChanged += OnBoostChanged;
			Services.GameStateService.OnCoinsChanged += OnCoinsChanged;
			Services.GameStateService.OnLevelChanged += OnLevelChanged;
			Services.GameStateService.OnLifesChanged += OnLifesChanged;
			Services.SpinService.FreeSpinManager.OnSpin += OnFreeSpin;
		}
		
		private void OnLifesChanged(int quantity)
		{
			SendTag(Tags.Life, quantity.ToString());
		}

		private void OnLevelChanged(int value, GameStateChangeSource source)
		{
			SendTag(Tags.Level, value.ToString());
		}
		
		private void OnCoinsChanged(int quantity)
		{
			SendTag(Tags.Coin, quantity.ToString());
		}

		private void OnBoostChanged(BoostType type, int count)
		{
			// The count argument is not used. The count is re-read from game state through
			// SendBoostTag, which also skips locked boosts.
			SendBoostTag(Services.GameStateService.GameState, type);
		}
		
		private void OnFreeSpin()
		{
			SendTag(Tags.FreeSpin, GetNextSpinTimestamp().ToString());
		}
		
		private void SendBoostTag(Welnevan.Model.Player.GameState GameState, BoostType boostType)
		{
			// A locked boost sends nothing, so its tag keeps whatever was last sent, if anything.
			if (!GameState.boosts.IsUnlocked(boostType)) { return; }
			
			if (boostType == BoostType.CLEAN) {
				SendTag(Tags.CleanBoost, GameState.boosts.GetBoostCount(BoostType.CLEAN).ToString());
			} else if (boostType == BoostType.POLICE) {
				SendTag(Tags.PoliceBoost, GameState.boosts.GetBoostCount(BoostType.POLICE).ToString());
			} else if (boostType == BoostType.REWIND) {
				SendTag(Tags.RewindBoost, GameState.boosts.GetBoostCount(BoostType.REWIND).ToString());
			} 
		}
		
		private long GetNextSpinTimestamp()
		{
			// Integer division truncates: a last spin time of 5,500 plus a duration of 3,000 gives
			// 8,500, which becomes 8.
			return (Services.GameStateService.GameState.stats.lastFreeSpinTime + Services.SettingsService.GetParameters().freeSpinDuration)/1000;
		}
	}
}
