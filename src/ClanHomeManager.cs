/*
 * Runs the clan screen, which has three tabs, my clan, search and clans, chosen by clanState and
 * shown or hidden by ControllerActiveObject. Init wires every button; most actions show the
 * UIWating popup and send a request through a static DungRequestBehaviour member. Each request
 * passes back through overloaded callbacks taking a bool, a string or a list, and these hide the
 * waiting popup, pass on text, or open a popup with the data. Clan and member data live in static
 * GAMESTATE fields shared with the rest of the game, while top clans and random clans are cached
 * here after their first non-empty fetch. Creating, editing, leaving, deleting and handing over
 * the clan all end by calling InitClan to reload the clan state.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System;
using ABIPlugins;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine.Events;
using Localization;

public class ClanHomeManager : Singleton<ClanHomeManager>
{
    [Header("Main")] public Button btnMainMyclan;
    public Button btnMainSearch;
    public Button btnMainClans;
    /// <summary>
    /// Works with listBtnMain as a parallel pair: index i of both lists belongs to the same tab,
    /// and ControllerActiveObject reads listBtnMain[i] for every i of listObjectMain, so
    /// listBtnMain needs at least as many entries.
    /// </summary>
    public List<GameObject> listObjectMain;
    public List<Image> listBtnMain;
    public Sprite activeBtn;
    public Sprite inActiveBtn;
    public Sprite inActiveBtnDonate;
    /// <summary>
    /// Each Button* tab handler returns early when this already equals its own state, so a
    /// serialized starting value of MyClan would make the ButtonMyClan call in Init do nothing and
    /// leave the clan labels unfilled.
    /// </summary>
    public ClanState clanState;
    /// <summary>
    /// Indexed directly by GAMESTATE.clanInfo.avatar, so every avatar id the clan can hold must be
    /// a valid index into this list.
    /// </summary>
    public List<Sprite> listAvatarClan;

    #region MyClan

    [Header("MyClan")] public GameObject myClan;
    public GameObject noClan;
    public UINoClan uiNoClan;
    public Text dailyQuestCP;
    public Text weeklyQuestCP;
    public Text tournamentQuestCP;
    public Text pvpCP;
    public Text bossWorldCP;
    public Text signInCP;
    public Text donateCP;


    public Text clanName;
    public Text leaderName;
    public Image avatarUser;

    public Image avatarClanInfor;
    public Image avatarDecorClan;
    public Text clanRank;
    public Text clanPointInfor;
    public Text clanGoldInfor;
    public Text memberInfor;
    public Text levelRequireInfor;
    public Text feeJoinInfor;
    public Text descriptions;

    public Text myClanGold;
    public Text myClanPoint;
    public Button btnDetailClanPoint;
    public Button btnDetailClanGold;
    public Button btnLeaderBoard;
    public Button btnRewardClan;
    public Text txtRewardClan;
    public Button btnDonate;
    public Button btnEditClan;
    public Button btnShopClan;
    public Button btnLeaveClan;
    public Button btnShowListAskJoinClan;
    public Button btnShowListSentAskJoinClan;

    #endregion

    #region Search

    [Header("Search")] public InputField nameSearch;
    public Button btnSearch;
    public HandleListClanInfor ListClanSearch;
    public GameObject noReq;

    #endregion

    #region Clans

    [Header("Clans")] public Button btnTop;
    public HandleListClanInfor handleListFethClanRandom;

    #endregion

    #region Popup

    [Header("Popup")] public PopupEditClan popupEditClan;
    public PopupTopClan popupTopClan;
    public PopupTopMember popupTopMember;
    public PopupNotification popupNotification;
    public PopupChooseAvatar PopupChooseAvatar;
    public PopupCreatClan popupCreatClan;
    public PopupDonate popupDonate;
    public PopupShop popupShop;
    public PopupReward popupReward;
    public PopupSentListAskJoinClan popupSentListAskJoinClan;
    public PopupListAskJoinClan popupListAskJoinClan;
    public PopupClanPointReward popupClanPointReward;
    public PopupClan popupWhatIsClanPoint;
    public PopupClan popupWhatIsClanGold;

    #endregion

    /// <summary>
    /// Stack of open popups used by BackAction, which hides and removes the last entry, so each
    /// entry needs a PopupClan component. Being static, it outlives this instance and is shared by
    /// every scene load.
    /// </summary>
    public static List<GameObject> popup = new List<GameObject>();

    /// <summary>
    /// Set by CheckClaimAccum(int), which turns a result of -1 into 0 and stores any other value as
    /// it comes.
    /// </summary>
    public static int checkClaimAccum = 0;

    /// <summary>
    /// BackAction sets this to false whenever it closes a popup through the back path.
    /// </summary>
    public static bool isBack = true;
    /// <summary>
    /// Filled by RequesFethRandomClan. FetchRamdomClan sends a request only while this is empty, so
    /// an empty server result leads to a new request on the next visit to the Clans tab.
    /// </summary>
    private List<Clan.ClanInfo> listClanFethRandom = new List<Clan.ClanInfo>();
    private List<Clan.ClanInfo> listTopClan = new List<Clan.ClanInfo>();
    private List<Clan.MemberInfo> listMemberInfor = new List<Clan.MemberInfo>();
    public static int chooseAvatar;

    /// <summary>
    /// Holds the last mCheckAttend result: 0, 1 or 2. GetRewardClan branches on it. Its start value
    /// of 0 means a reward click before that callback arrives opens the clan point reward popup.
    /// </summary>
    public int checkReward = 0;

    /// <summary>
    /// Handles back in three steps, the first one that applies winning: close the newest popup,
    /// else close the chat panel, else return to Home with menu music. While the no-clan help is
    /// showing, it does nothing. For example, with two popups stacked, the first back hides only
    /// the second one pushed.
    /// </summary>
    public void BackAction()
    {
        var countPop = popup.Count;
        if (!uiNoClan.isShowHelp)
        {
            if (countPop != 0)
            {
                isBack = false;
                popup[countPop - 1].GetComponent<PopupClan>().Hide();
                popup.RemoveAt(countPop - 1);
            }
            else
            {
                if (ChatPanelManager.Instance.isShowed)
                {
                    ChatPanelManager.Instance.OnHideClick();
                }
                else
                {
                    SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);
                    WaitScene.Instance.LoadScene("Home");
                }
            }
        }
    }

    /// <summary>
    /// Init runs before the clan music starts. The FIRST_PLAY_CLAN flag is set to 1 on the first
    /// visit, and nothing in this class reads it.
    /// </summary>
    private void Start()
    {
        Init();
        SoundManager.Instance.PlayMusic(GAMESTATE.MUSIC_CLAN, true);
        if (PlayerPrefs.GetInt(GAMESTATE.FIRST_PLAY_CLAN, 0) == 0)
        {
            PlayerPrefs.SetInt(GAMESTATE.FIRST_PLAY_CLAN, 1);
        }
    }

    /// <summary>
    /// Adds listeners without removing any, so a second call would make each button fire its
    /// handler twice.
    /// </summary>
    private void Init()
    {
        btnMainClans.onClick.AddListener(ButtonClans);
        btnMainMyclan.onClick.AddListener(ButtonMyClan);
        btnMainSearch.onClick.AddListener(ButtonSearch);

        btnTop.onClick.AddListener(ReadTopClan);
        btnShopClan.onClick.AddListener(ShowShopClan);
        btnDonate.onClick.AddListener(ShowDonate);
        btnEditClan.onClick.AddListener(ShowEditClan);
        btnLeaderBoard.onClick.AddListener(ReadTopMember);
        btnDetailClanGold.onClick.AddListener(ShowWhatIsclanGold);
        btnDetailClanPoint.onClick.AddListener(ShowWhatIsclanPoint);
        btnShowListAskJoinClan.onClick.AddListener(GetListAskJoinClan);
        btnLeaveClan.onClick.AddListener(LeaveClan);
        btnRewardClan.onClick.AddListener(GetRewardClan);
        btnShowListSentAskJoinClan.onClick.AddListener(ListSentJoinClan);
        btnSearch.onClick.AddListener(Search);

        // If the check returns a bool, isDonate and the donate button follow it. If it returns a
        // string, the button is switched off.
        DungRequestBehaviour.mCheckDonateClan.Request(RequestCheckDonateClan, RequestCheckDonateClan);
        CheckClaimAccum();
        // Uses GAMESTATE.user_id as the Facebook id for the profile picture.
        Setimagewithid(GAMESTATE.user_id);
        // Both branches call ButtonMyClan, which picks the my-clan or no-clan view on its own from
        // the same clanId test.
        if (GAMESTATE.memberInfo.clanId != 0)
        {
            ButtonMyClan();
        }
        else
        {
            ButtonMyClan();
        }
    }

    /// <summary>
    /// Does nothing after the click sound when the Clans tab is already open. Switching to it shows
    /// the cached random clans or fetches them.
    /// </summary>
    public void ButtonClans()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (clanState == ClanState.Clans)
        {
            return;
        }
        clanState = ClanState.Clans;
        ControllerActiveObject(clanState);
        FetchRamdomClan();
    }

    public void ButtonMyClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (clanState == ClanState.MyClan)
        {
            return;
        }
        clanState = ClanState.MyClan;
        ControllerActiveObject(clanState);

        // A clanId of 0 means the player has no clan. Only this branch fills the clan labels.
        if (GAMESTATE.memberInfo.clanId != 0)
        {
            myClan.SetActive(true);
            noClan.SetActive(false);
            clanName.text = GAMESTATE.clanInfo.name;
            leaderName.text = GAMESTATE.nameLeader;
            avatarDecorClan.sprite = listAvatarClan[GAMESTATE.clanInfo.avatar];
            avatarClanInfor.sprite = listAvatarClan[GAMESTATE.clanInfo.avatar];
            clanRank.text = GAMESTATE.rankClan;
            clanPointInfor.text = GAMESTATE.clanInfo.clanPoint.ToString("N0");
            clanGoldInfor.text = GAMESTATE.clanInfo.clanGold.ToString("N0");
            // The member cap shown here is fixed text. For example, memberCount 12 shows as
            // "12/50".
            memberInfor.text = GAMESTATE.clanInfo.memberCount + "/50";
            levelRequireInfor.text = GAMESTATE.clanInfo.reqLevel.ToString();
            feeJoinInfor.text = GAMESTATE.clanInfo.joinFee.ToString("N0");
            descriptions.text = GAMESTATE.clanInfo.description;
            myClanGold.text = GAMESTATE.memberInfo.gold.ToString("N0");
            myClanPoint.text = GAMESTATE.memberInfo.point.ToString("N0");
            // The five entries of contributeClanPoint belong to daily, weekly, tournament, PvP and
            // world boss, in that order, and each is subtracted from its cap. For example,
            // contributeClanPoint[0] = 200 shows "400/600".
            dailyQuestCP.text = (600 - GAMESTATE.contributeClanPoint[0]) + "/600";
            weeklyQuestCP.text = (4400 - GAMESTATE.contributeClanPoint[1]) + "/4400";
            tournamentQuestCP.text = (600 - GAMESTATE.contributeClanPoint[2]) + "/600";
            pvpCP.text = (1000 - GAMESTATE.contributeClanPoint[3]) + "/1000";
            bossWorldCP.text = (4000 - GAMESTATE.contributeClanPoint[4]) + "/4000";
            // Hides the clan point detail button; nothing in this class shows it again.
            if (GAMESTATE.inFirst27Day)
            {
                btnDetailClanPoint.gameObject.SetActive(false);
            }

            // Only the leader sees the join request list button. The edit button's sprite shows
            // whether the user is the leader, and ShowEditClan repeats the same check.
            if (GAMESTATE.idLeader == GAMESTATE.user_id)
            {
                btnEditClan.image.sprite = inActiveBtn;

                btnShowListAskJoinClan.gameObject.SetActive(true);
            }
            else
            {
                btnEditClan.image.sprite = inActiveBtnDonate;
                btnShowListAskJoinClan.gameObject.SetActive(false);
            }

            // 0 shows "Reward" with sign-in counted as done, 1 shows "Sign In", and 2 shows
            // "Reward Clan". Both 1 and 2 start the button's animator. Any other value only
            // updates checkReward and leaves the button as it was.
            DungRequestBehaviour.mCheckAttend.Request((int callback) =>
            {
                Debug.Log("Reward Clan" + callback);
                checkReward = callback;
                if (callback == 0)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    txtRewardClan.text = "Reward";
                    signInCP.text = "100/100";
                }
                else if (callback == 1)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    txtRewardClan.text = "Sign In";
                    btnRewardClan.gameObject.GetComponent<Animator>().enabled = true;
                    signInCP.text = "0/100";
                }
                else if (callback == 2)
                {
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(true);
                    btnRewardClan.gameObject.GetComponent<Animator>().enabled = true;
                    txtRewardClan.text = "Reward Clan";
                    signInCP.text = "0/100";
                }
            });

            // Once set here, the help popup will not open by itself later, even if the player
            // leaves the clan.
            PlayerPrefs.SetInt("FirstTimeOpenClan", 1);
        }
        else
        {
            myClan.SetActive(false);
            noClan.SetActive(true);
            // Opens the help the first time a player with no clan arrives, then stores the flag so
            // it happens only once.
            if (PlayerPrefs.GetInt("FirstTimeOpenClan", 0) == 0)
            {
                uiNoClan.ClickHelp();
                PlayerPrefs.SetInt("FirstTimeOpenClan", 1);
            }
        }
    }

    /// <summary>
    /// Clears the search text and hides noReq, but leaves any earlier results in ListClanSearch.
    /// </summary>
    public void ButtonSearch()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (clanState == ClanState.Search)
        {
            return;
        }

        clanState = ClanState.Search;
        ControllerActiveObject(clanState);
        noReq.SetActive(false);
        nameSearch.text = string.Empty;
    }

    /// <summary>
    /// On an error or a missing texture, the request only logs, so avatarUser keeps its current
    /// sprite. The sprite rectangle is fixed at the requested 111 by 111.
    /// </summary>
    public void Setimagewithid(string id)
    {
        string MyFbid = id;
        Debug.Log("LoadFriendImg: No Texture returned" + MyFbid);
        FB.API(Getpicture(MyFbid, 111, 111), HttpMethod.GET, result =>
        {
            Debug.Log("return result");
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + MyFbid);
                return;
            }

            if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }

            if (result.Texture != null)
            {
                Debug.Log("LoadFriendImg: có texture");
                avatarUser.sprite =
                    Sprite.Create(result.Texture, new Rect(0, 0, 111, 111), new Vector2(0.5f, 0.5f));
            }
        });
    }

    /// <summary>
    /// Builds a Graph API picture path with optional query parameters. For example, id "42" with
    /// width and height 111 gives friendQuery "&amp;width=111&amp;height=111" and the result
    /// "/42/picture?g&amp;width=111&amp;height=111". With no parameters it gives "/42/picture".
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null,
        string type = null, bool onlyURL = false)
    {
        var url = string.Format("/{0}/picture", facebookID);
        var friendQuery = width != null ? "&width=" + width.ToString() : "";
        friendQuery += height != null ? "&height=" + height.ToString() : "";
        friendQuery += type != null ? "&type=" + type : "";
        if (onlyURL)
        {
            friendQuery += "&redirect=false";
        }

        if (friendQuery != "")
        {
            url = url + "?g" + friendQuery;
        }

        Debug.Log(url);
        return url;
    }

    /// <summary>
    /// The tab index is the enum's int value minus one, so a state with value 1 shows index 0 and
    /// hides the rest. A state whose value matches no index hides every tab.
    /// </summary>
    private void ControllerActiveObject(ClanState _clanState)
    {
        for (int i = 0, count = listObjectMain.Count; i < count; i++)
        {
            if (i != (int)_clanState - 1)
            {
                listObjectMain[i].SetActive(false);
                listBtnMain[i].sprite = inActiveBtn;
            }
            else
            {
                listObjectMain[i].SetActive(true);
                listBtnMain[i].sprite = activeBtn;
            }
        }
    }

    public void ShowTopClan(List<Clan.ClanInfo> listClanInfor)
    {
        popupTopClan.gameObject.SetActive(true);
        popupTopClan.Show(listClanInfor);
    }

    public void ShowCreatClan()
    {
        popupCreatClan.gameObject.SetActive(true);
        popupCreatClan.Show();
    }

    /// <summary>
    /// Only the leader gets the edit popup; for other users a click only plays the sound.
    /// </summary>
    public void ShowEditClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (GAMESTATE.user_id == GAMESTATE.idLeader)
        {
            popupEditClan.gameObject.SetActive(true);
            popupEditClan.Show();
        }
    }

    public void ShowReward()
    {
        popupReward.gameObject.SetActive(true);
        popupReward.Show();
    }

    public void ShowShopClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        popupShop.gameObject.SetActive(true);
        popupShop.Show();
    }

    /// <summary>
    /// isDonate changes only through the bool donate-check callback. When it is false, the button
    /// is also switched off.
    /// </summary>
    public void ShowDonate()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if (isDonate)
        {
            popupDonate.gameObject.SetActive(true);
            popupDonate.Show();
        }
    }

    public void ShowClanPointReward()
    {
        popupClanPointReward.gameObject.SetActive(true);
        popupClanPointReward.Show();
    }

    public void ShowWhatIsclanPoint()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        popupWhatIsClanPoint.gameObject.SetActive(true);
        popupWhatIsClanPoint.Show();
    }

    public void ShowWhatIsclanGold()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        popupWhatIsClanGold.gameObject.SetActive(true);
        popupWhatIsClanGold.Show();
    }

    /// <summary>
    /// Shows the message in a confirm dialog with no callbacks.
    /// </summary>
    public void ShowDetail(string message)
    {
        ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(message, null, null);
    }

    /// <summary>
    /// An empty name shows a dialog and sends nothing. Otherwise the results reach
    /// RequestSearchClan(List), which hides the waiting popup. The string callbacks pass their text
    /// to UIWating.Hide.
    /// </summary>
    public void Search()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        string nameClan = nameSearch.text;
        if (string.IsNullOrEmpty(nameClan))
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(
                "You haven't entered Clan's name yet!",
                null, null);
        }
        else
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mSearchClan.Request(nameClan, RequestCreatClan, RequestCreatTopClan,
                RequestSearchClan);
        }
    }

    /// <summary>
    /// The server is asked only while listTopClan is empty. After the first non-empty result, later
    /// clicks show the cached list without a request.
    /// </summary>
    public void ReadTopClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);

        if (listTopClan.Count == 0)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mReadTopClan.Request(RequestCreatClan, RequestCreatTopClan, RequestGetTopClan);
        }
        else
        {
            ShowTopClan(listTopClan);
        }
    }

    /// <summary>
    /// Only these five fields are set on the new ClanInfo. Both outcomes go to RequestCreatClanNew,
    /// just as they do for CreatClan.
    /// </summary>
    public void EditClan(string name, string descripstion, int levelRequire, int feeJoin, int avatar)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        var clanInfo = new Clan.ClanInfo();
        clanInfo.description = descripstion;
        clanInfo.name = name;
        clanInfo.reqLevel = levelRequire;
        clanInfo.joinFee = feeJoin;
        clanInfo.avatar = avatar;
        DungRequestBehaviour.mEditClan.Request(clanInfo, RequestCreatClanNew, RequestCreatClanNew);
    }

    public void CreatClan(string name, string descripstion, int levelRequire, int feeJoin, int avatar)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        var clanInfo = new Clan.ClanInfo();
        clanInfo.description = descripstion;
        clanInfo.name = name;
        clanInfo.reqLevel = levelRequire;
        clanInfo.joinFee = feeJoin;
        clanInfo.avatar = avatar;
        DungRequestBehaviour.mCreatClan.Request(clanInfo, RequestCreatClanNew, RequestCreatClanNew);
    }

    /// <summary>
    /// Gold and level come from PlayerPrefs and default to 0. A cached list skips the request and
    /// goes straight to the list callback.
    /// </summary>
    public void FetchRamdomClan()
    {
        int gold = PlayerPrefs.GetInt("Gold", 0);
        int level = PlayerPrefs.GetInt("Level", 0);
        if (listClanFethRandom.Count == 0)
        {
            DungRequestBehaviour.mFetchRandomClan.Request(gold, level, RequestCreatClan, RequestCreatClan,
                RequesFethRandomClan);
        }
        else
        {
            RequesFethRandomClan(listClanFethRandom);
        }
    }

    #region Join Clan

    /// <summary>
    /// The gold check comes before the membership check, so a player in a clan without enough gold
    /// sees the gold dialog. Confirming that dialog opens the in-app purchase dialog.
    /// </summary>
    public void JoinClan(int feeJoin, int clanId)
    {
        if (GoldInapp.Instance.CheckGold(feeJoin))
        {
            Debug.Log("join");
            if (GAMESTATE.memberInfo.clanId != 0)
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(
                    "You need to leave your current Clan to join a new one", null,
                    null);
                return;
            }

            ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mAskJoinCLan.Request(feeJoin, clanId, RequestJoindClan, RequestJoindClan);
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
            {
                SingletonPopup<DialogInapp>.Instance.Show(0,true);

            });
        }
    }

    #endregion

    #region Donate

    public void DonateClan(int gold)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mDonateClan.Request(gold, RequestDonate, RequestDonate);
    }

    #endregion

    #region Leave Clan

    /// <summary>
    /// Three cases: a non-leader is asked to confirm leaving, a leader who is the only member
    /// (memberCount 1 or less) is asked to confirm deleting the clan, and a leader with other
    /// members is told to hand over leadership first and no request is sent.
    /// </summary>
    public void LeaveClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Debug.Log("leave");
        if (GAMESTATE.user_id != GAMESTATE.idLeader)
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(
                "Are you sure you want to leave your Clan? You have to wait 7 hours to join a new Clan", SureLeaveClan, null);
        }
        else
        {
            if (GAMESTATE.clanInfo.memberCount <= 1)
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(
                    "Are you sure you want to leave your Clan? You have to wait 7 hours to join a new Clan",
                    SureDeleteClan,
                    null);
            }
            else
            {
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(
                    "You need to transfer the leadership of your clan before your leave", null, null);
            }
        }
    }

    public void SureDeleteClan()
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mDeleteClan.Request(RequestLeaveClan, RequestLeaveClan);
    }

    public void SureLeaveClan()
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mLeaveClan.Request(RequestLeaveClan, RequestLeaveClan);
    }

    #endregion

    #region Commission

    /// <summary>
    /// No waiting popup is shown. On success, RequestCommission reloads the clan through InitClan.
    /// </summary>
    public void Commission(string idUserCommission)
    {
        DungRequestBehaviour.mRelinquishLeader.Request(idUserCommission, RequestCommission, RequestCreatClan);
    }

    #endregion

    #region Reward

    /// <summary>
    /// Follows checkReward: 0 opens the clan point reward popup, 1 sends the sign-in request, and 2
    /// reads the monthly reward history. On a sign-in success, 100 is added to both the member and
    /// clan totals and the labels are refreshed, so 1,250 points shows as 1,350. The button's
    /// parent is hidden on success and on failure.
    /// </summary>
    public void GetRewardClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Debug.Log("Reward" + checkReward);
        if (checkReward == 0)
        {
            ShowClanPointReward();
        }
        else if (checkReward == 1)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mAttendClan.Request((bool callback) =>
            {
                if (callback)
                {
                    ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("You've got 100 Clan Points");
                    GAMESTATE.memberInfo.point = GAMESTATE.memberInfo.point + 100;
                    GAMESTATE.clanInfo.clanPoint = GAMESTATE.clanInfo.clanPoint + 100;
                    UpdateClanPoint();
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("Error Occurred");
                    btnRewardClan.gameObject.transform.parent.gameObject.SetActive(false);
                }
            });
        }
        else if (checkReward == 2)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
            DungRequestBehaviour.mReadHistoryTopMember.Request(RequestCreatClan, RequestGetRewardClan,
                RequestGetRewardHistory);
        }
    }

    #endregion

    #region Top Member

    /// <summary>
    /// Unlike ReadTopClan, this does not cache, so each click sends a new request.
    /// </summary>
    public void ReadTopMember()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mReadTopMember.Request(RequestCreatClan, RequestTopMember, RequestTopMember);
    }

    #endregion

    #region List Ask Join Clan

    /// <summary>
    /// The join request list arrives in RequestFethJoinClan(List), which opens the list popup.
    /// </summary>
    public void GetListAskJoinClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mFetchJoinClan.Request(RequestCreatClan, RequestListAskJoinClan, RequestFethJoinClan);
    }

    /// <summary>
    /// Both outcomes go to the empty RequestCreatClan overloads, so this method changes nothing on
    /// screen.
    /// </summary>
    public void ApproveJoinClan(string reqId, bool decide)
    {
        DungRequestBehaviour.mApproveJoinClan.Request(reqId, decide, RequestCreatClan, RequestCreatClan);
    }

    #endregion

    #region Feth Event

    /// <summary>
    /// Passes the CheckClaimAccum(int) overload as the callback; the parameterless and int versions
    /// share a name and are told apart by signature.
    /// </summary>
    public void CheckClaimAccum()
    {
        DungRequestBehaviour.mCheckClaimAccum.Request(CheckClaimAccum);
    }

    /// <summary>
    /// Reloads the clan state through InitClan, which is the step every successful create, edit,
    /// leave and delete ends with.
    /// </summary>
    public void ReloadScene()
    {
        Singleton<DungRequestBehaviour>.Instance.InitClan();
    }

    #endregion

    /// <summary>
    /// The same method name is passed three times, and each callback type picks its own
    /// RequestListSentJoinClan overload.
    /// </summary>
    public void ListSentJoinClan()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ABIPlugins.SingletonPopup<UIWating>.Instance.Show();
        DungRequestBehaviour.mFethSentJoinClan.Request(RequestListSentJoinClan, RequestListSentJoinClan,
            RequestListSentJoinClan);
    }

    #region Request

    private void RequestListSentJoinClan(bool result)
    {
    }

    private void RequestListSentJoinClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }

    /// <summary>
    /// Opens the popup of join requests the player has sent, after hiding the waiting popup.
    /// </summary>
    private void RequestListSentJoinClan(List<Clan.JoinClanReq> result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        popupSentListAskJoinClan.gameObject.SetActive(true);
        popupSentListAskJoinClan.Show(result);
    }

    /// <summary>
    /// Refreshes only the two point labels. Gold labels are updated elsewhere.
    /// </summary>
    public void UpdateClanPoint()
    {
        clanPointInfor.text = GAMESTATE.clanInfo.clanPoint.ToString("N0");
        myClanPoint.text = GAMESTATE.memberInfo.point.ToString("N0");
    }

    /// <summary>
    /// On failure this only hides the waiting popup, so the create or edit popup stays open. On
    /// success the top popup is closed before the reload.
    /// </summary>
    private void RequestCreatClanNew(bool result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        if (result)
        {
            BackAction();
            Singleton<AnalysticManager>.Instance.CreateClan();
            ReloadScene();
        }
    }

    private void RequestCreatClanNew(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
        BackAction();
    }

    /// <summary>
    /// Empty callbacks for requests whose result this screen does not use.
    /// </summary>
    private void RequestCreatClan(bool result)
    {
    }

    private void RequestCreatClan(string result)
    {
    }

    private void RequestCreatTopClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }


    private void RequestGetRewardClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }


    private void RequestListAskJoinClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }


    private void RequestSearchClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }


    /// <summary>
    /// Switches off the donate button's Button component so it ignores clicks, without changing
    /// isDonate.
    /// </summary>
    private void RequestCheckDonateClan(string result)
    {
        btnDonate.image.sprite = inActiveBtn;
        btnDonate.gameObject.GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// Starts true, so donating is allowed until the donate check says otherwise.
    /// </summary>
    bool isDonate = true;

    /// <summary>
    /// false shows the donate sprite, switches the button off and fills donateCP as "100/100". true
    /// only sets the label to "0/100".
    /// </summary>
    private void RequestCheckDonateClan(bool result)
    {
        Debug.Log("CheckDonate" + result);
        isDonate = result;
        if (!result)
        {
            btnDonate.image.sprite = inActiveBtnDonate;
            btnDonate.gameObject.GetComponent<Button>().enabled = false;
            donateCP.text = "100/100";
        }
        else
        {
            donateCP.text = "0/100";
        }
    }


    /// <summary>
    /// Success reloads the clan state and logs the leave to analytics; this callback serves both
    /// leaving and deleting.
    /// </summary>
    private void RequestLeaveClan(bool result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        if (result)
        {
            ReloadScene();
            Singleton<AnalysticManager>.Instance.LeaveClan();
        }
    }

    private void CallBackLeaveClan(bool result)
    {
        if (result)
        {
            ReloadScene();
        }
    }

    private void RequestLeaveClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }


    private void RequestFethJoinClan(bool result)
    {
    }

    private void RequestFethJoinClan(int result)
    {
    }


    private void RequestCommission(bool result)
    {
        if (result)
        {
            Singleton<DungRequestBehaviour>.Instance.InitClan();
        }
    }


    private void RequestJoindClan(bool result)
    {
        if (result)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("Succesfully Sent");
        }
        else
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        }
    }

    private void RequestJoindClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }

    /// <summary>
    /// BackAction runs first, before the result is checked, which closes the top popup (the donate
    /// popup when it was opened last). Success adds 100 member points locally and rereads the gold
    /// label from GAMESTATE, then runs the donate check again, which can switch the button off.
    /// </summary>
    private void RequestDonate(bool result)
    {
        BackAction();
        if (result)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("You've got 100 Clan Points");
            Debug.Log(GAMESTATE.clanInfo.clanPoint);
            clanGoldInfor.text = GAMESTATE.clanInfo.clanGold.ToString("N0");
            GAMESTATE.memberInfo.point = GAMESTATE.memberInfo.point + 100;
            Debug.Log(GAMESTATE.clanInfo.clanPoint);
            UpdateClanPoint();
            DungRequestBehaviour.mCheckDonateClan.Request(RequestCheckDonateClan, RequestCreatClan);
        }
        else
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        }
    }

    /// <summary>
    /// Switches the donate button off with the donate sprite after passing the text to the waiting
    /// popup.
    /// </summary>
    private void RequestDonate(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
        btnDonate.image.sprite = inActiveBtnDonate;
        btnDonate.gameObject.GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// A non-empty result replaces the shown list. An empty one shows "Clan not found!" and keeps
    /// the previous results on screen.
    /// </summary>
    private void RequestSearchClan(List<Clan.ClanInfo> result)
    {
        Debug.Log("Count Search" + result.Count);
        if (result.Count > 0)
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();

            ListClanSearch.ResetListClan();
            ListClanSearch.ShowList(result);
        }
        else
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("Clan not found!");
        }
    }

    /// <summary>
    /// Caches the result so later ReadTopClan calls skip the request.
    /// </summary>
    private void RequestGetTopClan(List<Clan.ClanInfo> result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        listTopClan = result;
        ShowTopClan(result);
    }

    private void RequestGetTopClan(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }

    private void RequestTopMember(List<Clan.MemberInfo> result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        Debug.Log("Total user" + result.Count);
        popupTopMember.gameObject.SetActive(true);
        popupTopMember.Show(result);
    }

    private void RequestTopMember(string result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide(result);
    }

    private void RequestFethJoinClan(List<Clan.JoinClanReq> result)
    {
        ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
        popupListAskJoinClan.gameObject.SetActive(true);
        popupListAskJoinClan.Show(result);
    }

    /// <summary>
    /// Caches and shows the list. This request path uses no waiting popup.
    /// </summary>
    private void RequesFethRandomClan(List<Clan.ClanInfo> result)
    {
        listClanFethRandom = result;
        handleListFethClanRandom.ShowList(result);
    }

    private void RequestGetRewardHistory(List<Clan.MemberRewardHistory> result)
    {
        // An empty history and an entry from another month both give the same no-reward message
        // and stop the button's animator.
        if (result.Count > 0)
        {
            // The month and its year are compared, and only result[0] is checked, so the newest
            // entry is expected to come first.
            if (ItemManager.ConvertTimestampToUTCtime(result[0].time).Month ==
                TimeFromToGoogle.Instance.Now().Month &&
                ItemManager.ConvertTimestampToUTCtime(result[0].time).Year == TimeFromToGoogle.Instance.Now().Year)
            {
                ABIPlugins.SingletonPopup<UIWating>.Instance.Hide();
                popupReward.gameObject.SetActive(true);
                popupReward.Show(result[0]);
            }
            else
            {
                ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("Your Clan gets no rewards this month");
                btnRewardClan.gameObject.GetComponent<Animator>().enabled = false;
            }
        }
        else
        {
            ABIPlugins.SingletonPopup<UIWating>.Instance.Hide("Your Clan gets no rewards this month");
            btnRewardClan.gameObject.GetComponent<Animator>().enabled = false;
        }
    }

    /// <summary>
    /// Maps -1 to 0, so checkClaimAccum never holds -1. For example, 3 is stored as 3.
    /// </summary>
    private void CheckClaimAccum(int result)
    {
        if (result == -1)
        {
            checkClaimAccum = 0;
        }
        else
        {
            checkClaimAccum = result;
        }
    }

    /// <summary>
    /// Limits the entered level to half the player's level, using integer division. For example, at
    /// level 15 the limit is 7, so an input of "10" becomes "7". Text that doesn't parse counts as
    /// 0 and is left unchanged.
    /// </summary>
    private void CheckLevelRequired(InputField _inputField)
    {
        int level = PlayerPrefs.GetInt("Level", 0);
        int _value = 0;
        int.TryParse(_inputField.text, out _value);

        if (_value > (level / 2))
        {
            _inputField.text = (level / 2).ToString();
        }
    }

    #endregion
}
