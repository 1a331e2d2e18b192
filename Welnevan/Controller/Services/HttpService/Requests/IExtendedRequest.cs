/*
 * An HTTP request that also derives its path from a Parameters value.
 */
namespace Welnevan.Controller.Services.HttpService.Requests
{
    public interface IExtendedRequest : IHttpRequest
    {
        string CreatePath(Parameters parameters);
    }
}
