/// <summary>
/// The kind of a boss's reward.
/// </summary>
public enum TypeRewardBoss
{
    GOLD,
    NORMAL,
    CRYSTAL,
    EPIC
}
