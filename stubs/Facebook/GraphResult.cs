// Stand-in for the Facebook SDK's Graph API answer (the SDK is not to be had here): what FB.API hands back.
using UnityEngine;

namespace Facebook.Unity
{
    internal class GraphResult : IGraphResult
    {
        public GraphResult(string error, Texture2D texture)
        {
            Error = error;
            Texture = texture;
        }

        public string Error { get; private set; }
        public Texture2D Texture { get; private set; }
    }
}
