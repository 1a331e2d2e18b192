/*
 * Declares an HTTP request that also exposes Discounts as a string.
 */
namespace Welnevan.Controller.Services.HttpService.Requests
{
    public interface IDiscountsRequest : IHttpRequest
    {
        string Discounts { get; }
    }
}
