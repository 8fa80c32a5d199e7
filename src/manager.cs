/*
 * Runs the event screen. It switches between the main, leaderboard, exchange and IAP panels and
 * tracks the open one in gamestatus, so Back or Escape can return to main or leave for the Home
 * scene. The event-coin balance Acoin is loaded from the PlayerPrefs key "coin" plus the event
 * name, raised by purchases and UpdateEventCoin, and pushed to each ExchangeAward by reload.
 * OnEnable picks the level view or the give-gift view from TimeEvent.status and then calls
 * MainEnable, which draws level progress capped at 20. Start checks the quest timer and sends the
 * stored score and level.
 */
using UnityEngine;

using UnityEngine.UI;
using System;


using Firebase.Analytics;
using Facebook.Unity;


/**
 * Đây là file manager của event.
 * */
public class Manager : Singleton<Manager>
{
    [Serializable]
    private enum GameStatus
    {
        Main,
        LeaderBoard,
        Exchange,
        Iap
    }

    /// <summary>
    /// In-memory event-coin balance; purchases and UpdateEventCoin also write it back to the "coin"
    /// plus event key, while reload only sets it without saving.
    /// </summary>
    [HideInInspector] public int Acoin;
    /// <summary>
    /// One (level reward, wave reward) pair per event level, read at index CurrentLevel-1, so it
    /// holds 20 entries for levels up to the cap of 20.
    /// </summary>
    [HideInInspector] public Vector2[] ListAward = new Vector2[20];
    /// <summary>
    /// Open panel; Back reads it to decide whether to close a panel or leave the scene.
    /// </summary>
    [SerializeField] private GameStatus gamestatus;

    public GameObject Main;
    public GameObject Exchange;
    public GameObject Leadboard;
    public GameObject Levelframe;
    public GameObject GiveGift;
    public GameObject Iap;

    public Text framecoin;
    public Text GiftCoin;
    public Text GifCrystal;
    public Text Title;
    public Text[] pricepack;

    private string levelevent;
    /// <summary>
    /// Product ids in price order; pricepack slot i shows the price of skuPack[i], and inappp maps
    /// coin amounts to them in the same order.
    /// </summary>
    private string[] skuPack = new string[] { "ecoin199", "ecoin499", "ecoin999", "ecoin1999", "ecoin4999" };
    /// <summary>
    /// Rank rewards read at rank - 1 by OnEnable and ClamGiveEvent: rank 1 gets 100000 gold and 100
    /// crystals, and rank 20 gets 1000 and 1. Both arrays hold 20 entries, so rank must be 1 to 20.
    /// </summary>
    private int[] goldReward = new int[] { 100000, 50000, 30000, 20000, 15000, 10000, 9000, 8000, 7000, 6000, 5000, 5000, 4000, 4000, 3000, 3000, 2000, 2000, 1000, 1000 };
    private int[] crystalReward = new int[] { 100, 50, 30, 20, 15, 10, 9, 8, 7, 6, 5, 5, 4, 4, 3, 3, 2, 2, 1, 1 };
    private int CurrentLevel;
    private GameObject soundclick;

    public Image levelframe;
    public Text ProcessGame;

    public Text RewardLevel;
    public Text RewardWave;

    public GameObject fxEvent;

    public TopEvent[] topeventleader;
    public TopEvent[] topeventMain = new TopEvent[3];
    public TopEvent user;
    public ExchangeAward[] exchange;
    /// <summary>
    /// Quest wait end time and the time left until it, both set by CheckAvaiableQuest.
    /// </summary>
    DateTime timeWaittingQuest;
    TimeSpan countWaitting;

    static Action<bool> bsm;

