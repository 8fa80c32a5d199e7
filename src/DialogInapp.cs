/*
 * Sets the shop popup's tab text to the tab's name and then shows it, with an overload taking an
 * int that is cast to Tabs; the close button hides the popup.
 */
using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The shop, opened on a tab.
/// </summary>
public class DialogInapp : SingletonPopup<DialogInapp>
{
    public Text txtTab;
    public Button btnClose;

    protected override void Awake()
    {
        base.Awake();
        btnClose.onClick.AddListener(() => Hide());
    }

    public void Show(int tab, bool overlay)
    {
        Show((Tabs)tab, overlay);
    }

    public void Show(Tabs tab, bool overlay)
    {
        txtTab.text = tab.ToString();
        Show(null, overlay);
    }
}
