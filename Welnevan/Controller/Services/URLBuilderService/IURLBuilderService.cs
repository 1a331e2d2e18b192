/*
 * Turns an IHttpRequest into a URL string and reports whether that request is compressed.
 */
using Welnevan.Controller.Services.HttpService;

namespace Welnevan.Controller.Services.URLBuilderService
{
    public interface IURLBuilderService
    {
        string CreateURL(IHttpRequest request);

        bool IsCompressed(IHttpRequest request);
    }
}
