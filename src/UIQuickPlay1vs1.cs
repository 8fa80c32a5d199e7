/*
 * Shows a popup for starting or creating a two-player PvP match with a gold or crystal stake, and
 * picks one of two button layouts by combat power. Show rebinds every stake button on each call. A
 * click then either asks the balancing request for a room index and starts quick play, or builds a
 * room code from the stake and creates a room. Both click handlers check, in order, the saved
 * level, the connection and the balance, and a low balance hides the popup and offers the shop.
 * Room filters come from the returned index or from a combat power range, and low ranges must
 * confirm a recommend-CP dialog before the match starts.
 */
using System;
using ABIPlugins;
using AbiClientLib;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class UIQuickPlay1vs1 : SingletonPopup<UIQuickPlay1vs1>
{
    /// <summary>
    /// Slot transforms shared by both button groups; the group at index i is moved onto slot i when
    /// it is shown.
    /// </summary>
    public Transform[] groupPositions;

    public Transform[] group1Buttons;
    public Transform[] group2Buttons;
    /// <summary>
    /// Panel holding the stake buttons; it and groupHelp are always toggled in opposite states by
    /// the help and OK buttons.
    /// </summary>
    public GameObject groupButton;
    public GameObject groupHelp;

    public Button btnHelpOK;
    public Button btnClose;

    public Button btnGold20k;
	public Button btnGold1000;
    public Button btnGold3000;
    public Button btnGold5000;

    public Button btnCrystal4, btnCrystal7;
	
	public Button btnHelp;

    public Text txtTittle;
    /// <summary>
    /// Crystal stake for the full-skill mode: it needs 200000 combat power, sets
    /// ItemManager.isPvpFullSkill and uses the fixed room filter 10000.
    /// </summary>
    public const int PVP_CRAZY_CRYSTAL = 7;

    /// <summary>
    /// Only the close, help and OK buttons are bound here; the stake buttons are bound in Show
    /// because their handlers depend on isCreate.
    /// </summary>
    void Start()
    {
        btnClose.onClick.AddListener(() => { ClickClose(); });
        btnHelp.onClick.AddListener(() => { ClickHelpPvPCrazy(); });
        btnHelpOK.onClick.AddListener(()=>{ OnClickHelpOK();});
    }

    public void Show(bool isCreate)
    {
        // Below 70000 combat power the group 1 layout is shown; at 70000 or more, group 2.
        if(ItemManager.combatPower < 70000)
        {
            ShowGroup1Button();
        }
        else{
            ShowGroup2Button();
        }

        // Listeners are cleared before rebinding because Show can run many times on the same
        // popup; without this each Show would stack another handler and one click would start
        // several matches.
        btnGold1000.onClick.RemoveAllListeners();
        btnGold3000.onClick.RemoveAllListeners();
        btnGold5000.onClick.RemoveAllListeners();
        btnGold20k.onClick.RemoveAllListeners();
        btnCrystal4.onClick.RemoveAllListeners();
        btnCrystal7.onClick.RemoveAllListeners();

        // With isCreate false the handlers take the quick play path and the title reads quick
        // play; with true they take the room-code path and the title reads create room.
        if(!isCreate){
            btnGold1000.onClick.AddListener(() => { ClickGoldQuickPlay(1000); });
            btnGold3000.onClick.AddListener(() => { ClickGoldQuickPlay(3000); });
            btnGold5000.onClick.AddListener(() => { ClickGoldQuickPlay(10000); });
            btnGold20k.onClick.AddListener(() => { ClickGoldQuickPlay(20000); });
            btnCrystal4.onClick.AddListener(()=>{ ClickOnlineCrystal(4); });
            btnCrystal7.onClick.AddListener(()=>{ ClickOnlineCrystal(7); });

            txtTittle.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
        }
        else{
            btnGold1000.onClick.AddListener(() => { ClickGoldQuickPlay(1000, true); });
            btnGold3000.onClick.AddListener(() => { ClickGoldQuickPlay(3000, true); });
            btnGold5000.onClick.AddListener(() => { ClickGoldQuickPlay(10000, true); });
            btnGold20k.onClick.AddListener(() => { ClickGoldQuickPlay(20000, true); });
            btnCrystal4.onClick.AddListener(()=>{ ClickOnlineCrystal(4, true); });
            btnCrystal7.onClick.AddListener(()=>{ ClickOnlineCrystal(7, true); });

            txtTittle.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.btn_create_room);
        }

        base.Show(null, true);

    }

    /// <summary>
    /// Packs match settings into a PvPGameConfig; every caller in this class passes maxPlayer 2,
    /// and only the create-room paths set a password, which is the room code as a string.
    /// </summary>
    public static PvPGameConfig CreateGameConfig(int maxPlayer, int bet, BetType betType, int[] roomFilters, string pasword = "")
    {
        return new PvPGameConfig
        {
            roomFilters = roomFilters, 
            maxPlayer = maxPlayer,
            bet = bet,
            betType = betType,
            password = pasword
        };
    }

    void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }

    void ClickHelpPvPCrazy()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupHelp.SetActive(true);
        groupButton.SetActive(false);
    }

    #region Process

    /// <summary>
    /// Shows a server message in a confirm dialog; if an action link is also given, confirming
    /// opens it with Application.OpenURL. An empty msg shows nothing.
    /// </summary>
    public static void HandlerMessage(string msg, string actionLink)
    {   
        if(!string.IsNullOrEmpty(msg)){
                if(!string.IsNullOrEmpty(actionLink)){
                    DialogConfirm.Instance.Show(msg, delegate{ Application.OpenURL(actionLink); });
                }
                else{
                    DialogConfirm.Instance.Show(msg);
                }
            return;
        }
    }

	/// <summary>
	/// Level and connection checks return before gold is checked, and the PvP1Played flag and
	/// difficulty reset happen only after CheckGold passes. On the quick play path the match starts
	/// later inside the request callback, while the PlayMode analytics call at the end runs at
	/// once.
	/// </summary>
	private void ClickGoldQuickPlay(int gold, bool isCreate = false) {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(PlayerPrefs.GetInt("Level") < 5)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
            return;
        }

        if(!RoomManager.CheckConnection()){
            return;
        }
        if(Singleton<GoldInapp>.Instance.CheckGold(gold))
        {
            PlayerPrefs.SetInt("PvP1Played", 1);

            GameManager.difficultLevelCampaign = 0;

            if(!isCreate){
                // Computed before the request so the callback captures this value, not one taken
                // when the response arrives.
                int cpRange = (int)RoomManager.CalcCPRange();
                Singleton<RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs1.Request(ItemManager.combatPower, 1, gold, BetType.Gold, 2, string.Empty, delegate(int returnIndex, string msg, string actionLink) {
                    if(!string.IsNullOrEmpty(msg)){
                        HandlerMessage(msg, actionLink);
                        return;
                    }

                    Singleton<AnalysticManager>.Instance.PlayModePVP2(cpRange);   

                    // A returnIndex of -1 means the request named no room; any other value becomes
                    // the only room filter.
                    if(returnIndex != -1)
                    {
                        int[] roomFilters = new int[] { returnIndex };

                        // check cp neu bet > 5000
                        if(gold > 5000 && cpRange < 3){
                            cpRange = 3;
                            // The popup hides first, then the recommend-CP dialog shows threshold
                            // combatPowerPvPRanges[2], and quick play starts only if the player
                            // confirms. Example: gold 20000 with cpRange 1 gives the prompt, then
                            // a match filtered by returnIndex.
                            Hide(delegate {
                                ShowRecommendCP(delegate {
                                    PvPGameConfig gameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                                    PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
                                }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[2]);
                            });
                        }
                        else{
                            PvPGameConfig gameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                            PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
                            Hide();
                        }
                    }
                    else{
                        // With no room index the filters come from the player's own range; the
                        // stake branch below raises the range to 3 and recomputes them, so a
                        // cpRange 1 player betting 10000 searches range 3 rooms.
                        int[] roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);

                        // check cp neu bet > 5000
                        if(gold > 5000 && cpRange < 3){
                            cpRange = 3;
                            roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);
                            Hide(delegate {
                                ShowRecommendCP(delegate {
                                    PvPGameConfig gameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                                    PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
                                }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[2]);
                            });
                        }
                        else{
                            PvPGameConfig gameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters);
                            PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
                            Hide();
                        }
                    }
                });
            }
            else{
                // The create-room path skips the balance request: the room code is derived from
                // the stake and used as the password, and filters come from the current CP range.
                int roomCode = RoomCodeFactory.CoinToRoomCode(gold);
                int[] roomFilters = RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange());
                PvPGameConfig gameConfig = CreateGameConfig(2, gold, BetType.Gold, roomFilters, roomCode.ToString());
                PvPGameFlowHandler.Instance.CreateRoomWithCode(gameConfig);
                Hide();
            }

            // Logged for both paths as soon as the gold check passes, before any quick play
            // callback has run.
            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP2);
        }
        else{
            // With too little gold the popup hides first; confirming the dialog then calls
            // DialogInapp.Show(0, true).
            Hide(delegate {
                DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_gold"), delegate {
                    DialogInapp.Instance.Show(0, true);
                });
            });
        }
	}

    /// <summary>
    /// The callback runs only when the player confirms; declining starts no match. recommendedCP
    /// fills the localized message.
    /// </summary>
    void ShowRecommendCP(Action yesCallback, int recommendedCP)
    {
        string msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_recommend_cp, recommendedCP);
        DialogConfirm.Instance.Show(msg, delegate{
            if(yesCallback != null) yesCallback();
        });
    }

    /// <summary>
    /// Starts crystal quick play with a single room filter; below cpRange 4 it first asks for
    /// confirmation with threshold combatPowerPvPRanges[3]. It does not hide the popup; its callers
    /// call Hide right after it.
    /// </summary>
    void PlayPVP(int crystal, int roomFilter)
    {
        int[] roomFilters = new int[] { roomFilter };

        int cpRange = (int)RoomManager.CalcCPRange();
        if(cpRange < 4)
        {
            ShowRecommendCP(delegate {
                PvPGameConfig gameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
                PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
            }, (int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[3]);
        }
        else{
            PvPGameConfig gameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
            PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
        }
    }

	/// <summary>
	/// Same check order as the gold handler, plus a combat power check for the crazy stake, which
	/// also sets full-skill mode and calls DisableSkinSuperLeague before any match starts.
	/// </summary>
	void ClickOnlineCrystal(int crystal, bool isCreate = false){
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        if(PlayerPrefs.GetInt("Level") < 5)
        {
            DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
            return;
        }

        if(!RoomManager.CheckConnection()){
            return;
        }

        if(Singleton<GoldInapp>.Instance.CheckCrystal(crystal))
        {
            if(crystal == PVP_CRAZY_CRYSTAL){
                if(ItemManager.combatPower < 200000)
                {
                    string msg = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 200000);
                    DialogConfirm.Instance.Show(string.Format(msg, 200000));
                    return;
                }
                // The create-room branch below reads this flag to replace its filters with 10000.
                ItemManager.isPvpFullSkill = true;
                ItemManager.DisableSkinSuperLeague();
            }

            PlayerPrefs.SetInt("PvP1Played", 1);

            GameManager.difficultLevelCampaign = 0;

            if(!isCreate){
                // The crazy stake skips the balance request and uses filter 10000 directly.
                if(crystal == PVP_CRAZY_CRYSTAL){
                    PlayPVP(crystal ,10000);
                    Hide();
                }
                else{
                    Singleton<RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs1.Request(ItemManager.combatPower, 1, crystal, BetType.Crystal, 2, string.Empty, delegate(int returnIndex, string msg, string actionLink) {
                    if(!string.IsNullOrEmpty(msg)){
                        HandlerMessage(msg, actionLink);
                        return;
                    }

                        // Unlike the gold path, the range is computed inside the callback, so it
                        // reflects combat power when the response arrives.
                        int cpRange = (int)RoomManager.CalcCPRange();

                        // track pvpmode
                        Singleton<AnalysticManager>.Instance.PlayModePVP2(cpRange);   

                        if(returnIndex != -1)
                        {
                            PlayPVP(crystal, returnIndex);
                            Hide();
                        }
                        else{
                            int[] roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);

                            // Crystal stakes expect range 4: below it the filters are recomputed
                            // for range 4 and the match waits for confirmation. Example: cpRange 2
                            // gives range 4 filters and a prompt with combatPowerPvPRanges[3].
                            if(cpRange < 4)
                            {
                                cpRange = 4;
                                roomFilters = RoomManager.CalcDevideCPRange(true, cpRange);
                                // Unlike the gold path, this prompt is shown without hiding the
                                // popup first; the popup hides once the player accepts.
                                ShowRecommendCP(delegate {
                                    PvPGameConfig gameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
                                    PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
                                    Hide();
                                },(int)CrossAdsManager.Instance.Config.combatPowerPvPRanges[3]);
                            }
                            else{
                                PvPGameConfig gameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters);
                                PvPGameFlowHandler.Instance.QuickPlay(gameConfig);
                                Hide();
                            }
                        }
                    });
                }
            }
            else{
                int roomCode = RoomCodeFactory.CoinToRoomCode(crystal);
                int[] roomFilters = RoomManager.CalcDevideCPRange(true, (int)RoomManager.CalcCPRange());

                // When full-skill mode is set, filter 10000 replaces the range filters, matching
                // the filter the crazy quick play path uses.
                if(ItemManager.isPvpFullSkill)
                {
                    roomFilters = new int[] {10000};
                }
                PvPGameConfig gameConfig = CreateGameConfig(2, crystal, BetType.Crystal, roomFilters, roomCode.ToString());
                PvPGameFlowHandler.Instance.CreateRoomWithCode(gameConfig);
                Hide();
            }

            Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP2);
        }
        else{
            Hide(delegate {
                DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_crystal"), delegate {
                    DialogInapp.Instance.Show(3, true);
                 });
             });
        }
	}

    #endregion

    public void ShowGroup1Button()
    {
        // groupPositions must have at least as many entries as group1Buttons, or this throws.
        // The other group's buttons are hidden first, as the groups share the same slots.
        foreach(Transform button in group2Buttons) button.gameObject.SetActive(false);
        for(int i = 0; i < group1Buttons.Length; i++)
        {
            group1Buttons[i].position = groupPositions[i].position;
            group1Buttons[i].gameObject.SetActive(true); 
        }

    }

    /// <summary>
    /// Mirror of ShowGroup1Button: group 1 is hidden and each group 2 button is placed on the slot
    /// with the same index, so groupPositions must be at least as long as group2Buttons.
    /// </summary>
    public void ShowGroup2Button()
    {
        foreach(Transform button in group1Buttons) button.gameObject.SetActive(false);
        for(int i = 0; i < group2Buttons.Length; i++)
        {
            group2Buttons[i].position = groupPositions[i].position;
            group2Buttons[i].gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Restores the button panel that the help button hid.
    /// </summary>
    public void OnClickHelpOK(){
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        groupHelp.SetActive(false);
        groupButton.SetActive(true);
    }

    /// <summary>
    /// Same gold shortfall dialog as the one in ClickGoldQuickPlay, but shown without hiding the
    /// popup first.
    /// </summary>
    private static void ShowNotEnoughGold(){
        
        DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_gold"), delegate {
            DialogInapp.Instance.Show(0, true);
        });
    }

    /// <summary>
    /// Crystal counterpart of ShowNotEnoughGold; confirming calls DialogInapp.Show(3, true), as the
    /// crystal handler does.
    /// </summary>
    private static void ShowNotEnoughKc(){
        DialogConfirm.Instance.Show(LocalizationManager.Instance.GetLocalizedValue("msg_not_enough_crystal"), delegate {
            DialogInapp.Instance.Show(3, true);
        });
    }
}
