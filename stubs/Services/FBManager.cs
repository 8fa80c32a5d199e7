// Stand-in for the game's Facebook app events client (the Facebook SDK is not to be had here): an event is
// printed instead of sent.
using System;
using System.Collections.Generic;

public class FBManager : Singleton<FBManager>
{
    public void PutEventFB(string eventName, int value, Dictionary<string, object> parameters)
    {
        Console.WriteLine("[fb event] " + eventName + " " + value);
    }
}
