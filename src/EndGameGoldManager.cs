/// <summary>
/// The gold a level gives at its end.
/// </summary>
public class EndGameGoldManager
{
    /// <summary>
    /// 500 gold, plus percentPerLevel percent of 500 for each level, plus bonusGold. UIDoubleGold passes
    /// (level, 0, 10): 500 + 50 * level.
    /// </summary>
    public int LevelToGoldReward(int level, int bonusGold, int percentPerLevel)
    {
        return 500 + 5 * percentPerLevel * level + bonusGold;
    }
}
