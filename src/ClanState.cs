/// <summary>
/// The clan screen's tabs, in the order of its tab lists.
/// </summary>
public enum ClanState
{
    MyClan = 1,
    Search = 2,
    Clans = 3
}
