/*
 * Fills a fixed pool of member rows from member data, passing each row its index for the rank.
 * Unused rows are hidden, and members beyond the pool count are not displayed.
 */
using UnityEngine;
using System.Collections.Generic;
public class HandleListMemberInfor : MonoBehaviour
{
    public List<ShowMemberInfor> listMember;
    public void ShowList(List<Clan.MemberInfo> listMemberInfor)
    {
        int length = listMember.Count;
        int lengthInfor = listMemberInfor.Count;
        // Example: 50 rows and 7 members fill rows 0 to 6 and hide the other 43.
        if (lengthInfor >= length)
        {
            for (int i = 0; i < length; i++)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowUi(listMemberInfor[i], i);
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                if (i < lengthInfor)
                {
                    listMember[i].gameObject.SetActive(true);
                    listMember[i].ShowUi(listMemberInfor[i], i);
                }
                else
                {
                    listMember[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
