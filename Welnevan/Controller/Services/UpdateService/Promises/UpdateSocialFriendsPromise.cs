/*
 * Two promises that run Facebook updaters: one for the main Updater and one for the
 * RequestUpdater. Each attaches handlers to its updater's success and failure events in the
 * constructor, so they react whenever those events are raised, not only after Execute. Execute
 * starts the update only for a logged-in player with synchronized versions, and completes at once
 * otherwise. The request promise also needs Updater.IsCompleted, so it does its work only after
 * the main updater has completed.
 */
using System;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService.Promises {

	public class UpdateSocialPromise : Promise {
		public override event Action OnDone;
		public override event Action OnBroke;

		public UpdateSocialPromise(ICarServices services) : base(services) {
			Services.FacebookService.Updater.OnSuccess += OnSuccess;
			Services.FacebookService.Updater.OnFail += OnFail;
		}

		public override void Execute() {
			if (Services.FacebookService.IsLoggedIn && Services.UpdateService.VersionSynchronized) {
				Services.MeasureService.Start(MeasureService.MeasureType.FacebookUpdater);
				// Completion arrives later through OnSuccess or OnFail, which stop the timer and
				// raise OnDone or OnBroke.
				Services.FacebookService.Updater.Update();
			}else {
				OnDone();
			}
		}

		private void OnSuccess() {
			Services.MeasureService.Finish(MeasureService.MeasureType.FacebookUpdater, true);
			OnDone();
		}

		private void OnFail() {
			Services.MeasureService.Finish(MeasureService.MeasureType.FacebookUpdater, false);
			OnBroke();
		}
	}

	public class UpdateSocialRequestPromise : Promise {
		public override event Action OnDone;
		public override event Action OnBroke;

		public UpdateSocialRequestPromise(ICarServices services) : base(services) {
			Services.FacebookService.RequestUpdater.OnSuccess += OnSuccess;
			Services.FacebookService.RequestUpdater.OnFail += OnFail;
		}

		public override void Execute() {
			// If the main updater has not completed, this promise resolves without requesting
			// anything.
			if (Services.FacebookService.IsLoggedIn && 
			    Services.FacebookService.Updater.IsCompleted && 
			    Services.UpdateService.VersionSynchronized) {
				Services.MeasureService.Start(MeasureService.MeasureType.RequestUpdater);
				Services.FacebookService.RequestUpdater.Update();
			} else {
				OnDone();
			}
		}

		private void OnSuccess() {
			Services.MeasureService.Finish(MeasureService.MeasureType.RequestUpdater, true);
			OnDone();
		}

		private void OnFail() {
			Services.MeasureService.Finish(MeasureService.MeasureType.RequestUpdater, false);
			OnBroke();
		}
	}
}
