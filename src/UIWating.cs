using ABIPlugins;

/// <summary>
/// The wait screen shown while a server answers; Hide(message) then tells the player the answer.
/// </summary>
public class UIWating : SingletonPopup<UIWating>
{
    public void Hide(string message)
    {
        Hide();
        if (!string.IsNullOrEmpty(message))
        {
            SingletonPopup<DialogConfirm>.Instance.Show(message);
        }
    }
}
