/// <summary>
/// A join request's states; New, the first member, is the enum's default value.
/// </summary>
public enum ClanJoinReqStatus
{
    New,
    Accepted,
    Rejected
}
