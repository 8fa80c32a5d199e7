/// <summary>
/// The running event's state as the event server last told it: 2 while the event runs, 3 once it has
/// ended and its gifts are given.
/// </summary>
public class TimeEvent
{
    public static int status;
}
