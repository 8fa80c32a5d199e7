// Stand-in for the Firebase Analytics SDK, which cannot be had here (no Firebase project or network): an event
// is printed instead of sent.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("[analytics] " + name);
        }

        public static void LogEvent(string name, string parameterName, int value)
        {
            Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + value);
        }
    }
}
