using System.Collections.Generic;
using Clan;

/// <summary>
/// The members of the player's clan, most points first.
/// </summary>
public class PopupTopMember : PopupClan
{
    public HandleListMemberInfor handleList;

    public void Show(List<MemberInfo> listMemberInfor)
    {
        handleList.ShowList(listMemberInfor);
        base.Show();
    }
}
