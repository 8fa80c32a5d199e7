// Stand-in for the PvP match server (not to be had here): it prints the match or room asked for, keeps it for
// the run, and loads the PvP scene as the game does when a match is found.
using System;
using UnityEngine.SceneManagement;

public class PvPGameFlowHandler : TSingleton<PvPGameFlowHandler>
{
    /// <summary>The last quick-play match and the last created room asked for.</summary>
    public PvPGameConfig lastMatch;
    public PvPGameConfig lastRoom;

    public void QuickPlay(PvPGameConfig config)
    {
        lastMatch = config;
        Print("quick play", config);
        SceneManager.LoadScene("PvP");
    }

    public void CreateRoomWithCode(PvPGameConfig config)
    {
        lastRoom = config;
        Print("create room", config);
        SceneManager.LoadScene("PvP");
    }

    private static void Print(string what, PvPGameConfig config)
    {
        Console.WriteLine("[pvp] " + what + ": " + config.maxPlayer + " players, stake " + config.bet + " " + config.betType
            + ", filters [" + string.Join(", ", config.roomFilters) + "], password \"" + config.password + "\"");
    }
}
