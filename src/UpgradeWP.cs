using UnityEngine;

/// <summary>
/// The ships' upgrades; a ship is owned when its pref is 1.
/// </summary>
public class UpgradeWP : MonoBehaviour
{
    public static string GetSpaceShipPrefs(int ship)
    {
        return "SpaceShip" + ship;
    }
}
