/// <summary>
/// The game's run state, kept through TSingleton.
/// </summary>
public class GameContext
{
    public bool isTutorial;
}
