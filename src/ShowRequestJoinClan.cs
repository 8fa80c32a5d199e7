/*
 * A row in the leader's list of incoming join requests. ShowInfor shows the requester's name and
 * cp and loads their Facebook picture. Accept and Reject send the same approve request with true
 * or false, show the wait popup and log the choice. The bool callback hides the row on true. The
 * string callback hides the row and shows the server's message. Getpicture builds the same URL
 * format as ShowMemberInfor's.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ABIPlugins;
using Clan;
using Facebook.Unity;
using AbiClientLib.Message.Impl;

public class ShowRequestJoinClan : MonoBehaviour 
{
	/// <summary>
	/// Groups the fields below under "Infor" in the Inspector.
	/// </summary>
	[Header("Infor")]
	public Text name;
	public Text cp;
	public Image avatar;

	public Button btnAccept;
	public Button btnReject;

	private JoinClanReq req;

	void Start()
	{
		// req must be set by ShowInfor before either button is pressed.
		this.btnAccept.onClick.AddListener(new UnityEngine.Events.UnityAction(this.Accept));
		this.btnReject.onClick.AddListener(new UnityEngine.Events.UnityAction(this.Reject));
	}

	public void ShowInfor(JoinClanReq joinClanReq)
	{
		this.req=joinClanReq;
		this.name.text=joinClanReq.name;
		this.cp.text=joinClanReq.cp.ToString();
		
		this.Setimagewithid(joinClanReq.userId);//set img

	}
	private void Reject()
	{
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UIWating>.Instance.Show();              
		// Analytics is logged as soon as the request is sent, before the server answers.
		DungRequestBehaviour.mApproveJoinClan.Request(this.req.reqId, false, new Action<bool>(this.callback), new Action<string>(this.callback)); 
        Singleton<AnalysticManager>.Instance.HanddlerRequestJoinClan(false);
	}
	private void Accept()
	{
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        SingletonPopup<UIWating>.Instance.Show();    	
		DungRequestBehaviour.mApproveJoinClan.Request(this.req.reqId, true, new Action<bool>(this.callback), new Action<string>(this.callback)); 
        Singleton<AnalysticManager>.Instance.HanddlerRequestJoinClan(true);
	}
	public void Setimagewithid(string id)
    {
        Debug.Log("LoadFriendImg: No Texture returned" + id);
        FB.API(Getpicture(id, 111, 111, null, false), HttpMethod.GET, ain, null);
    }

    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        var url = string.Format("/{0}/picture", facebookID);
        var query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += onlyURL ? "&redirect=false" : "";
        if (query != "") url += ("?g" + query);
        return url;
    }

	/// <summary>
	/// The wait popup closes either way; on a false result the row stays visible.
	/// </summary>
	private  void callback(bool result)
	{
        SingletonPopup<UIWating>.Instance.Hide();
		if (result)
		{
            gameObject.SetActive(false);
        }
	}
	//result=error
	private void callback(string result)
	{
        // The row is hidden on error too, so a failed request drops out of view.
        gameObject.SetActive(false);
		SingletonPopup<UIWating>.Instance.Hide(result);
	}

	/// <summary>
	/// Same handling as ShowMemberInfor's aim: errors and null textures keep the old sprite.
	/// </summary>
	void ain(IGraphResult result)
    {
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
            avatar.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 111, 111), new Vector2(0.5f, 0.5f));
        }
    }
}
