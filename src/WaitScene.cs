using UnityEngine.SceneManagement;

/// <summary>
/// Loads the next scene.
/// </summary>
public class WaitScene : Singleton<WaitScene>
{
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
