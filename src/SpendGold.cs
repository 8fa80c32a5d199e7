/// <summary>What gold is spent on.</summary>
public enum SpendGold
{
    DonateClan,
    JoinClan,
    CreateClan
}
