/*
 * Fills a fixed pool of clan row objects from a list of clan data. Rows beyond the data are
 * hidden, and data beyond the pool is not shown. ResetListClan hides every row.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandleListClanInfor : MonoBehaviour
{

    public List<ShowClanInfor> listClan = new List<ShowClanInfor>();
    public void ResetListClan()
    {
        int lengthList = listClan.Count;
        for (int i = 0; i < lengthList; i++)
        {
            listClan[i].gameObject.SetActive(false);
        }
    }
    public void ShowList(List<Clan.ClanInfo> listClanInfor)
    {
        int length = listClan.Count;
        int lengthInfor = listClanInfor.Count;
        // Example: with 10 rows and 4 clans, rows 0 to 3 are filled and 4 to 9 hidden; with 12
        // clans, all 10 rows are filled and the last 2 clans are dropped.
        if (lengthInfor >= length)
        {
            for (int i = 0; i < length; i++)
            {
                listClan[i].gameObject.SetActive(true);
                // The index i is passed as the rank position; the row displays i + 1.
                listClan[i].ShowUi(listClanInfor[i],i);
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                if (i < lengthInfor)
                {
                    listClan[i].gameObject.SetActive(true);
                    listClan[i].ShowUi(listClanInfor[i],i);
                }
                else
                {
                    listClan[i].gameObject.SetActive(false);
                }
            }
        }


    }
}
