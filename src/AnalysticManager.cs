/*
 * Sends the game's clan, end-of-game, video-watching and play-mode events to Firebase Analytics.
 * Each method logs one event: the category is the event name, and a single named parameter carries
 * an integer value. Most methods pass 1 as that value. ExchangeRewardClan passes the milestone,
 * PlayModePVP2 and PlayModePVP4 the CP range, and PlayEvent the level. The methods share no state
 * and can be called in any order.
 */
using Firebase.Analytics;

/// <summary>
/// The game's analytics events, sent to Firebase.
/// </summary>
public class AnalysticManager : Singleton<AnalysticManager>
{
    public void CreateClan()
    {
        // The same "Clan" event name is used for every clan action; the parameter name tells the
        // actions apart.
        FirebaseAnalytics.LogEvent("Clan", "CreateClan", 1);
    }

    public void LeaveClan()
    {
        FirebaseAnalytics.LogEvent("Clan", "LeaveClan", 1);
    }

    public void ExchangeRewardClan(int milestone)
    {
        // The value is the milestone itself, not a count of 1.
        FirebaseAnalytics.LogEvent("Clan", "ExchangeReward", milestone);
    }

    public void KichUserClan()
    {
        FirebaseAnalytics.LogEvent("Clan", "KickUser", 1);
    }

    public void TranferLeaderClan()
    {
        FirebaseAnalytics.LogEvent("Clan", "TransferLeader", 1);
    }

    public void HanddlerRequestJoinClan(bool accept)
    {
        // A single method covers both answers: the parameter name is AcceptRequest or
        // RejectRequest, chosen by the flag.
        FirebaseAnalytics.LogEvent("Clan", accept ? "AcceptRequest" : "RejectRequest", 1);
    }

    public void ShowBonus()
    {
        FirebaseAnalytics.LogEvent("EndGame", "ShowBonus", 1);
    }

    public void ShowDoubleGold()
    {
        FirebaseAnalytics.LogEvent("EndGame", "ShowDoubleGold", 1);
    }

    public void ClickDoubleGold()
    {
        FirebaseAnalytics.LogEvent("EndGame", "ClickDoubleGold", 1);
    }

    public void ClickBonus()
    {
        FirebaseAnalytics.LogEvent("EndGame", "ClickBonus", 1);
    }

    public void VideoWatching(string where)
    {
        // The caller's string becomes the parameter name, so each place a video is watched is
        // counted under its own name.
        FirebaseAnalytics.LogEvent("VideoWatching", where, 1);
    }

    public void PlayModePVP2(int cpRange)
    {
        FirebaseAnalytics.LogEvent("PlayModePVP2", "CPRange", cpRange);
    }

    public void PlayModePVP4(int cpRange)
    {
        FirebaseAnalytics.LogEvent("PlayModePVP4", "CPRange", cpRange);
    }

    public void PlayMode(ModePlay mode)
    {
        // The enum member's name is the parameter name, so renaming a ModePlay member changes what
        // is logged.
        FirebaseAnalytics.LogEvent("PlayMode", mode.ToString(), 1);
    }

    public void PlayEvent(int level)
    {
        FirebaseAnalytics.LogEvent("PlayEvent", "Level", level);
    }
}
