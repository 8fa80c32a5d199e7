/// <summary>Why gold is collected.</summary>
public enum CollectGold
{
    Event,
    RefundJoinClan,
    GilfCode,
    ClanReward,
    WatchVideoBonus,
    WatchVideoX2,
    BossReward
}
