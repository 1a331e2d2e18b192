/*
 * Fetches the server's version numbers and always raises OnDone, even on failure. Success stores
 * them and marks versions as synchronized. Failure copies the client versions into ServerVersions
 * and clears VersionSynchronized. Version comparisons then see the server equal to the client, and
 * the promises that check VersionSynchronized skip their server work.
 */
using System;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService.Promises {
	public class GetVersionsPromise : Promise {
		public override event Action OnDone;
		public override event Action OnBroke;

		public GetVersionsPromise(ICarServices services) : base(services) {
		}

		public override void Execute() {
			Services.MeasureService.Start(MeasureService.MeasureType.DownloadVersion);
			Services.HttpService.Send(
				new HttpService.Requests.GetVersionsRequest(),
				OnDownloadSucess,
				OnDownloadFail
			);
		}

		private void OnDownloadSucess(HttpService.Requests.GetVersionsRequest req) {
			Services.MeasureService.Finish(MeasureService.MeasureType.DownloadVersion, true);
			Services.UpdateService.ServerVersions = req.Versions;
			Services.UpdateService.VersionSynchronized = true;
			OnDone();
		}

		private void OnDownloadFail(int errorCode) {
			Services.MeasureService.Finish(MeasureService.MeasureType.DownloadVersion, false);
			Services.UpdateService.ServerVersions = Services.UpdateService.ClientVersions;
			Services.UpdateService.VersionSynchronized = false;
			OnDone();
		}
	}
}
