/*
 * Loads the player's Facebook friends at most once per 300 seconds and hands each successful
 * result to the shared VerifyFriendsPromise. Within that window it reports done without loading.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Welnevan.Controller.Utils.Executor;
namespace Welnevan.Controller.Services.FacebookService.Updater.Promises
{
    public class LoadFriendsPromise : Promise
    {
        public override event Action OnDone;

        public override event Action OnBroke;

        private readonly VerifyFriendsPromise VerifyFriendsPromise;

        public LoadFriendsPromise(ICarServices services, VerifyFriendsPromise verifyFriendsPromise) : base(services)
        {
            VerifyFriendsPromise = verifyFriendsPromise;
        }

        public override void Execute()
        {
            // ClientTime is in milliseconds. A last load at 1,000,000 and a current time of
            // 1,200,000 give 200 seconds, so loading is skipped; at 1,400,000 it is 400 seconds
            // and the friends load again. lastExecutionTime starts at zero.
            if (TimeSpan.FromMilliseconds(Services.TimeService.ClientTime - lastExecutionTime).TotalSeconds > 300)
            {
                Services.FacebookService.LoadFriends(OnLoadFriendsSuccessCallback, Fail);
            }
            else
            {
                OnDone();
            }
        }

        private long lastExecutionTime;
        private void OnLoadFriendsSuccessCallback(List<CarFbFriend> response)
        {
            VerifyFriendsPromise.Add(response);
            // Set only on success, so a failed load is retried on the next Execute.
            lastExecutionTime = Services.TimeService.ClientTime;
            Finish();
        }

        private void Finish()
        {
            OnDone();
        }

        private void Fail()
        {
            OnBroke();
        }
    }
}
