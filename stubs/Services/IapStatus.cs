// Stand-in for the store plugin's purchase kinds (the store cannot be reached here): the kind that the event
// shop buys.
public enum IapStatus
{
    Event
}
