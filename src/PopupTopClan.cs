using System.Collections.Generic;
using Clan;

/// <summary>
/// The clans with the most points.
/// </summary>
public class PopupTopClan : PopupClan
{
    public HandleListClanInfor handleList;

    public void Show(List<ClanInfo> listClanInfor)
    {
        handleList.ShowList(listClanInfor);
        base.Show();
    }
}