    void OnEnable()
    {
        ABIPlugins.CrossAdsManager.Instance.HideFloatAds();
        // levelevent is read only here and later shown as the user's level in LeaderBoardEnable.
        levelevent = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent).ToString();
        Acoin = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent);
        Debug.Log(TimeEvent.status + "sTatus" + GAMESTATE.CheckClamGive);

        // Status 2 shows the level frame and status 3 the give-gift panel; other values leave both
        // panels as they were.
        if (TimeEvent.status == 2)
        {
            GiveGift.SetActive(false);
            Levelframe.SetActive(true);
        }
        else if (TimeEvent.status == 3)
        {
            GiveGift.SetActive(true);
            Levelframe.SetActive(false);
            // CheckClamGive picks the gift view: 1 shows the rank reward amounts, 2 is what
            // ClamGiveEvent sets after a claim, and 0 shows only the good-luck title. Other values
            // leave the texts unchanged.
            if (GAMESTATE.CheckClamGive == 0)
            {
                GifCrystal.gameObject.SetActive(false);
                GiftCoin.gameObject.SetActive(false);
				Title.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("ev_goodluck");
            }
            else if (GAMESTATE.CheckClamGive == 1)
            {
                Debug.Log(GAMESTATE.rank + "");
                // For example, rank 3 shows 30000 gold and 30 crystals.
                GiftCoin.text = goldReward[GAMESTATE.rank - 1].ToString();
                GifCrystal.text = crystalReward[GAMESTATE.rank - 1].ToString();
				Title.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("title_reward");
            }
			else if (GAMESTATE.CheckClamGive == 2) 
            {
                GifCrystal.gameObject.SetActive(false);
                GiftCoin.gameObject.SetActive(false);
				Title.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("ev_givegift");
            }
        }
        MainEnable();
    }

    void Start()
    {
        CheckAvaiableQuest();

        if (GameObject.Find("SoundClick") != null)
        {
            soundclick = GameObject.Find("SoundClick");
        }
        Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU2, true);

        // With nothing stored, both the score and the level sent are 0.
        int myScore = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent);
        int nowLv = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent);
        DungRequestBehaviour.mPushEvent.Requestt(myScore, nowLv);
    }

    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }

    }
    /// <summary>
    /// From Main, Back leaves for Home; from any other panel it returns to Main and turns fxEvent
    /// back on. Leaving Exchange re-reads Acoin from PlayerPrefs, which replaces any value that
    /// reload set without saving.
    /// </summary>
    public void Back()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        switch (gamestatus)
        {
            case GameStatus.Main:
                Singleton<WaitScene>.Instance.LoadScene("Home");
                break;
            case GameStatus.Exchange:
                gamestatus = GameStatus.Main;
                Acoin = PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent);
                Main.SetActive(true);
                Exchange.SetActive(false);
                fxEvent.SetActive(true);
                break;
            case GameStatus.LeaderBoard:
                gamestatus = GameStatus.Main;
                Leadboard.SetActive(false);
                fxEvent.SetActive(true);
                Main.SetActive(true);
                break;
            case GameStatus.Iap:
                gamestatus = GameStatus.Main;
                Iap.SetActive(false);
                Main.SetActive(true);
                fxEvent.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Marks the reward claimed by setting CheckClamGive to 2 and hiding the amounts, sends the
    /// claim request, and credits gold and crystals directly without waiting for the request. Rank
    /// 2, for example, credits 50000 gold and 50 crystals.
    /// </summary>
    public void ClamGiveEvent()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        GifCrystal.gameObject.SetActive(false);
        GiftCoin.gameObject.SetActive(false);
		Title.text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue("ev_givegift");
        GAMESTATE.CheckClamGive = 2;
        DungRequestBehaviour.clamAwardEvent.RequestAwardEvent((callback) => {
        });

        Singleton<GoldInapp>.Instance.UpdateGold(goldReward[GAMESTATE.rank - 1], CollectGold.Event);
        Singleton<GoldInapp>.Instance.UpdateCrystal(crystalReward[GAMESTATE.rank - 1], CollectCrystal.Event);
    }
    public void OnpenIap()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        gamestatus = GameStatus.Iap;
        Main.SetActive(false);
        Exchange.SetActive(false);
        Leadboard.SetActive(false);
        Iap.SetActive(true);
        fxEvent.SetActive(false);
        // Loops over pricepack but indexes skuPack, so pricepack must not be longer than the five
        // ids; a null price keeps the slot's existing text.
        for (int i = 0; i < pricepack.Length; i++)
        {
            if (Singleton<InAppManager>.Instance.GetPrice(skuPack[i]) != null)
            {
                pricepack[i].text = Singleton<InAppManager>.Instance.GetPrice(skuPack[i]);
            }

        }

    }
    /// <summary>
    /// Maps the coin amount to a product: 400, 2000, 5000, 12000 and 40000 go to the five packs in
    /// order, and any other amount returns without buying. On success the amount is added to Acoin
    /// and saved, so 1000 coins plus the 2000 pack stores 3000. On failure a payment-fail dialog
    /// shows and nothing is credited.
    /// </summary>
    public void inappp(int acoin)
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);

        string packnname;
        Text price;
        if (acoin == 400)
        {
            packnname = "ecoin199";
            price = pricepack[0];
        }
        else if (acoin == 2000)
        {
            packnname = "ecoin499";
            price = pricepack[1];
        }
        else if (acoin == 5000)
        {
            packnname = "ecoin999";
            price = pricepack[2];
        }
        else if (acoin == 12000)
        {
            packnname = "ecoin1999";
            price = pricepack[3];
        }
        else if (acoin == 40000)
        {
            packnname = "ecoin4999";
            price = pricepack[4];
        }
        else
        {
            return;
        }

        Singleton<InAppManager>.Instance.PurchaseProduct(packnname, 100, IapStatus.Event, (succsess) =>
       {
           if (succsess.success)
           {
               this.Acoin = this.Acoin + acoin;
               PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, this.Acoin);
               framecoin.text = Acoin.ToString();

               FirebaseAnalytics.LogEvent("IappEvent" + packnname, "Play_Event", 0);
           }
           else
           {
               ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_payment_fail), null, null, string.Empty);
           }
       });
    }

    public void ButtonGiveGift()
    {
        PlayerPrefs.SetInt("CheckEvent", 1);
        GAMESTATE.awardevent = null;
    }
    public void MainEnable()
    {
        framecoin.text = Acoin.ToString();
        gamestatus = GameStatus.Main;
        // The level defaults to 1 when none is stored, and levels above 20 show as 20. Level 7,
        // for example, gives fill 0.35, the text "7/20" and rewards from ListAward[6].
        CurrentLevel = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent, 1);
        if (CurrentLevel > 20)
            CurrentLevel = 20;
        levelframe.fillAmount = CurrentLevel / 20f;
        ProcessGame.text = CurrentLevel.ToString() + "/20";

        RewardLevel.text = ListAward[CurrentLevel - 1].x.ToString();
        RewardWave.text = ListAward[CurrentLevel - 1].y.ToString();

        Debug.Log(GAMESTATE.EV.Count);
        // Turns on one top entry per leaderboard record, at most three; entries beyond the count
        // keep their current active state.
        for (int i = 0; i < 3; i++)
        {

            if (i < GAMESTATE.EV.Count)
            {
                topeventMain[i].gameObject.SetActive(true);
            }
        }

    }
    public void StartEventGame()
    {
        // GameManager.levelScene gets the stored level without the cap of 20 that CurrentLevel
        // has.
        Singleton<AnalysticManager>.Instance.PlayEvent(CurrentLevel);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        GameManager.levelScene = PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent, 1);
        Singleton<WaitScene>.Instance.LoadScene("LoadingEvent");
    }
    public void ButtonLeaderBoard()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        gamestatus = GameStatus.LeaderBoard;
        Leadboard.SetActive(true);
        Main.SetActive(false);
        Exchange.SetActive(false);
        Iap.SetActive(false);
        LeaderBoardEnable();

        fxEvent.SetActive(false);
    }
    public void ButtonExchange()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        gamestatus = GameStatus.Exchange;
        Leadboard.SetActive(false);
        Main.SetActive(false);
        Iap.SetActive(false);
        Exchange.SetActive(true);
        ExchangeEnable();
        fxEvent.SetActive(false);
    }
    public void LeaderBoardEnable()
    {
        //********* LeaderBoard //*********//
        int count = GAMESTATE.EV.Count;
        // At most 50 rows are enabled, one per record in GAMESTATE.EV.
        for (int i = 0; i < 50; i++)
        {

            if (i < count)
            {
                topeventleader[i].gameObject.SetActive(true);
            }
        }

        user.Name.text = GAMESTATE.name;
        user.Acoin.text = Acoin.ToString();
        user.Level.text = levelevent;
        // Builds the avatar sprite from the 100 by 100 region at the texture's origin, so
        // GAMESTATE.avatar must be at least that size.
        user.Avatar.sprite = Sprite.Create(GAMESTATE.avatar, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

    }

    public void ExchangeEnable()
    {
        Debug.Log(Acoin);
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        for (int i = 0, count = exchange.Length; i < count; i++)
        {
            exchange[i].currentAcoin = Acoin;
        }

        // reload sets currentAcoin again and calls review on each item so that every item redraws
        // for the current balance.
        reload(Acoin);
    }

    /// <summary>
    /// The parameter shadows the field, so this.Acoin takes the passed balance. The balance is
    /// shown and pushed to every exchange item but not written to PlayerPrefs.
    /// </summary>
    public void reload(int Acoin)
    {
        this.Acoin = Acoin;
        framecoin.text = Acoin.ToString();
        for (int i = 0, count = exchange.Length; i < count; i++)
        {
            exchange[i].currentAcoin = Acoin;
            exchange[i].review();
        }
    }

    /// <summary>
    /// Adds acoin, so a negative value subtracts, and saves the new balance at once.
    /// </summary>
    public void UpdateEventCoin(int acoin)
    {
        Acoin += acoin;
        PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, Acoin);
        this.framecoin.text = Acoin.ToString();
    }

    /// <summary>
    /// Reads the saved quest wait end time, defaulting to now, and subtracts now. A stored time 90
    /// seconds ahead leaves 90 and marks quests unavailable, while a past time or no stored time
    /// makes them available.
    /// </summary>
    public void CheckAvaiableQuest()
    {
        timeWaittingQuest = Singleton<ItemManager>.Instance.ReadTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now());
        countWaitting = timeWaittingQuest - Singleton<TimeFromToGoogle>.Instance.Now();
        if (countWaitting.TotalSeconds > 0)
        {
            ItemManager.isQuestAvaiable = false;
        }
        else
        {
            ItemManager.isQuestAvaiable = true;
        }
    }
}
