/*
 * Offers a post-round gold reward behind a rewarded video. Show loads remote-config values for the
 * player's group, derives the base gold, and, once the stored cooldown has passed, reveals either
 * the double button or the random bonus button. A click registers the matching completion
 * coroutine with the configured ad network and plays a video. That coroutine grants the reward and
 * calls SetTime, which stores the next offer time. BonusGoldDone reads the range and crystal
 * chance that Show and GetGoldBonus computed, so Show must run before a click.
 */
using System.Collections;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIDoubleGold : MonoBehaviour {
    public Text txtDoubleGold;
    public Text txtBonusGold;
    public Text txtBonusCrystal;
    public Button btnDouble;
    public Button btnBonus;
    public GameObject objCrystal;
    int gold = 0;
    int minGold;
    int maxGold;
    int finalMaxGold;
    int finalMinGold;
    /// <summary>
    /// Cap on the base gold. Show also offers the bonus instead of doubling once goldMake reaches
    /// this value.
    /// </summary>
    int maxBonus = 5000;
    int secondReset = 300;
    System.DateTime timeResetVideo;
    System.TimeSpan timeRemain;
    int goldIndex;
    float percentCrystal;
    int rateCrystal;
    bool isHaveCrystal = false;
    public void Show()
    {
        secondReset = ABIPlugins.CrossAdsManager.Instance.Config.timeDelayVideoDoubleGold;
        if (TSingleton<GameContext>.Instance.isTutorial) {
            return;
        }
        if (TSingleton<FBRemoteConfigManager>.Instance.IsSpendUserGroup()) {
            goldIndex = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.spend_users_gold_index);
            // The remote value is a fraction scaled to a percentage: 0.2 becomes 20, which
            // BonusGoldDone compares with a roll of 1 to 100.
            percentCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetFloatValue(RemoteConfigKey.spend_users_get_crystal_percent) * 100;
            rateCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.spend_users_get_crystal_downrate);
        }
        else {
            goldIndex = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.not_spend_users_gold_index);
            percentCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetFloatValue(RemoteConfigKey.not_spend_users_get_crystal_percent) * 100;
            rateCrystal = TSingleton<FBRemoteConfigManager>.Instance.GetIntValue(RemoteConfigKey.not_spend_users_get_crystal_downrate);
        }
        GetMinGoldCurrentLV();
        timeResetVideo = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownDoubleGold", Singleton<TimeFromToGoogle>.Instance.Now());
        timeRemain = timeResetVideo - Singleton<TimeFromToGoogle>.Instance.Now();
        // No button is revealed while the time that SetTime stored is still ahead.
        if (timeRemain.TotalSeconds <= 0) {
            if (PlayerPrefs.GetInt("x2Gold") == 1) {
                GetGoldBonus();
                btnBonus.gameObject.SetActive(true);
                btnBonus.onClick.AddListener(() => {
                    ClickBonusGold();
                });
            }
            else {
                // Doubling is offered only when goldMake lies strictly between the base gold and
                // maxBonus. With gold 600, a goldMake of 1200 gets the double button, while 400 or
                // 6000 gets the bonus.
                if (GameManager.goldMake >= maxBonus || GameManager.goldMake <= gold) {
                    Singleton<AnalysticManager>.Instance.ShowBonus();
                    GetGoldBonus();
                    btnBonus.gameObject.SetActive(true);
                    btnBonus.onClick.AddListener(() => {
                        ClickBonusGold();
                    });
                }
                else {
                    Singleton<AnalysticManager>.Instance.ShowDoubleGold();
                    GetGoldDouble();
                    btnDouble.gameObject.SetActive(true);
                    btnDouble.onClick.AddListener(() => {
                        ClickDoubleGold();
                    });
                }
            }

        }
    }
    void GetMinGoldCurrentLV() {
        EndGameGoldManager endGameGoldManager = new EndGameGoldManager();
        // A level reward of 150 with goldIndex 2 gives 150 * 2 * 2 = 600, and a goldIndex of 0
        // counts as 1.
        int gold = endGameGoldManager.LevelToGoldReward(GameManager.levelScene, 0, 10) * 2;
        if (goldIndex == 0) {
            goldIndex = 1;
        }
        this.gold = gold * goldIndex;
    }
    void GetGoldDouble() {
        // Raises the round's gold to at least the base gold, which makes it the amount
        // DoubleGoldDone pays.
        if (GameManager.goldMake <= gold) {
            GameManager.goldMake = gold;
        }

        txtDoubleGold.text = "+" + GameManager.goldMake.ToString("n0");
    }
    void GetGoldBonus()
    {
        if (gold >= maxBonus)
        {
            gold = maxBonus;
            this.maxGold = maxBonus;
        }

        // Builds a ±30% range and cuts both ends to whole hundreds: gold 600 gives 780 and 420, so
        // finalMaxGold is 700 and finalMinGold is 400. The text shows the top of the range.
        this.maxGold = this.gold + (int)(this.gold * 0.3f);
        this.minGold = this.gold - (int)(this.gold * 0.3f);
        finalMinGold = (minGold / 100) * 100;
        finalMaxGold = (maxGold / 100) * 100;
        // Gold 50 gives 65 and 35, which both round to 0, so the top is moved to 100.
        if (finalMinGold == finalMaxGold)
        {
            finalMaxGold = finalMinGold + 100;
        }
        txtBonusGold.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_upto_gold, this.finalMaxGold.ToString("n0"));
        // The crystal hint is only ever hidden here. That happens when a crystal was already
        // received and the down-rate is 0, when the chance is 0, or after two crystals have been
        // received.
        if(Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() != 0 && rateCrystal == 0)
        {
            objCrystal.SetActive(false);
        }

        if (percentCrystal == 0)
        {
            objCrystal.SetActive(false);
        }
        else
        {
            if (Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() < 2)
            {
                txtBonusCrystal.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_drop, percentCrystal);
            }
            else
            {
                objCrystal.SetActive(false);
            }
        }
    }
    void ClickDoubleGold() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickDoubleGold();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        // Calling DoubleGoldDone() only builds the iterator; its body runs when the ad manager
        // steps it. If typeAds is neither network, no video is shown and nothing is granted.
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE) {
            Singleton<IronSourceManager>.Instance.AddAction(DoubleGoldDone());
            Singleton<IronSourceManager>.Instance.ShowVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB) {
            Singleton<AdmobManager>.Instance.AddAction(DoubleGoldDone());
            Singleton<AdmobManager>.Instance.ShowVideo();
        }
    }
    void ClickBonusGold() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<AnalysticManager>.Instance.ClickBonus();
        Singleton<ItemManager>.Instance.SetCountClickVideoReward();
        if (ItemManager.typeAds == ItemManager.TypeAds.IRONSOURCE) {
            Singleton<IronSourceManager>.Instance.AddAction(BonusGoldDone());
            Singleton<IronSourceManager>.Instance.ShowVideoAds();
        }
        else if (ItemManager.typeAds == ItemManager.TypeAds.ADMOB) {
            Singleton<AdmobManager>.Instance.AddAction(BonusGoldDone());
            Singleton<AdmobManager>.Instance.ShowVideo();
        }
    }
    IEnumerator BonusGoldDone() {
        Singleton<AnalysticManager>.Instance.VideoWatching("BonusGold");
        // Pays a multiple of 10 between the two bounds, both included, because the int overload of
        // Random.Range excludes its top. A range of 400 to 700 gives an index of 0 to 30, so 400
        // to 700 gold.
        int rangeValue = (finalMaxGold - finalMinGold) / 10;
        int randomIndex = UnityEngine.Random.Range(0, rangeValue + 1);
        int goldRandom = finalMinGold + 10 * randomIndex;
        if (percentCrystal != 0) {
            // The int overload returns 1 to 100, so a percentCrystal of 20 hits on 20 of the 100
            // values.
            float rand = UnityEngine.Random.Range(1, 101);
            if (rand <= percentCrystal) {
                isHaveCrystal = true;
            }
        }
        yield return new WaitForSeconds(0.1f);
        btnBonus.gameObject.SetActive(false);
        // A crystal is added only while fewer than two have been received, and the count is raised
        // after each one. The gold below is credited in both branches.
        if (isHaveCrystal == true && Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() < 2) {
            int[] idReward = new int[2] {
                1,2
                        };

            int[] count = new int[2] {
                goldRandom,1
            };
            UIRewardAll.instance.ShowItem(idReward, count, false);
            Singleton<GoldInapp>.Instance.UpdateCrystal(1, CollectCrystal.VideoReward);
            Singleton<ItemManager>.Instance.SetTimeReceiveCrystal(Singleton<ItemManager>.Instance.GetTimeReceiveCrystal() + 1);
        }
        else {
            UIRewardAll.instance.ShowGold(goldRandom, false);
        }
        Singleton<GoldInapp>.Instance.UpdateGold(goldRandom, CollectGold.WatchVideoBonus);
        SetTime();
    }
    IEnumerator DoubleGoldDone() {
        yield return new WaitForSeconds(0f);
        Singleton<AnalysticManager>.Instance.VideoWatching("DoubleGold");
        btnDouble.gameObject.SetActive(false);
        // Pays the whole goldMake, then calls GoldDoubleView.RunDouble and logs the Facebook
        // event.
        Singleton<GoldInapp>.Instance.UpdateGold(GameManager.goldMake,CollectGold.WatchVideoX2);
        Singleton<GoldDoubleView>.Instance.RunDouble();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = "x2 Coin";
        Singleton<FBManager>.Instance.PutEventFB("TimesShowVideo", GameManager.goldMake, parameters);
        SetTime();
    }
    void SetTime() {
        // Show compares this stored time with Now() to decide when to offer again.
        timeResetVideo = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(secondReset);
        Singleton<ItemManager>.Instance.WriteTimestamp("CountDownDoubleGold", timeResetVideo);
    }
}
