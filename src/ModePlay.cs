/// <summary>The PvP modes: 2 or 4 players.</summary>
public enum ModePlay
{
    PvP2,
    PvP4
}
