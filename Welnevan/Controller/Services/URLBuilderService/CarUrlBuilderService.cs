/*
 * Builds the URL for an HTTP request in the game client. Requests that create their own path are
 * asked for it, and all others get a path from UrlBuilderUtils built with the configured cluster.
 */
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Services.URLBuilderService;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.URLBuilderService
{
    public class CarUrlBuilderService : URLBuilderService, IURLBuilderService
    {
        private readonly ICarServices Services;

        public CarUrlBuilderService(ICarServices services) : base(services.Parameters, services.TimeService)
        {
            Services = services;
        }

        public string CreateURL(IHttpRequest request)
        {
            // Checked before the extended case, so in a release build a dev request uses its own
            // path even if it is also extended; outside release a dev request falls through to the
            // checks below.
            if (request is IDevRequest && Services.Parameters.release)
            {
                return ((IDevRequest) request).CreatePath(Services.Parameters);
            }
            if (request is IExtendedRequest)
            {
                return ((IExtendedRequest)request).CreatePath(Services.Parameters);
            }
            return UrlBuilderUtils.ToDevString(request, Services.Parameters.cluster);
        }
    }
}
