/// <summary>Where a chest comes from.</summary>
public enum CollectChest
{
    ClanReward,
    Boss
}
