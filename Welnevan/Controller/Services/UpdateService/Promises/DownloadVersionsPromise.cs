/*
 * Fetches the server's version list as a promise. Execute starts a DownloadVersion timing
 * measurement and sends a GetVersionsRequest. The success or failure callback then closes the
 * measurement, records the outcome on the update service and raises OnResolve or OnReject.
 */
using System;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Controller.Services.MeasureService;
using Welnevan.Controller.Services.HttpService.Result;
using Welnevan.Model;

namespace Welnevan.Controller.Services.UpdateService.Promises {
	public class DownloadVersionsPromise : IPromise {

		public event Action OnResolve;
		public event Action OnReject;
		
		private readonly ICarServices Services;

		public DownloadVersionsPromise(ICarServices services) {
			Services = services;
		}

		public void Execute() {
			Services.MeasureService.Start(MeasureType.DownloadVersion);
			Services.HttpService.Send(new GetVersionsRequest(), OnSuccess, OnFail);
		}
		
		private void OnSuccess(GetVersionsRequest req) {
			Services.MeasureService.Finish(MeasureType.DownloadVersion, true);
			Services.UpdateService.ServerVersions = req.Versions;
			// The flag is set on the object just stored, so it marks these downloaded versions as
			// synchronized.
			Services.UpdateService.ServerVersions.synchronized = true;
			OnResolve();
		}
		
		private void OnFail(int errorCode) {
			Services.MeasureService.Finish(MeasureType.DownloadVersion, false);
			// A failure records both a synchronization fail reason and the raw HTTP error code
			// before rejecting.
			Services.SynchronizeService.SetFailReason(SynchronizationFailType.VERSION_DOWNLOAD_FAIL);
			Services.UpdateService.DownloadVersionErrorCode = errorCode;
			OnReject();
		}
	}
}
