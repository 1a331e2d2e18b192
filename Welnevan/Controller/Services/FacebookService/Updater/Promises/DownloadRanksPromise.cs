/*
 * Promise step that asks the rank service to refresh and reports done right after the Refresh call
 * returns; it never raises OnBroke.
 */
using Welnevan.Controller.Utils.Executor;
using System;
namespace Welnevan.Controller.Services.FacebookService.Updater.Promises
{
    public class DownloadRanksPromise : Promise
    {
        public override event Action OnDone;

        public override event Action OnBroke;

        public DownloadRanksPromise(ICarServices services) : base(services)
        {
        }

        public override void Execute()
        {
            Services.RankService.Refresh();
            OnDone();
        }
    }
}
