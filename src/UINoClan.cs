using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel shown to a player with no clan; its help overlay blocks Back while it is open.
/// </summary>
public class UINoClan : MonoBehaviour
{
    public GameObject help;
    public Button btnClose;
    public bool isShowHelp;

    private void Awake()
    {
        btnClose.onClick.AddListener(CloseHelp);
    }

    public void ClickHelp()
    {
        help.SetActive(true);
        isShowHelp = true;
    }

    private void CloseHelp()
    {
        help.SetActive(false);
        isShowHelp = false;
    }
}
