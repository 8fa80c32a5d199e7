/// <summary>Room codes for created PvP rooms.</summary>
public static class RoomCodeFactory
{
    // The code is the stake itself: rooms with equal stakes share a code.
    public static int CoinToRoomCode(int coin)
    {
        return coin;
    }
}
