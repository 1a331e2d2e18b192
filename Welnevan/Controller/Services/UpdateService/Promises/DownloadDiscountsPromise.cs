/*
 * Makes sure discounts are available before the update chain goes on. Discounts that are already
 * loaded finish at once. Otherwise they are requested over HTTP and replace the local ones. If the
 * request fails, a stored copy is loaded instead, and the chain breaks only when no stored copy
 * exists.
 */
using Welnevan.Controller.Utils.Executor;
using Welnevan.Controller.Services.MeasureService;
using Welnevan.Model.Game;
using Welnevan.Controller.Services.HttpService.Requests;

namespace Welnevan.Controller.Services.UpdateService.Promises
{
    public class DownloadDiscountsPromise : Promise
    {
        public override event System.Action OnDone;
        public override event System.Action OnBroke;

        public DownloadDiscountsPromise(ICarServices services) : base(services)
        {
        }

        public override void Execute()
        {
            // A non-null value means discounts are already loaded, so no request is sent and no
            // timing is started.
            if (Services.DiscountsService.Discounts != null)
            {
                OnDone();
                return;
            }
            Services.MeasureService.Start(MeasureType.DownloadDiscounts);
            GetDiscountsRequest req = new GetDiscountsRequest();
            Services.HttpService.Send<GetDiscountsRequest>(req, OnSuccess, OnFail);
        }

        void OnSuccess(GetDiscountsRequest req)
        {
            Services.MeasureService.Finish(MeasureType.DownloadDiscounts, true);
            ReplaceDiscounts(req.Discounts);
            OnDone();
        }

        void ReplaceDiscounts(string discounts)
        {
            Services.DiscountsService.Replace(discounts);
        }

        /// <summary>
        /// Every error code is handled the same way: the timing is closed as failed and stored
        /// discounts are tried.
        /// </summary>
        void OnFail(int errorCode)
        {
            Services.MeasureService.Finish(MeasureType.DownloadDiscounts, false);
            LoadFromLocalStorage();
        }

        void LoadFromLocalStorage()
        {
            if (Services.LocalStorageService.DoesExist<Discounts>()){
                Services.DiscountsService.Load();
                OnDone();
                return;
            }
            OnBroke();
        }


    }
}
