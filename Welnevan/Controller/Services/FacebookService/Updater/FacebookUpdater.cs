/*
 * Runs the Facebook refresh sequence on an executor: token refresh, player profile load, friend
 * list load, friend verification and rank download, ending in OnSuccess or OnFail. The promise
 * objects are built on the first Update and reused after that, so their internal state lasts
 * across updates. The friend loading and verifying steps share one VerifyFriendsPromise, which
 * carries loaded friends into verification.
 */
using Welnevan.Controller.Services.FacebookService.Updater.Promises;
using Welnevan.Controller.Utils.Executor;
using System;

namespace Welnevan.Controller.Services.FacebookService.Updater
{
    public class FacebookUpdater : IFacebookUpdater
    {
        public event Action OnSuccess;

        public event Action OnFail;

        public IExecutor Executor { get; set; }

        public bool IsCompleted { get; private set; }

        private readonly ICarServices Services;

        private IPromise refreshTokenPromise;

        private IPromise loadFriendsPromise;

        private IPromise downloadFriendsPromise;

        private IPromise loadPlayerPromise;

        private IPromise downloadScoresPromise;

        public FacebookUpdater(ICarServices services)
        {
            Services = services;
            // The public setter allows this default executor to be replaced.
            Executor = new Executor();
        }

        public void Update()
        {
            // Promises must exist before chaining, since the chain takes their references.
            CreatePromisesIfNotExists();

            Executor
                .Always(refreshTokenPromise)
                .Than(loadPlayerPromise)
                .Than(loadFriendsPromise)
                .Than(downloadFriendsPromise)
                .Than(downloadScoresPromise)
                .OnCorupted(OnReject)
                .OnFinished(OnResolve)
                .Execute();
        }

        private void OnResolve()
        {
            // The connect date is written only before the first successful run, and only when none
            // is stored yet, so it keeps the earliest success time.
            if (!IsCompleted &&
                string.IsNullOrEmpty(Services.PlayerPrefsService.GetString("fb_connect_date")))
            {
                Services.PlayerPrefsService.SaveString("fb_connect_date", Services.TimeService.Time.ToString());
            }

            IsCompleted = true;
            // An event is null when nobody has subscribed, hence the checks.
            if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        private void OnReject()
        {
            if (OnFail != null)
            {
                OnFail();
            }
        }

        private void CreatePromisesIfNotExists()
        {
            // refreshTokenPromise serves as the marker for all five promises, since they are
            // created together.
            if (refreshTokenPromise == null)
            {
                CreatePromises();
            }
        }

        private void CreatePromises()
        {
            refreshTokenPromise = new RefreshAccessTokenPromise(Services);
            // The same verify instance is both the loader's target and the download step, which is
            // how loaded friends reach verification.
            var verify = new VerifyFriendsPromise(Services);
            loadFriendsPromise = new LoadFriendsPromise(Services, verify);
            downloadFriendsPromise = verify;
            loadPlayerPromise = new LoadPlayerPromise(Services);
            downloadScoresPromise = new DownloadRanksPromise(Services);
        }
    }
}
