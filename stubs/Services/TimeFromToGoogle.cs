// Stand-in for the game's time server client (it asked a Google server for the time; no network here): the
// time is this machine's clock, in UTC.
using System;

public class TimeFromToGoogle : Singleton<TimeFromToGoogle>
{
    public DateTime Now()
    {
        return DateTime.UtcNow;
    }
}
