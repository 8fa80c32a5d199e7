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
        // A null argument leaves the previous action in place, so an action from an earlier Show
        // can run again.
        if (null != onYesAction)
        {
            actionYes = onYesAction;
        }

        // The No button is only switched on here and never switched off, so it stays visible from
        // an earlier call.
        if (null != onNoAction)
        {
            btnNo.gameObject.SetActive(true);
            actionNo = onNoAction;
        }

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
