// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the Graph API request methods.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
