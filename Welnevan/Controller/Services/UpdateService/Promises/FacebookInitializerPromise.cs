/*
 * Completes only once Execute has been called and the Facebook service has finished initializing,
 * in whichever order these happen. The constructor starts initialization if needed. When it
 * finishes, the logged-in player's id is copied to the player model. No code here raises OnBroke.
 */
using System;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService.Promises {
	[LogAttributes("FacebookInitializer")]
	public class FacebookInitializerPromise : Promise {

		public override event Action OnDone;
		public override event Action OnBroke;
		/// <summary>
		/// Set by Execute; together with initialized, it lets Check raise OnDone from whichever of
		/// the two events comes last.
		/// </summary>
		private bool executed;
		private bool initialized;

		public FacebookInitializerPromise(ICarServices services) : base(services) {
			if (!Services.FacebookService.IsInitialized) {
				Services.FacebookService.Init(OnFbInitCompleted);
			} else {
				initialized = true;
			}
		}

		public override void Execute() {
			executed = true;
			Check();
		}

		private void Check() {
			if (initialized && executed) {
				OnDone();
			}
		}

		private void OnFbInitCompleted() {
			if (Services.FacebookService.IsLoggedIn) {
				Services.PlayerService.Player.PlayerId = Services.FacebookService.PlayerId;
			}
			initialized = true;
			Check();
		}
	}
}
