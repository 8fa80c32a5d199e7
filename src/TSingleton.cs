/// <summary>
/// A plain class the game keeps one of, made on first use.
/// </summary>
public class TSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
