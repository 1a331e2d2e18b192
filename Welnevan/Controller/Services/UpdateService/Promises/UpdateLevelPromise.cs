/*
 * Sends the player's level to the server when it has changed since the last successful send.
 * HasLevelChanged starts true, is set again by the game state's level-change event and is cleared
 * only on a successful response. Execute raises OnDone at once, without waiting for the request.
 * Errors are ignored, so the flag stays set and the next Execute retries.
 */
using System;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Model;

namespace Welnevan.Controller.Services.UpdateService.Promises {

	public class UpdateLevelPromise : Promise {
		public override event Action OnDone;
		public override event Action OnBroke;
		public bool HasLevelChanged { get; private set;}

		public UpdateLevelPromise(ICarServices services) : base(services) {
			HasLevelChanged = true;
			Services.GameStateService.OnLevelChanged += OnLevelChanged;
		}

		public override void Execute() {
			if(ShouldUpdateLevel()) {
				Services.HttpService.Send(
					new UpdateLevelRequest(Services.FacebookService.PlayerId, Services.GameStateService.GameState.playerProgress.Level),
					OnSendSucces, 
					error => {}
				);
			}
			OnDone();
		}

		private void OnSendSucces(UpdateLevelRequest response) {
			HasLevelChanged = false;
		}

		/// <summary>
		/// All five conditions must hold; without version synchronization or a logged-in,
		/// untampered player nothing is sent.
		/// </summary>
		private bool ShouldUpdateLevel() {
			return HasLevelChanged &&
				   Services.GameStateService.GameState != null &&
				   Services.FacebookService.IsLoggedIn && 
				   !Services.Parameters.isTampered &&
				   Services.UpdateService.VersionSynchronized;
		}

		private void OnLevelChanged(int value, GameStateChangeSource source) {
			HasLevelChanged = true;
		}
	}
}
