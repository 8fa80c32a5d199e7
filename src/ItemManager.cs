using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's items: boosters, chests and pieces, saved timestamps and the video-reward counters, all
/// kept in PlayerPrefs; the combat power and the PvP and ads settings.
/// </summary>
public class ItemManager : Singleton<ItemManager>
{
    public enum TypeAds
    {
        IRONSOURCE,
        ADMOB
    }

    public static int numPower = PlayerPrefs.GetInt("NumPower");
    public static int numSuper = PlayerPrefs.GetInt("NumSuper");
    public static int numLife = PlayerPrefs.GetInt("NumLife");
    public static int numBoom = PlayerPrefs.GetInt("NumBoom");
    public static int numShield = PlayerPrefs.GetInt("NumShield");

    public static int combatPower;
    public static bool isPvpFullSkill;
    public static bool isQuestAvaiable;
    public static TypeAds typeAds = TypeAds.IRONSOURCE;

    // The bool says whether a HUD counter should follow; there is no HUD here, the count is saved.
    public void UpdateNumPower(bool updateView)
    {
        PlayerPrefs.SetInt("NumPower", numPower);
    }

    public void UpdateNumSuper(bool updateView)
    {
        PlayerPrefs.SetInt("NumSuper", numSuper);
    }

    public void UpdateNumLife(bool updateView)
    {
        PlayerPrefs.SetInt("NumLife", numLife);
    }

    public void UpdateNumBoom(bool updateView)
    {
        PlayerPrefs.SetInt("NumBoom", numBoom);
    }

    public void UpdateNumShield(bool updateView)
    {
        PlayerPrefs.SetInt("NumShield", numShield);
    }

    public void AddPiece(int amount)
    {
        PlayerPrefs.SetInt("Piece", PlayerPrefs.GetInt("Piece") + amount);
    }

    public void AddNormalChest(int amount)
    {
        PlayerPrefs.SetInt("NormalChest", PlayerPrefs.GetInt("NormalChest") + amount);
    }

    public void AddNormalChest(int amount, CollectChest from)
    {
        AddNormalChest(amount);
    }

    public void AddEpicChest(int amount)
    {
        PlayerPrefs.SetInt("EpicChest", PlayerPrefs.GetInt("EpicChest") + amount);
    }

    public void AddEpicChest(int amount, CollectChest from)
    {
        AddEpicChest(amount);
    }

    /// <summary>The time saved under the key, or defaultTime when none is.</summary>
    public DateTime ReadTimestamp(string key, DateTime defaultTime)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultTime;
        }
        return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture));
    }

    public void WriteTimestamp(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>How many crystals the video rewards have given.</summary>
    public int GetTimeReceiveCrystal()
    {
        return PlayerPrefs.GetInt("TimeReceiveCrystal");
    }

    public void SetTimeReceiveCrystal(int times)
    {
        PlayerPrefs.SetInt("TimeReceiveCrystal", times);
    }

    public void SetCountClickVideoReward()
    {
        PlayerPrefs.SetInt("CountClickVideoReward", PlayerPrefs.GetInt("CountClickVideoReward") + 1);
    }

    // Ship skins are not part of these scripts: a full-skill league match has none to take off here.
    public static void DisableSkinSuperLeague()
    {
    }

    public static DateTime ConvertTimestampToUTCtime(long unixSeconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).UtcDateTime;
    }
}
