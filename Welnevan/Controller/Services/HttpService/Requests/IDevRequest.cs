/*
 * An HTTP request that builds its path from a Parameters value.
 */
namespace Welnevan.Controller.Services.HttpService.Requests
{
    public interface IDevRequest : IHttpRequest
    {
        string CreatePath(Parameters parameters);
    }
}
