/*
 * Brings the in-memory game state and the cloud dataset of a logged-in player into agreement as
 * one step of an update chain. Execute first loads a saved state from local storage when none is
 * in memory. It then either resolves at once, or waits for the cloud service's game state handler,
 * copies the local values into the handler's dataset and asks the handler to synchronize. The
 * handler answers through one of two events: success copies the dataset back into the game state,
 * and failure records a reason. Both unsubscribe and resolve, so the chain continues even after a
 * failed sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller.Services.AwsService.Wrapper;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Model;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.UpdateService.Promises
{
    [LogAttributes("SynchronizeGameStatePromise")]
    public class SynchronizeGameStatePromise : IPromise
    {
        /// <summary>
        /// Substring looked for in a sync failure message to tell an expired token from other
        /// failures; string.Contains compares ordinally, so the match is case-sensitive.
        /// </summary>
        public const string expiredStringMatch = "expired";

        private readonly ICarServices Services;
        public event Action OnResolve;
        public event Action OnReject;

        public SynchronizeGameStatePromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            // A stored state is loaded only when none is in memory, so an existing in-memory state
            // is never replaced here; if both are missing, the next check resolves without
            // syncing.
            if (!GameStateExists() && Services.LocalStorageService.DoesExist<GameState>())
            {
                Logger.Log(this, "Laduje GameState z LocalStorage");
                Services.GameStateService.Load();
            }

            // Without a login or a game state there is nothing to synchronize, so the step
            // resolves immediately.
            if (Services.FacebookService.IsLoggedIn && GameStateExists())
            {
                Synchronize();
            }
            else
            {
                OnResolve();
            }
        }

        private void Synchronize()
        {
            // The token call comes before Init on both paths. A null GameStateHandler is taken to
            // mean the service is not ready, so Init waits for OnInitialized.
            Services.AwsService.AddFacebookToken();
            if (Services.AwsService.GameStateHandler == null)
            {
                Services.AwsService.OnInitialized += Init;
            } else {
                Init();
            }
        }

        private void Init() {
            // Unsubscribing first keeps a later OnInitialized from starting a second sync; on the
            // direct path nothing was subscribed, and removing an absent handler has no effect.
            Services.AwsService.OnInitialized -= Init;
            Services.AwsService.GameStateHandler.OnSyncFail += OnSyncFail;
            Services.AwsService.GameStateHandler.OnSyncSuccess += OnSyncSuccess;

            // The dataset is filled with the current local values before Synchronize is called;
            // after success the dataset is read back by UpdateGameStateFromDataset.
            UpdateDatasetFromGameState();
            Services.AwsService.GameStateHandler.Synchronize();
        }

        private void OnSyncSuccess()
        {
            // Callbacks are removed before the game state is changed, so a further event from the
            // handler cannot run this promise again.
            RemoveCallbacks();
            UpdateGameStateFromDataset();
            OnResolve();
        }

        private void OnSyncFail(string message)
        {
            Logger.Log(this, message);
            RemoveCallbacks();

            // A null or empty message counts as a general failure; only a message containing
            // "expired" gets the token-expired reason. The failure is reported through
            // SynchronizeService, and the promise still resolves.
            if (!string.IsNullOrEmpty(message) && message.Contains(expiredStringMatch))
            {
                Services.SynchronizeService.SetFailReason(SynchronizationFailType.GAMESTATE_SYNCHRO_FAIL_TOKEN_EXPIRED);
            }
            else
            {
                Services.SynchronizeService.SetFailReason(SynchronizationFailType.GAMESTATE_SYNCHRO_FAIL);
            }

            OnResolve();
        }

        private void UpdateDatasetFromGameState()
        {
            GameState gs = Services.GameStateService.GameState;
            IDatasetWrapper dataset = Services.AwsService.GameStateHandler.Dataset;

            // Each boost quantity is stored under its enum name, which is the same key UpdateBoost
            // reads back.
            foreach (KeyValuePair<BoostType, int> p in gs.boosts.boostTypeToQuantity)
            {
                dataset.Put(p.Key.ToString(), p.Value.ToString());
            }
            // Scores are flattened to a comma-separated string, e.g. [3, 0, 2] becomes "3,0,2";
            // UpdateGameStateFromDataset splits it on ',' again.
            dataset.Put(AwsDatasetKeys.scores.ToString(), string.Join(",", gs.playerProgress.scores.Select(i => i.ToString()).ToArray()));
            dataset.Put(AwsDatasetKeys.coins.ToString(), gs.stats.coins.ToString());
            dataset.Put(AwsDatasetKeys.lifes.ToString(), gs.stats.lifes.ToString());
            dataset.Put(AwsDatasetKeys.lastrefilltime.ToString(), gs.stats.lastRefillTime.ToString());
            dataset.Put(AwsDatasetKeys.unlocks.ToString(), string.Join(",", gs.unlocks.unlockedItems.ToArray()));
            dataset.Put(AwsDatasetKeys.id.ToString(), Services.FacebookService.PlayerId);
            dataset.Put(AwsDatasetKeys.ga_guid.ToString(), gs.identityId);
        }

        private void UpdateGameStateFromDataset()
        {
            GameState gs = Services.GameStateService.GameState;
            IDatasetWrapper dataset = Services.AwsService.GameStateHandler.Dataset;

            List<int> scores = new List<int>();
            // Empty entries are dropped, so an empty stored string gives an empty score list; a
            // non-numeric entry makes Convert.ToInt32 throw FormatException.
            List<string> scoresStrings = dataset.Get(AwsDatasetKeys.scores.ToString()).Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var s in scoresStrings)
            {
                scores.Add(Convert.ToInt32(s));
            }
            Services.GameStateService.ReplaceScoresAndDispatchIfLevelChange(scores);
            Services.GameStateService.SetCoinsAndDispatch(Convert.ToInt32(dataset.Get(AwsDatasetKeys.coins.ToString())));
            Services.GameStateService.SetLifesAndDispatch(Convert.ToInt32(dataset.Get(AwsDatasetKeys.lifes.ToString())));
            gs.stats.lastRefillTime = Convert.ToInt64(dataset.Get(AwsDatasetKeys.lastrefilltime.ToString()));
            // This split keeps empty entries, so an empty stored value yields a list holding one
            // empty string.
            gs.unlocks.unlockedItems = dataset.Get(AwsDatasetKeys.unlocks.ToString()).Split(new []{','}).ToList();

            // The identity is read after the numeric fields; the analytics id changes only when
            // the stored identity differs from the local one.
            SetIdentityAndAnalyticsIfChanged(gs, dataset);

            // Only these three boost types are read back from the dataset.
            UpdateBoost(gs, dataset, BoostType.CLEAN);
            UpdateBoost(gs, dataset, BoostType.REWIND);
            UpdateBoost(gs, dataset, BoostType.POLICE);
        }

        private void SetIdentityAndAnalyticsIfChanged(GameState gs, IDatasetWrapper dataset)
        {
            string newIdentityId = dataset.Get(AwsDatasetKeys.ga_guid.ToString());
            // Compared before the assignment below, after which the two values would always match.
            if (newIdentityId != gs.identityId)
            {
                Services.AnalyticsService.SetCustomId(newIdentityId);
            }
            gs.identityId = newIdentityId;
        }

        private void UpdateBoost(GameState gs, IDatasetWrapper dataset, BoostType boostType)
        {
            string quantity = dataset.Get(boostType.ToString());
            // A missing or empty value leaves the local quantity as it was; a present value
            // replaces the entry or adds it.
            if (!string.IsNullOrEmpty(quantity))
            {
                if (gs.boosts.boostTypeToQuantity.ContainsKey(boostType))
                {
                    gs.boosts.boostTypeToQuantity[boostType] = Convert.ToInt32(quantity);
                }
                else
                {
                    gs.boosts.boostTypeToQuantity.Add(boostType, Convert.ToInt32(quantity));
                }
            }
        }

        private bool GameStateExists()
        {
            return Services.GameStateService.GameState != null;
        }

        private void RemoveCallbacks()
        {
            // Called on both success and failure, so a later synchronization by the handler does
            // not call back into this finished promise.
            Services.AwsService.GameStateHandler.OnSyncSuccess -= OnSyncSuccess;
            Services.AwsService.GameStateHandler.OnSyncFail -= OnSyncFail;
        }
    }
}
