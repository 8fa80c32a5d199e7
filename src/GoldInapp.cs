using UnityEngine;

/// <summary>
/// The player's wallet: gold and crystals, saved in prefs "Gold" and "Crystal". The amount is added as
/// given, so a spend passes a negative amount.
/// </summary>
public class GoldInapp : Singleton<GoldInapp>
{
    public bool CheckGold(int gold)
    {
        return PlayerPrefs.GetInt("Gold") >= gold;
    }

    public bool CheckCrystal(int crystal)
    {
        return PlayerPrefs.GetInt("Crystal") >= crystal;
    }

    public void UpdateGold(int amount, CollectGold from)
    {
        AddGold(amount, from.ToString());
    }

    public void UpdateGold(int amount, SpendGold on)
    {
        AddGold(amount, on.ToString());
    }

    public void UpdateCrystal(int amount, CollectCrystal from)
    {
        AddCrystal(amount, from.ToString());
    }

    public void UpdateCrystal(int amount, SpendCrystal on)
    {
        AddCrystal(amount, on.ToString());
    }

    private void AddGold(int amount, string reason)
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + amount);
        Debug.Log("Gold " + amount + " (" + reason + ")");
    }

    private void AddCrystal(int amount, string reason)
    {
        PlayerPrefs.SetInt("Crystal", PlayerPrefs.GetInt("Crystal") + amount);
        Debug.Log("Crystal " + amount + " (" + reason + ")");
    }
}
