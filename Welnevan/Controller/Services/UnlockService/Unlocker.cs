/*
 * Base for features unlocked by player level. When the game state is set, a player at or above the
 * level gets Full at once. Otherwise the subclass hook runs and the unlocker listens for level
 * changes until Full is reached. Each unlock raises OnUnlock on a change of state and records the
 * type name in the game state once.
 */
using System;
using Welnevan.Model;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.UnlockService {
    public abstract class Unlocker : IUnlocker {
        public readonly ICarServices Services;
        public GameState GameState;

        public event Action<UnlockState> OnUnlock;
        public UnlockState State { get; set; }

        protected abstract UnlockType UnlockType { get; }
        protected abstract int UnlockLevel { get; }

        protected Unlocker(ICarServices services) {
            Services = services;
        }

        public void OnGameStateSet() {
            GameState = Services.GameStateService.GameState;

            if (GameState.playerProgress.Level >= UnlockLevel) {
                Unlock(UnlockState.Full);
                return;
            }

            OnGameStateSetLocked();
            Services.GameStateService.OnLevelChanged += OnLevelChanged;
        }

        public void Unlock(UnlockState state) {
            // State is still assigned and saving still checked on every call, even when the state
            // is unchanged.
            if (State != state) {
                if (OnUnlock != null) OnUnlock(state);
            }

            State = state;

            if (ShouldSave()) {
                GameState.unlocks.unlockedItems.Add(UnlockType.ToString());
            }

            if (state == UnlockState.Full) {
                // Full is final, so level events stop; View keeps listening, so a later sync can
                // still give Full.
                Services.GameStateService.OnLevelChanged -= OnLevelChanged;
            }
        }

        /// <summary>
        /// With UnlockLevel 13, a Default change to 13 gives View while a change to 14 does
        /// nothing; a Synchronization change to 14 gives Full.
        /// </summary>
        private void OnLevelChanged(int level, GameStateChangeSource source) {
            if (source == GameStateChangeSource.Default) {
                if (level != UnlockLevel) {
                    return;
                }

                Unlock(UnlockState.View);
                return;
            }

            if (source == GameStateChangeSource.Synchronization) {
                if (level < UnlockLevel) {
                    return;
                }

                Unlock(UnlockState.Full);
            }
        }

        protected virtual bool ShouldSave() {
            return !IsSaved();
        }

        protected bool IsSaved() {
            return GameState.unlocks.unlockedItems.Contains(UnlockType.ToString());
        }

        protected abstract void OnGameStateSetLocked();
    }
}
