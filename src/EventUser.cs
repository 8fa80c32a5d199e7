/// <summary>
/// One entry of the event board.
/// </summary>
public class EventUser
{
    public string name;
    public int coin;
    public int level;
}
