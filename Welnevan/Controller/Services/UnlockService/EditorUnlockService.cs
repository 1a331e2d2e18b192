/*
 * Stands in for the unlock service in the editor. No boost is locked, and Garage is an unlocker
 * that always reports Full. Spin, boost lookup and every unlock call throw NotSupportedException.
 */
using System;
using Welnevan.Model;

namespace Welnevan.Controller.Services.UnlockService {
    public class EditorUnlockService : IUnlockService {
        public IUnlocker Spin {
            get { throw new NotSupportedException(); }
        }

        public IUnlocker Garage { get; private set; }

        public EditorUnlockService() {
            Garage = new EditorUnlocker();
        }

        public BoostType GetBoostToUnlock(int boardIndex) {
            throw new NotSupportedException();
        }

        public bool IsLocked(BoostType type) {
            // Every boost counts as available in the editor.
            return false;
        }

        public void Unlock(BoostType type) {
            throw new NotSupportedException();
        }
    }

    public class EditorUnlocker : IUnlocker {
        /// <summary>
        /// Never raised, since Unlock throws.
        /// </summary>
        public event Action<UnlockState> OnUnlock;

        public UnlockState State
        {
            get { return UnlockState.Full; }
        }

        public void OnGameStateSet() {
            throw new NotSupportedException();
        }

        public void Unlock(UnlockState state) {
            throw new NotSupportedException();
        }
    }
}
