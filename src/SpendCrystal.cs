/// <summary>What crystals are spent on.</summary>
public enum SpendCrystal
{
    DonateClan,
    CreateClan
}
