// Stand-in for the Facebook SDK (sign-in and Graph API), which cannot be had here (no app id or network). The
// player is not logged in unless a test or the start logs in; a profile picture query is answered at once with a
// blank texture of the size asked for.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn { get; set; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Match width = Regex.Match(query, "[?&]width=(\\d+)");
            Match height = Regex.Match(query, "[?&]height=(\\d+)");
            var texture = new Texture2D(int.Parse(width.Groups[1].Value), int.Parse(height.Groups[1].Value));
            callback(new GraphResult(null, texture));
        }
    }
}
