// Stand-in for the Facebook SDK's callback type (the SDK is not to be had here).
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);
}
