/*
 * One row in a clan list. ShowUi copies a clan's data into its text fields and skips optional
 * fields left unassigned. It keeps the clan id and join fee for the button. JoinOrLeaveClan leaves
 * when the row is the player's own clan; otherwise it asks ClanHomeManager to join, paying the
 * fee, and hides the row.
 */
using ABIPlugins;
using Clan;
using UnityEngine;
using UnityEngine.UI;

public class ShowClanInfor : MonoBehaviour
{
    public Image avatar;
    public Text name;
    public Text memberCount;
    public Text clanGold;
    public Text clanPoint;
    public Text joinFee;
    public Text reqLevel;
    public Text joinOrLeaveClan;
    public Text top;
    private int clanid;
    private int feeJoin;
    public void ShowUi(ClanInfo clanInfor, int _top)
    {
        clanid = clanInfor.clanId;
        feeJoin = clanInfor.joinFee;
        // avatar indexes listAvatarClan; an out-of-range id throws.
        avatar.sprite = Singleton<ClanHomeManager>.Instance.listAvatarClan[clanInfor.avatar];
        name.text = clanInfor.name;
        // Count is shown against a fixed 50, e.g. "12/50".
        memberCount.text = clanInfor.memberCount.ToString() + "/50";
        if (clanGold != null)
        {
            clanGold.text = clanInfor.clanGold.ToString("N0");
        }
        clanPoint.text = clanInfor.clanPoint.ToString("N0");
        if (joinFee != null)
        {
            joinFee.text = clanInfor.joinFee.ToString("N0");
        }
        if (reqLevel != null)
        {
            reqLevel.text = clanInfor.reqLevel.ToString();
        }
        if(joinOrLeaveClan!=null)
        {
          
            // The label reads "Leave" on the player's own clan, as the button then leaves it;
            // everyone else sees "Join".
            if (GAMESTATE.memberInfo.clanId != 0 && clanid == GAMESTATE.memberInfo.clanId)
            {
                joinOrLeaveClan.text = "Leave";
            }
            else
            {
                joinOrLeaveClan.text = "Join";
            }
        }
        
        if(top!=null)
        {
			// _top is zero-based, so the first row reads "1".
			top.text=(_top+1).ToString();
		}
    }

    /// <summary>
    /// The action checks only clan membership, as the label does.
    /// </summary>
    public void JoinOrLeaveClan()
    {
        // The non-zero test keeps a player without a clan (clanId 0) from matching a row whose id
        // is also 0.
        if (GAMESTATE.memberInfo.clanId != 0 && clanid == GAMESTATE.memberInfo.clanId)
        {
            Singleton<ClanHomeManager>.Instance.LeaveClan();
        }
        else
        {
          
             Singleton<ClanHomeManager>.Instance.JoinClan(feeJoin, clanid);
            // The row hides right after the join call, whatever its outcome.
            gameObject.SetActive(false);
        }
       
    }

    public void ClickAvatarClan()
    {

    }
    
}
