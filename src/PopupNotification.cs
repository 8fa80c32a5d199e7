using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no notice popup. Either button runs its stored action and then steps back through
/// ClanHomeManager.
/// </summary>
public class PopupNotification : PopupClan
{
    public Text txtNotification;
    public Button btnYes;
    public Button btnNo;

    private Action actionYes;
    private Action actionNo;

    public void Show(string notification, Action onYesAction = null, Action onNoAction = null)
    {
        txtNotification.text = notification;

        btnYes.gameObject.SetActive(true);
        // Each Show replaces both actions, so none from an earlier Show runs again.
        actionYes = onYesAction;

        // The No button shows only with a No action.
        btnNo.gameObject.SetActive(null != onNoAction);
        actionNo = onNoAction;

        base.Show();
    }

    public void ButtonYes()
    {
        if (null != actionYes)
        {
            actionYes();
        }

        ClanHomeManager.Instance.BackAction();
    }

    public void ButtonNo()
    {
        if (null != actionNo)
        {
            actionNo();
        }

        ClanHomeManager.Instance.BackAction();
    }

}
