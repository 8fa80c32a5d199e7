/*
 * Shows ten clan-point reward tiers and lets the player claim the next one in order.
 * ClanHomeManager.checkClaimAccum holds how many tiers are claimed. Check marks those received and
 * enables a claim button only on the following tier once the player's points reach its target.
 * ClaimAccum sends the claim, and on success CheckClaimAccum fetches the claimed count. Its
 * callback stores the count, redraws, grants the reward via Collect and closes the wait popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Clan;
using ABIPlugins;

public class PopupClanPointReward : PopupClan {

    public List<GameObject> bgSelect;
    public List<GameObject> bgReceived;
    public List<Button> btnReceive;
    /// <summary>
    /// Point targets by tier; tier i uses index i - 1, so Check expects no more than ten rows.
    /// </summary>
    private int[] targetAward = new int[] { 1000, 2000, 5000, 10000, 20000, 30000, 40000, 50000, 70000, 90000 };
    public void Show()
    {
        Check();
        base.Show();
    }
    public void ClaimAccum()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UIWating>.Instance.Show();
        // Both callbacks share a name: the bool overload handles success and the string overload
        // closes the wait popup with a message.
        DungRequestBehaviour.mClaimAccumClan.Request(CallBackReQuest, CallBackReQuest);
    }
    public void CheckClaimAccum()
    {
        DungRequestBehaviour.mCheckClaimAccum.Request(CheckClaimAccum);
    }
    /// <summary>
    /// Grants the reward for tier i; cases 6 to 10 also add directly to GAMESTATE.memberInfo.gold,
    /// the same gold that shop rows compare prices against.
    /// </summary>
    private void Collect(int i)
    {
        Singleton<AnalysticManager>.Instance.ExchangeRewardClan(i);
        switch (i)
        {
            case 1:
               Singleton<GoldInapp>.Instance.UpdateGold(1000, CollectGold.ClanReward);
                break;
            case 2:
                Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.ClanReward);
                break;
            case 3:
                Singleton<GoldInapp>.Instance.UpdateGold(3000, CollectGold.ClanReward);
                break;
            case 4:
                Singleton<GoldInapp>.Instance.UpdateGold(2000, CollectGold.ClanReward); 
                Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.ClanReward);
                break;
            case 5:
                Singleton<ItemManager>.Instance.AddNormalChest(1, CollectChest.ClanReward);
                break;
            case 6:
                Singleton<GoldInapp>.Instance.UpdateGold(5000, CollectGold.ClanReward);
                GAMESTATE.memberInfo.gold += 50;
                break;
            case 7:
                Singleton<GoldInapp>.Instance.UpdateCrystal(2, CollectCrystal.ClanReward);
                GAMESTATE.memberInfo.gold += 100;
                break;
            case 8:
                GAMESTATE.memberInfo.gold += 200;
                Singleton<ItemManager>.Instance.AddNormalChest(2, CollectChest.ClanReward);
                break;
            case 9:
                Singleton<ItemManager>.Instance.AddEpicChest(1, CollectChest.ClanReward);
                GAMESTATE.memberInfo.gold += 500;
                break;
            case 10:
                    Singleton<ItemManager>.Instance.AddEpicChest(2, CollectChest.ClanReward);
                GAMESTATE.memberInfo.gold += 1000;
                break;
            // Covers -1 and 0 from the server, so nothing is granted.
            default:
                break;
        }
    }
    //Check bg nij hien ra
    private void Check()
    {
        int count = bgSelect.Count;
        Debug.Log(count + "length");
        Debug.Log(ClanHomeManager.checkClaimAccum + " : ClanHomeManager.checkClaimAccum");
        Debug.Log(GAMESTATE.memberInfo.point + ": Point");
        // i is the one-based tier number, running 1 to count.
        for (int i = 1; i < count+1; i++)
        {
            // Example: checkClaimAccum 3 and 6000 points gives tiers 1 to 3 received and tier 4
            // locked, since its target is 10000. At 12000 points tier 4 becomes claimable. Tier 5
            // stays locked until checkClaimAccum is 4.
            if (i <= ClanHomeManager.checkClaimAccum)
            {
                bgReceived[i - 1].SetActive(true);
                bgSelect[i - 1].SetActive(false);
                btnReceive[i - 1].onClick.RemoveAllListeners();
            }
            else if (GAMESTATE.memberInfo.point >= targetAward[i-1]
                && ClanHomeManager.checkClaimAccum == (i - 1))
            {
                // Only this branch attaches ClaimAccum, so at most one button is live at a time.
                bgReceived[i - 1].SetActive(false);
                bgSelect[i - 1].SetActive(true);
                btnReceive[i - 1].onClick.RemoveAllListeners();
                btnReceive[i - 1].onClick.AddListener(ClaimAccum);
            }
            else
            {
                bgReceived[i - 1].SetActive(false);
                bgSelect[i - 1].SetActive(false);
                btnReceive[i - 1].onClick.RemoveAllListeners();
            }
        }
    }
    //CallBack data
    private void CallBackReQuest(bool result)
    {
        if (result == true)
        {
            CheckClaimAccum();
        }
    }
    private void CallBackReQuest(string result)
    {
        SingletonPopup<UIWating>.Instance.Hide(result);
    }
    private void CheckClaimAccum(int result)
    {
        // -1 is stored as zero claimed tiers.
        if (result == -1)
        {
            ClanHomeManager.checkClaimAccum = 0;
        }
        else
        {
            ClanHomeManager.checkClaimAccum = result;
        }
        Check();
        // Collect runs with the raw server count, so the tier granted is the latest one the server
        // reports.
        Collect(result);
        SingletonPopup<UIWating>.Instance.Hide();
    }
}
