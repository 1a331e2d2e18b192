/*
 * Builds request URLs for the editor, where every request gets the UrlBuilderUtils path for the
 * cluster in the controller's parameters, with no per-request path overrides.
 */
using Welnevan.CarEditor.Services;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.URLBuilderService;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.URLBuilderService
{
    public class EditorUrlBuilderService : URLBuilderService, IURLBuilderService
    {
        private readonly IEditorServices Services;

        /// <summary>
        /// The base class receives the parameters through the editor controller rather than
        /// directly.
        /// </summary>
        public EditorUrlBuilderService(IEditorServices services) : base(services.Controller.Parameters, services.TimeService)
        {
            Services = services;
        }

        public string CreateURL(IHttpRequest request)
        {
            return UrlBuilderUtils.ToDevString(request, Services.Controller.Parameters.cluster);
        }
    }
}
