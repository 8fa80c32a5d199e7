/// <summary>Why crystals are collected.</summary>
public enum CollectCrystal
{
    Event,
    GiftCode,
    ClanReward,
    VideoReward,
    BossReward
}
