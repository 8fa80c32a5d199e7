// Stand-in for the game's event server (not to be had here), in memory for the run: one event from start to end
// (by default it runs now; `set EventServer.end 2020-01-01` ends it), a board of a few seeded players plus the
// scores sent to it while it runs (one entry per player, highest coins first), and the gifts: a prize for ranks
// 1 to 20 once the event has ended, claimed once. Its clock is the time server's.
using System;
using System.Collections.Generic;
using System.Linq;

public static class EventServer
{
    public static DateTime start;
    public static DateTime end;

    private static readonly Dictionary<string, EventUser> board = new Dictionary<string, EventUser>();
    private static readonly HashSet<string> claimed = new HashSet<string>();

    static EventServer()
    {
        Reset();
    }

    /// <summary>The event as it is at the start of the run: running for a week from today, the seeded board.</summary>
    public static void Reset()
    {
        start = DateTime.UtcNow.Date;
        end = start.AddDays(7);
        board.Clear();
        claimed.Clear();
        board["e1"] = new EventUser { name = "Nova", coin = 5200, level = 18 };
        board["e2"] = new EventUser { name = "Orion", coin = 3400, level = 14 };
        board["e3"] = new EventUser { name = "Vega", coin = 2100, level = 11 };
        board["e4"] = new EventUser { name = "Lyra", coin = 1200, level = 8 };
        board["e5"] = new EventUser { name = "Rigel", coin = 600, level = 5 };
    }

    /// <summary>Keeps the player's score while the event runs; answers the state: 1 not begun, 2 running, 3 ended.</summary>
    public static int Push(string userId, string name, int score, int level)
    {
        DateTime now = Singleton<TimeFromToGoogle>.Instance.Now();
        if (now < start) return 1;
        if (now >= end) return 3;
        board[userId] = new EventUser { name = name, coin = score, level = level };
        return 2;
    }

    public static List<EventUser> Board()
    {
        return board.Values.OrderByDescending(e => e.coin).ToList();
    }

    /// <summary>The player's place on the board from 1, 0 when not on it.</summary>
    public static int Rank(string userId)
    {
        EventUser entry;
        return board.TryGetValue(userId, out entry) ? Board().IndexOf(entry) + 1 : 0;
    }

    /// <summary>0 no prize, 1 prize not claimed, 2 claimed.</summary>
    public static int GiftState(string userId)
    {
        int rank = Rank(userId);
        if (Singleton<TimeFromToGoogle>.Instance.Now() < end || rank < 1 || rank > 20) return 0;
        return claimed.Contains(userId) ? 2 : 1;
    }

    /// <summary>Marks the player's prize claimed; false when there is none to claim.</summary>
    public static bool Claim(string userId)
    {
        if (GiftState(userId) != 1) return false;
        claimed.Add(userId);
        return true;
    }
}
