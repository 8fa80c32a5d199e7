using UnityEngine;

/// <summary>
/// The level being played: the gold made in it, its number and the campaign difficulty.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static int goldMake;
    public static int levelScene = 1;
    public static int difficultLevelCampaign;
}
