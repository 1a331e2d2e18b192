/*
 * Deletes one request through the Facebook Graph API and reports the outcome back to the request
 * service. Delete stores the model so that the asynchronous callback can pass it to
 * IRequestService.OnRequestDeleted, together with a RequestResult mapped from the Graph response.
 */
using Facebook.Unity;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Model;
using Welnevan.Model.Social;

namespace Welnevan.Controller.Services.RequestService
{
    internal class RequestEraser
    {
        private readonly ICarFacebookService FacebookService;
        private readonly IRequestService Service;
        private readonly IAnalyticsService AnalyticsService;
        /// <summary>
        /// Holds only the most recent model. RequestService creates a new eraser for each request,
        /// so callbacks are not mixed up.
        /// </summary>
        private IRequestModel requestModel;

        public RequestEraser(ICarFacebookService facebookService, IAnalyticsService analyticsService, IRequestService requestService)
        {
            FacebookService = facebookService;
            AnalyticsService = analyticsService;
            Service = requestService;
        }

        public void Delete(IRequestModel model)
        {
            requestModel = model;
            FacebookService.ApiDelete(model.id, OnRequestDeleted);
        }

        private void OnRequestDeleted(IGraphResult result)
        {
            Service.OnRequestDeleted(requestModel, GetRequestResult(result));
        }

        private RequestResult GetRequestResult(IGraphResult result)
        {
            // The checks run in order: an error outranks a cancel, and a response with no result
            // dictionary counts as Empty rather than Success.
            if (!string.IsNullOrEmpty(result.Error)) return RequestResult.Error;
            if (result.Cancelled) return RequestResult.Cancel;

            if (result.ResultDictionary == null)
            {
                return RequestResult.Empty;
            }

            return RequestResult.Success;
        }
    }
}
