// Stand-in for the Facebook SDK's Graph API answer (the SDK is not to be had here).
using UnityEngine;

namespace Facebook.Unity
{
    public interface IGraphResult
    {
        string Error { get; }
        Texture2D Texture { get; }
    }
}
