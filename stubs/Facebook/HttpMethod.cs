// Stand-in for the Facebook SDK's Graph API request methods (the SDK is not to be had here).
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
