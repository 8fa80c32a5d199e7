using System;

/// <summary>
/// Tells the event server that the player's end-of-event gift is claimed.
/// </summary>
public class ClamAwardEvent
{
    public void RequestAwardEvent(Action<bool> callback)
    {
        callback(EventServer.Claim(GAMESTATE.user_id));
    }
}
