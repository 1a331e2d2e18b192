/*
 * Unlocks boosts by player level and owns the Spin and Garage unlockers. It loads a stored legacy
 * UnlockModel if one exists and subscribes to game-state events. When the game state is set, both
 * unlockers are evaluated and the legacy data is migrated once. Boosts up to the current level are
 * then unlocked; each later level change unlocks any boosts reached.
 */
using Welnevan.Controller.Services.LocalStorage.Factory;
using Welnevan.Model;
using Welnevan.Model.Unlock;

namespace Welnevan.Controller.Services.UnlockService {
    public class UnlockService : IUnlockService {
        private readonly ICarServices Services;

        private UnlockModel UnlockModel;
        public IUnlocker Spin { get; set; }
        public IUnlocker Garage { get; set; }

        public UnlockService(ICarServices services) {
            Services = services;

            if (Services.LocalStorageService.DoesExist<UnlockModel>()) {
                UnlockModel = Services.LocalStorageService.Load<UnlockModel>();
            }

            Services.GameStateService.OnGameStateSet += OnGameStateSet;
            Services.GameStateService.OnLevelChanged += OnLevelChanged;
            Spin = new SpinUnlocker(Services);
            Garage = new GarageUnlocker(Services);
        }

        #region IUnlockService Implementation

        public BoostType GetBoostToUnlock(int boardIndex) {
            foreach (var boost in Services.SettingsService.GetBoosts()) {
                // boardIndex is zero-based while unlockLevel is one-based: a boost with
                // unlockLevel 5 matches boardIndex 4. The first match wins, and NONE is returned
                // if there is no match.
                if (boardIndex == boost.unlockLevel - 1) {
                    return boost.type.ToEnum(BoostType.NONE);
                }
            }

            return BoostType.NONE;
        }

        #endregion

        private void OnGameStateSet() {
            Spin.OnGameStateSet();
            Garage.OnGameStateSet();

            if (UnlockModel != null) {
                UpdateForMigration();
            }

            // Replays the current level so that boosts already earned are unlocked after loading.
            OnLevelChanged(Services.GameStateService.GameState.playerProgress.Level, GameStateChangeSource.Default);
        }

        private void OnLevelChanged(int level, GameStateChangeSource source) {
            foreach (var boost in Services.SettingsService.GetBoosts()) {
                // Already reached boosts are unlocked again on each change; this method only
                // unlocks and never relocks.
                if (level >= boost.unlockLevel) {
                    Services.GameStateService.GameState.boosts.Unlock(boost.type.ToEnum(BoostType.NONE));
                }
            }
        }

        private void UpdateForMigration() {
            UnlockModel.Unlocked.ForEach(boostType => {
                Services.GameStateService.GameState.boosts.Unlock(boostType);
            });

            // The model is dropped and its binary file deleted, so the migration does not repeat
            // on later loads.
            UnlockModel = null;

            Services.LocalStorageService.Provider.Delete<UnlockModel>(FileFormat.bin);

            // Old quantities move through SetBoostCount, and the old map ends up cleared and null.
            foreach (var keyValuePair in Services.GameStateService.GameState.boosts.boostTypeToQuantity) {
                Services.GameStateService.GameState.boosts.SetBoostCount(keyValuePair.Key, keyValuePair.Value);
            }

            Services.GameStateService.GameState.boosts.boostTypeToQuantity.Clear();
            Services.GameStateService.GameState.boosts.boostTypeToQuantity = null;
        }
    }
}
