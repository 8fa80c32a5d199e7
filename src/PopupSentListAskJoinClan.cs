using System.Collections.Generic;
using ABIPlugins;
using UnityEngine;

/// <summary>
/// Lists the join requests this player has sent. Any request no longer in the New state is
/// cancelled, and its fee is added to a refund notice.
/// </summary>
public class PopupSentListAskJoinClan : PopupClan
{
    public List<JoinClanRequets> listJoinClanRequest = new List<JoinClanRequets>();
    public GameObject noReq;

    /// <summary>
    /// Hides every row on open so that rows from an earlier list do not show before Show runs.
    /// </summary>
    private void OnEnable()
    {
        int listLength = listJoinClanRequest.Count;

        for (int i = 0; i < listLength; i++)
        {
            listJoinClanRequest[i].gameObject.SetActive(false);
        }
    }

    public void Show(List<Clan.JoinClanReq> joinClanReqs)
    {
        int listLength = listJoinClanRequest.Count;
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
            listJoinClanRequest[i].gameObject.SetActive(false);
        }
        
        int cancleMoney = 0;

        for (int i = 0; i < reqLength; i++)
        {
            // Row i is used for request i, so there must be at least as many rows as requests.
            // Rows for requests that are not New stay hidden, which leaves gaps.
            if ((int)joinClanReqs[i].status == (int)ClanJoinReqStatus.New)
            {
                listJoinClanRequest[i].gameObject.SetActive(true);
                listJoinClanRequest[i].ShowInfor(joinClanReqs[i]);
            }
            else
            {
                // The fee is counted for the refund only when the server confirms the cancel.
                int fee = joinClanReqs[i].fee;
                DungRequestBehaviour.mCancelSentJoin.Request(joinClanReqs[i].reqId, callback =>
                {
                    if (callback) cancleMoney += fee;
                });
            }

        }

        base.Show();

        // The fees are refunded, with a notice, only when at least one request was not New and
        // their fees add up to more than 0.
        if (cancleMoney > 0)
        {
            Singleton<GoldInapp>.Instance.UpdateGold(cancleMoney, CollectGold.RefundJoinClan);
            SingletonPopup<DialogConfirm>.Instance.Show("Your Clan join fees of " + cancleMoney + " Gold are refunded!", null);
        }
    }
}
