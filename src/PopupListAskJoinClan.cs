/*
 * Fills a fixed pool of request rows with the given join requests and then opens the popup. Every
 * row is hidden first, and then the first min(rows, requests) rows are shown and filled; with 5
 * rows and 8 requests, only the first 5 appear. The noReq placeholder shows only when the list is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupListAskJoinClan : PopupClan
{
    public List<ShowRequestJoinClan> listMember;
    public GameObject noReq;

    public void Show(List<Clan.JoinClanReq> joinClanReqs)
    {
        int listLength = listMember.Count;
        int reqLength = joinClanReqs.Count;
        if (reqLength <= 0)
        {
            noReq.SetActive(true);
        }
        else
        {
            noReq.SetActive(false);
        }

        for (int i = 0; i < listLength; i++)
        {
            listMember[i].gameObject.SetActive(false);
        }

        if (listLength < reqLength)
        {
            for (int i = 0; i < listLength; i++)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowInfor(joinClanReqs[i]);
            }
        }
        else
        {
            for (int i = 0; i < reqLength; i++)
            {
                listMember[i].gameObject.SetActive(true);
                listMember[i].ShowInfor(joinClanReqs[i]);
            }
        }

        base.Show();
    }
}
