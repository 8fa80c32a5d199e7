using UnityEngine;

/// <summary>
/// The clan chat panel; Back closes it first while it is showing.
/// </summary>
public class ChatPanelManager : Singleton<ChatPanelManager>
{
    public bool isShowed;

    public void OnHideClick()
    {
        isShowed = false;
    }
}
