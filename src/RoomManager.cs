using UnityEngine;
using ABIPlugins;
using Localization;

/// <summary>PvP matchmaking helpers: the connection check, the player's combat power range and its room filters.</summary>
public static class RoomManager
{
    public static bool CheckConnection()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_no_connection"));
            return false;
        }
        return true;
    }

    /// <summary>
    /// How many combatPowerPvPRanges thresholds the player's combat power reaches: range r needs threshold r-1.
    /// </summary>
    public static int CalcCPRange()
    {
        int[] ranges = CrossAdsManager.Instance.Config.combatPowerPvPRanges;
        int cpRange = 0;
        while (cpRange < ranges.Length && ItemManager.combatPower >= ranges[cpRange])
        {
            cpRange++;
        }
        return cpRange;
    }

    /// <summary>
    /// The room filters of a range: the players of the mode (2 or 4) in the hundreds, the range below them, so
    /// 1vs1 and 1vs3 rooms and different ranges never share a filter (nor the crazy mode's 10000).
    /// </summary>
    public static int[] CalcDevideCPRange(bool isPvP2, int cpRange)
    {
        int players = isPvP2 ? 2 : 4;
        return new int[] { players * 100 + cpRange };
    }
}
