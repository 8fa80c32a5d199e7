/*
 * One row for a join request the player has sent, showing the clan's name, avatar and fee. Its
 * cancel button asks the server to withdraw the request. ShowInfor must run first, since the
 * request and the refund amount come from it. On a true result the fee is credited back and the
 * row hides.
 */
using UnityEngine;
using UnityEngine.UI;
using ABIPlugins;
using Clan;

public class JoinClanRequets : MonoBehaviour
{
	public Image avatar;
	public Text name;
	public Text fee;
	private int Gold;

	public Button btnCancelRequestJoinClan;

	private JoinClanReq req;

	void Start()
	{
		btnCancelRequestJoinClan.onClick.AddListener(CancelRequest);
	}

	public void ShowInfor(JoinClanReq joinClanReq)
	{
		this.req=joinClanReq;
		// The fee is kept so the callback can refund exactly what was paid.
		Gold=joinClanReq.fee;
		name.text=joinClanReq.clanName;
		// clanAvatar indexes listAvatarClan; an id outside the list throws.
		avatar.sprite = Singleton<ClanHomeManager>.Instance.listAvatarClan[joinClanReq.clanAvatar];
		fee.text=joinClanReq.fee.ToString();
	}

	private void CancelRequest()
	{
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mCancelSentJoin.Request(this.req.reqId, CancelRequestCallback);
	}

	//boolean  true xoa request
	private void CancelRequestCallback(bool result)
	{
		if (result)
		{
            Singleton<GoldInapp>.Instance.UpdateGold(Gold, CollectGold.RefundJoinClan);
            SingletonPopup<UIWating>.Instance.Hide("Cancel request");
			gameObject.SetActive(false);
			return;
		}
        // On false only the wait popup closes; the row stays and nothing is refunded.
        SingletonPopup<UIWating>.Instance.Hide("Cancel request");
	}
}
