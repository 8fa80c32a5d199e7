/// <summary>The shop's tabs.</summary>
public enum Tabs
{
    Gold = 0,
    Crystal = 3
}
