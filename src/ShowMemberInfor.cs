/*
 * One row in the clan member list. ShowUi stores the member, requests their Facebook picture,
 * fills name, points, gold and rank, and shows the leader badge. The expel and transfer buttons
 * appear only when the viewer leads the clan and the row is someone else. Those buttons open a
 * confirm dialog whose confirm runs Kich or Comission. Each sends a request with a bool success
 * callback and a string callback that closes the wait popup with a message. Tapping the avatar
 * loads the member's profile into the leaderboard popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Clan;
using System;
using ABIPlugins;
using AbiClientLib.Message;
using AbiClientLib.Message.Impl;
using AbiClientLib.Data;
using Facebook.Unity;

public class ShowMemberInfor : MonoBehaviour
{
    public Image avatar;
    public Text name;
    public Text point;
    public Text gold;
    public Text top;
    public Image leader;
    public Button kich;
    public Button tranfer;
	private Button btnAvatar;
	private MemberInfo member;
	private void Start()
	{
		// Listeners are added once in Start, so ShowUi can refill the row without stacking
		// handlers.
		this.kich.onClick.AddListener(delegate()
		{
			SingletonPopup<DialogConfirm>.Instance.Show("Are you sure want to expel this member?", new Action(this.Kich), null, string.Empty);
		});
		this.tranfer.onClick.AddListener(delegate()
		{
			SingletonPopup<DialogConfirm>.Instance.Show("Are you sure you want to transfer your leadership to another?", new Action(this.Comission), null, string.Empty);
		});
		// Needs a Button on the avatar's GameObject; otherwise GetComponent returns null and this
		// line throws.
		this.avatar.gameObject.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(ClicKAvatar));
	}
	public void ClicKAvatar()
	{
		// Uses the member stored by ShowUi; if the response has no user, no popup opens.
		DungRequestBehaviour.mProfileBehaviour.RequestData(member.userId, delegate(GetUserScoreResponse callBack)
		{
			if (callBack.user != null)
			{
				User user = this.ConvertToUser(callBack.user);
				// Passes the sprite currently shown, which may still be the earlier one if the
				// picture has not arrived.
				SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, this.avatar.sprite, false, callBack.rankGlobal, callBack.rankCountry);
			}
		});
	}

    public void ShowUi(MemberInfo memberInfor,int _top)
    {
        member=memberInfor;
        Setimagewithid(memberInfor.userId);
        name.text = memberInfor.name;
		point.text = member.point.ToString("N0");
		gold.text = member.gold.ToString("N0");
        if (top != null)
        {
            top.text = (_top+1).ToString();
        }

        // The badge marks whichever member matches GAMESTATE.idLeader.
        if (GAMESTATE.idLeader == member.userId)
        {
            leader.gameObject.SetActive(true);
        }
        else
            leader.gameObject.SetActive(false);
        // Management buttons show only for a leader viewing another member; a leader's own row and
        // every row seen by others hide them.
        if (GAMESTATE.user_id == GAMESTATE.idLeader)
        {
            if (memberInfor.userId != GAMESTATE.user_id)
            {
                tranfer.gameObject.SetActive(true);
                kich.gameObject.SetActive(true);
            }
            else
            {
                tranfer.gameObject.SetActive(false);
                kich.gameObject.SetActive(false);
            }
        }
        else
        {
            tranfer.gameObject.SetActive(false);
            kich.gameObject.SetActive(false);
        }
    }

    private User ConvertToUser(UserScore mUserScore)
    {
        // Copies fields one by one; any User field not listed keeps its default.
        User t = new User();
        t.n = mUserScore.n;
        t.a = mUserScore.a;
        t.b = mUserScore.b;
        t.c = mUserScore.c;
        t.d = mUserScore.d;
        t.e = mUserScore.e;
        t.f = mUserScore.f;
        t.g = mUserScore.g;
        t.h = mUserScore.h;
        t.k = mUserScore.k;
        t.idCountry = mUserScore.idCountry;
        t.timeSpan = mUserScore.timeSpan;
        t.pvpPoint = mUserScore.pvpPoint;
        t.listSpaceShip = mUserScore.listSpaceShip;
        t.listCard = mUserScore.listCard;
        t.listMiniShip = mUserScore.listMiniShip;
        t.vip = mUserScore.vip;
        return t;
    }

    public void Setimagewithid(string id)
    {
        Debug.Log("LoadFriendImg: No Texture returned" + id);
        // The request is asynchronous; aim sets the sprite when the response arrives.
        FB.API(Getpicture(id, 111, 111, null, false), HttpMethod.GET, aim, null);
    }
    
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Example: Getpicture(id, 111, 111) builds "/id/picture?g&width=111&height=111".
        var url = string.Format("/{0}/picture", facebookID);
        var query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += onlyURL ? "&redirect=false" : "";
        // With no options set, the path has no query string.
        if (query != "") url += ("?g" + query);
        return url;
    }

    public void Kich()
    {
        Debug.Log("kich Action");
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mKichMember.Request(member.userId, CallbackKich, Callback);
    }
    public void Comission()
    {
        Debug.Log("Comission Action");
        SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mRelinquishLeader.Request(member.userId, CallbackComission,Callback);
    }

    private void CallbackKich(bool result)
    {
        Debug.Log("Kich Call BACk" + result);
        if (result == true)
        {
            // On success the row hides and the expel is logged.
            SingletonPopup<UIWating>.Instance.Hide("Done");
            Singleton<AnalysticManager>.Instance.KichUserClan();
            gameObject.SetActive(false);
        }

    }
    private void CallbackComission(bool result)
    {
        Debug.Log("Comission Call BACk" + result);
        if (result == true)
        {
            // On success it goes back a screen and re-runs InitClan, since the leader has changed.
            Singleton<ClanHomeManager>.Instance.BackAction();
            SingletonPopup<UIWating>.Instance.Hide("Done");
            Singleton<AnalysticManager>.Instance.TranferLeaderClan();
            Singleton<DungRequestBehaviour>.Instance.InitClan();
        }
    }

    private void Callback(string result)
    {

        SingletonPopup<UIWating>.Instance.Hide(result);
    }

    void aim(IGraphResult result)
    {
        // Errors and missing textures leave the current sprite in place.
        if (result.Error != null)
        {
            return;
        }
        if (result.Texture == null)
        {
            return;
        }
        if (result.Texture != null)
        {
            // The fixed rect assumes a texture of at least 111 by 111, the size requested.
            avatar.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 111, 111), new Vector2(0.5f, 0.5f));
        }
    }
}
