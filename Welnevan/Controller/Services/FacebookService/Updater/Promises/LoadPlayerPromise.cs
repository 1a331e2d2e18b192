/*
 * Fetches the Facebook profile, copies name, email, gender and locale into the player and replaces
 * the avatar. After the first success, later runs report done at once.
 */
using Welnevan.Controller.Utils.Executor;
using System;
using Facebook.Unity;
namespace Welnevan.Controller.Services.FacebookService.Updater.Promises
{
    public class LoadPlayerPromise : Promise
    {
        public override event Action OnDone;

        public override event Action OnBroke;

        public LoadPlayerPromise(ICarServices services) : base(services)
        {
        }

        public override void Execute()
        {
            if (completed)
            {
                Finish();
                return;
            }

            Services.FacebookService.LoadPlayer(OnLoadPlayerSuccess, Fail);
        }

        /// <summary>
        /// Set only in Finish, so a failure leaves it false and the next Execute tries the load
        /// again.
        /// </summary>
        bool completed = false;
        private void OnLoadPlayerSuccess(CarFbMe user)
        {
            Services.PlayerService.Player.name = user.name;
            Services.PlayerService.Player.email = user.email;
            Services.PlayerService.Player.gender= user.gender;
            Services.PlayerService.Player.locale = user.locale;

            Services.PlayerService.ReplaceAvatar(user.picture.data.url);
            Finish();
        }

        private void Finish()
        {
            completed = true;
            OnDone();
        }

        private void Fail()
        {
            OnBroke();
        }
    }
}
