using System.Linq;

/// <summary>
/// Sends the player's event score to the event server and keeps its answer: the event state, the board,
/// the player's rank and the gift state.
/// </summary>
public class PushEvent
{
    public void Requestt(int score, int level)
    {
        TimeEvent.status = EventServer.Push(GAMESTATE.user_id, GAMESTATE.name, score, level);
        GAMESTATE.EV = EventServer.Board().Select(e => new EventUser { name = e.name, coin = e.coin, level = e.level }).ToList();
        GAMESTATE.rank = EventServer.Rank(GAMESTATE.user_id);
        GAMESTATE.CheckClamGive = EventServer.GiftState(GAMESTATE.user_id);
    }
}
