using System;
using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// A message with Yes and, when it asks a question (a Yes or a No action is given), No. Each button closes
/// the dialog first and then runs its action.
/// </summary>
public class DialogConfirm : SingletonPopup<DialogConfirm>
{
    public Text txtTitle;
    public Text txtMessage;
    public Button btnYes;
    public Button btnNo;

    private Action yesAction;
    private Action noAction;

    protected override void Awake()
    {
        base.Awake();
        btnYes.onClick.AddListener(OnYes);
        btnNo.onClick.AddListener(OnNo);
    }

    public void Show(string message, Action yes = null, Action no = null, string title = "")
    {
        yesAction = yes;
        noAction = no;
        txtTitle.text = title;
        txtMessage.text = message;
        btnNo.gameObject.SetActive(yes != null || no != null);
        Show();
    }

    private void OnYes()
    {
        Action action = yesAction;
        Hide();
        if (action != null) action();
    }

    private void OnNo()
    {
        Action action = noAction;
        Hide();
        if (action != null) action();
    }
}
