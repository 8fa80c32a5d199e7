/// <summary>The PvP match or room the player asks for: its room filters, players, stake and room password.</summary>
public class PvPGameConfig
{
    public int[] roomFilters;
    public int maxPlayer;
    public int bet;
    public BetType betType;
    public string password;
}
