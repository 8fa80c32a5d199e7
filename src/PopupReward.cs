/*
 * Fills the reward popup from the current clan in GAMESTATE.clanInfo and from one member reward
 * record, then opens it. The clan total is worked out by dividing the member's prize by their
 * share rate. For example, a prize of 500 at rate 0.25 shows 2000 and "25% of total Clan's Gold".
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupReward : PopupClan
{
    public Image avatar;
    public Text txtNameClan;  
    public Text txtPointClan;
    public Text txtTotalClanGold;
    public Text txtDescription;
    public Text txtMyClanGold;
    public Text txtDescriptionMyGold;

    public void Show(Clan.MemberRewardHistory memberRewardHistory)
    {
        avatar.sprite = ClanHomeManager.Instance.listAvatarClan[GAMESTATE.clanInfo.avatar];
        txtNameClan.text = GAMESTATE.clanInfo.name;
        txtPointClan.text = GAMESTATE.clanInfo.clanPoint.ToString();
        txtTotalClanGold.text = ((int)(memberRewardHistory.prize / memberRewardHistory.rate)).ToString();
        txtMyClanGold.text = memberRewardHistory.prize.ToString();
        txtDescription.text = "Total Clan's Gold";
        txtDescriptionMyGold.text = "You've got " + memberRewardHistory.rate * 100f + "% of total Clan's Gold";
        base.Show();
    }
}
