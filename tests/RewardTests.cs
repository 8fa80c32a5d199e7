/*
 * Checks three reward screens against PlayerPrefs: the gift award, the boss reward, and the
 * end-of-level double or bonus gold offer. xUnit creates a new instance for each test, so the
 * constructor resets prefs, the static gold and level values, the tutorial flag, the remote-config
 * values and the ad type before every test. Gift stores an award in GAMESTATE, runs
 * HandleAward.OK_Start and then builds the gift scene. Boss builds its screen before it stores
 * stars and selects a view. Offer builds UIDoubleGold, sets the static level and gold earned, and
 * only then calls Show, so Show reads the values the test chose.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

// G1 gift award, B1 boss reward, D1 double or bonus gold, and the rules they rest on.
public class RewardTests
{
    public RewardTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Gold", 0);
        PlayerPrefs.SetInt("Crystal", 0);
        GameManager.goldMake = 0;
        GameManager.levelScene = 1;
        TSingleton<GameContext>.Instance.isTutorial = false;
        FBRemoteConfigManager.values = FBRemoteConfigManager.Defaults();
        ItemManager.typeAds = ItemManager.TypeAds.IRONSOURCE;
    }

    static ManagerGift Gift(string set1, int set2 = 0, int set3 = 0, string title = "Gift")
    {
        // Set1 is passed through as given, while Set2 and Set3 are wrapped as Data objects; set2 =
        // 3 becomes {"Data":3}.
        GAMESTATE.award = new Award { Set1 = set1, Set2 = "{\"Data\":" + set2 + "}", Set3 = "{\"Data\":" + set3 + "}", Tit = title };
        // The award is handled before the scene is built; the screen then reads what handling left
        // behind.
        Singleton<HandleAward>.Instance.OK_Start();
        return (ManagerGift)Scenes.Build("ManagerGift");
    }

    [Fact]
    public void G1_GiftShowsTitleThreeItemsAndAppliesRewardsOnce()
    {
        PlayerPrefs.SetInt("Gold", 1000);
        PlayerPrefs.SetInt("Crystal", 10);
        GAMESTATE.IsGift = 1;
        // Set2 3 and Set3 2 are expected at _set2[2] and _set3[1], so each number picks the entry
        // one below it.
        ManagerGift gift = Gift("{\"coin\":500,\"DanB\":5,\"Bomb\":2,\"normalChest\":3}", 3, 2, "Welcome back");

        Assert.Equal("Welcome back", gift.Tit.text);
        // Only the first three Set1 items fill the three slots, in order: coin, DanB, Bomb. Their
        // sprites come from _set1 entries 0, 2 and 5.
        Assert.Equal(new[] { "500", "5", "2" }, Array.ConvertAll(gift.data1, t => t.text));
        Assert.Same(gift._set1[0]._sprite, gift.sprite1[0].sprite);
        Assert.Same(gift._set1[2]._sprite, gift.sprite1[1].sprite);
        Assert.Same(gift._set1[5]._sprite, gift.sprite1[2].sprite);
        Assert.Same(gift._set2[2]._sprite_boder, gift.khung.sprite);
        Assert.Same(gift._set2[2]._sprite_Ìnor, gift.nhan.sprite);
        Assert.Equal(gift._set2[2].name, gift.Ten.text);
        Assert.Equal(gift._set2[2].index, PlayerPrefs.GetInt(gift._set2[2].nameindex));
        Assert.Equal(gift._set3[1].name, gift.Ten_set3.text);
        Assert.Equal(1, PlayerPrefs.GetInt(gift._set3[1].nameindex));
        // Handling the award clears the IsGift flag.
        Assert.Equal(0, GAMESTATE.IsGift);

        // The currencies change only after a frame. Gold goes from 1000 to 1500, and DanB 5 counts
        // as crystals, taking 10 to 15.
        Engine.Frame();
        Assert.Equal(1500, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(15, PlayerPrefs.GetInt("Crystal"));
        // The fourth item is not shown but still given.
        Assert.Equal(3, PlayerPrefs.GetInt("NormalChest"));
    }

    [Fact]
    public void AwardAddsToTheBoostersSavedBeforeTheRun()
    {
        // ItemManager reads the saved boosters when first used, so a new run of the start shows it.
        var start = new ProcessStartInfo("dotnet", "\"" + typeof(Scenes).Assembly.Location + "\" ManagerGift") { RedirectStandardInput = true, RedirectStandardOutput = true };
        using (Process run = Process.Start(start))
        {
            // The script sets 5 lives, stores an award of 2 Hearts, handles it, loads the gift
            // scene and prints NumLife, so the last output line is expected to end in 7.
            run.StandardInput.Write("pref NumLife 5\nset GAMESTATE.award {\"Set1\":\"{\\\"Heart\\\":2}\",\"Set2\":\"{}\",\"Set3\":\"{}\"}\n"
                + "call HandleAward OK_Start\nload ManagerGift\ncall PlayerPrefs GetInt NumLife\n");
            // Closing the input ends the script so the process can exit. Reading all output before
            // WaitForExit keeps a full output pipe from stalling both sides.
            run.StandardInput.Close();
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();
            Assert.EndsWith("= 7", output.Trim());
        }
    }

    [Fact]
    public void ZeroFieldsListNothingAndNegativeOnesAreListed()
    {
        // Fields of 0 are neither listed nor shown, but -1 is, so ID_Set1 holds only Bomb. level
        // and Drone3 are still applied though not listed.
        ManagerGift gift = Gift("{\"coin\":0,\"Heart\":0,\"Bomb\":-1,\"level\":2,\"Drone3\":1}");

        Assert.Single(HandleAward.ID_Set1);
        Assert.Equal(new[] { "-1", "", "" }, Array.ConvertAll(gift.data1, t => t.text));
        Assert.Equal("", gift.Ten.text);
        Assert.Equal("", gift.Ten_set3.text);
        // Level 2 sets Level to 2 and marks PassCampaign2, not PassCampaign3, while Drone3 unlocks
        // MiniShip3.
        Assert.Equal(new[] { 2, 1, 1, 0 }, new[] { PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("PassCampaign2"), PlayerPrefs.GetInt("MiniShip3"), PlayerPrefs.GetInt("PassCampaign3") });
    }

    [Fact]
    public void SecondAwardDoesNotShowTheFirstOnesItems()
    {
        Gift("{\"coin\":100,\"DanB\":1,\"Heart\":1}");
        // Slots 2 and 3 must be blank after the one-item award, and the first slot shows the epic
        // chest's sprite from _set1[19].
        ManagerGift gift = Gift("{\"epicChest\":4}");

        Assert.Equal(new[] { "4", "", "" }, Array.ConvertAll(gift.data1, t => t.text));
        Assert.Same(gift._set1[19]._sprite, gift.sprite1[0].sprite);
    }

    static UIRewardBoss Boss(int view, int stars)
    {
        // The stars are stored after the screen exists, and ViewBoss is expected to read them to
        // decide what the screen shows.
        UIRewardBoss screen = (UIRewardBoss)Scenes.Build("UIRewardBoss");
        PlayerPrefs.SetInt("StarBoss" + view, stars);
        OnlyBossTypeManager.instance.ViewBoss(view);
        return screen;
    }

    [Fact]
    public void B1_ClaimBossRewardGivesShowsAndMarksIt()
    {
        PlayerPrefs.SetInt("Gold", 100);
        // With 1 star, view 4 offers 2000 gold.
        UIRewardBoss screen = Boss(4, 1);
        Assert.True(screen.gold.activeSelf);
        Assert.Equal("2000", screen.txtGold.text);
        Assert.True(screen.btnClaimReward.interactable);

        // Claiming adds 2000 to 100 gold, opens the shared reward popup with the thousands
        // grouped, and sets view 4's claim flag. Opening the view again shows the button but
        // leaves it disabled.
        screen.btnClaimReward.onClick.Invoke();

        Assert.Equal(2100, PlayerPrefs.GetInt("Gold"));
        Assert.True(UIRewardAll.instance.gameObject.activeSelf);
        Assert.Equal("Gold x2,000", UIRewardAll.instance.txtReward.text);
        Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + "4"));
        Assert.False(screen.btnClaimReward.gameObject.activeInHierarchy);
        OnlyBossTypeManager.instance.ViewBoss(4);
        Assert.True(screen.btnClaimReward.gameObject.activeInHierarchy);
        Assert.False(screen.btnClaimReward.interactable);
    }

    [Theory]
    [InlineData(3, 3, "EpicChest", 1, "Epic chest x1")]
    [InlineData(17, 1000, "Crystal", 3, "Crystal x3")]
    [InlineData(20, 19, "Gold", 6000, "Gold x6,000")]
    public void BossViewMapsToTheKeyItsClaimFlagUses(int view, int key, string pref, int amount, string shown)
    {
        // The claim flag is keyed by the mapped key, not the view: view 3 uses 3, view 17 uses
        // 1000, and view 20 uses 19.
        UIRewardBoss screen = Boss(view, 3);
        screen.ClickClaimReward();

        Assert.Equal(amount, PlayerPrefs.GetInt(pref));
        Assert.Equal(shown, UIRewardAll.instance.txtReward.text);
        Assert.Equal(1, PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + key));
        OnlyBossTypeManager.instance.ViewBoss(view);
        Assert.False(screen.btnClaimReward.interactable);
    }

    [Fact]
    public void BossWithoutStarCannotBeClaimed()
    {
        // A boss with no stars offers nothing that can be claimed.
        Assert.False(Boss(5, 0).btnClaimReward.interactable);
    }

    static UIDoubleGold Offer(int goldMake, int level = 1)
    {
        UIDoubleGold ui = (UIDoubleGold)Scenes.Build("UIDoubleGold");
        GameManager.levelScene = level;
        GameManager.goldMake = goldMake;
        ui.Show();
        return ui;
    }

    [Fact]
    public void D1_DoubleGoldGivesTheLevelGoldAgainThenWaitsForTheCoolDown()
    {
        PlayerPrefs.SetInt("Gold", 2000);
        // 2000 lies above level 1's minimum of 1100 and below the 5000 cap, so the double button
        // shows and offers +2,000.
        UIDoubleGold ui = Offer(2000);
        Assert.True(ui.btnDouble.gameObject.activeSelf);
        Assert.False(ui.btnBonus.gameObject.activeSelf);
        Assert.Equal("+2,000", ui.txtDoubleGold.text);

        // Doubling gives the level's 2000 again, for 4000 in all, and starts a cooldown; reopening
        // the offer then hides both buttons.
        ui.btnDouble.onClick.Invoke();

        Assert.Equal(4000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("4,000", Singleton<GoldDoubleView>.Instance.txtGold.text);
        Assert.False(ui.btnDouble.gameObject.activeSelf);
        ui = Offer(2000);
        Assert.False(ui.btnDouble.gameObject.activeSelf || ui.btnBonus.gameObject.activeSelf);
    }

    // Level 1 gives a minimum of (500 + 50) * 2 = 1100; double gold needs more than that and less than 5000.
    [Theory]
    [InlineData(2000, 0, true)]
    [InlineData(1100, 0, false)]
    [InlineData(5000, 0, false)]
    [InlineData(2000, 1, false)]
    public void DoubleIsOfferedOnlyBetweenTheLevelMinimumAndTheBonusCap(int goldMake, int x2Gold, bool isDouble)
    {
        // With x2Gold set, double is not offered even at 2000. Each bound is exclusive: 1100 and
        // 5000 both get the bonus button instead.
        PlayerPrefs.SetInt("x2Gold", x2Gold);
        UIDoubleGold ui = Offer(goldMake);

        Assert.Equal(isDouble, ui.btnDouble.gameObject.activeSelf);
        Assert.Equal(!isDouble, ui.btnBonus.gameObject.activeSelf);
    }

    // Level 10: minimum 2000, 1400 to 2600. Level 40: minimum 5000 is the cap, 3500 to 6500.
    [Theory]
    [InlineData(10, 1400, 2600)]
    [InlineData(40, 3500, 6500)]
    public void BonusIsAStepOfTenBetweenTheRoundedEnds(int level, int min, int max)
    {
        // A percent of 0 keeps the crystal item out of the bonus.
        FBRemoteConfigManager.values[RemoteConfigKey.not_spend_users_get_crystal_percent] = 0;
        UIDoubleGold ui = Offer(100, level);
        // The text shows the upper end, formatted with n0 group separators in the current culture,
        // for example 2,600 at level 10.
        Assert.Contains(max.ToString("n0"), ui.txtBonusGold.text);
        Assert.False(ui.objCrystal.activeSelf);

        ui.btnBonus.onClick.Invoke();

        int gold = PlayerPrefs.GetInt("Gold");
        Assert.InRange(gold, min, max);
        // The amount falls within the range and is always a multiple of ten.
        Assert.Equal(0, gold % 10);
        Assert.Equal("Gold x" + gold.ToString("n0"), UIRewardAll.instance.txtReward.text);
        Assert.False(ui.btnBonus.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(2, 0)]
    public void BonusCrystalIsGivenOnlyUnderTwoReceived(int received, int crystals)
    {
        // With a percent of 1, a crystal is expected whenever fewer than two have been received.
        FBRemoteConfigManager.values[RemoteConfigKey.not_spend_users_get_crystal_percent] = 1;
        Singleton<ItemManager>.Instance.SetTimeReceiveCrystal(received);
        UIDoubleGold ui = Offer(100);
        Assert.Equal(crystals == 1, ui.objCrystal.activeSelf);

        ui.btnBonus.onClick.Invoke();

        Assert.Equal(crystals, PlayerPrefs.GetInt("Crystal"));
        // The received count goes up by one only when a crystal is given.
        Assert.Equal(received + crystals, Singleton<ItemManager>.Instance.GetTimeReceiveCrystal());
    }

    [Fact]
    public void OfferReturnsWhenTheCoolDownEnds()
    {
        // Taking the bonus starts a cooldown of about 300 seconds; the lower bound of 295 allows
        // for time passing during the test.
        Offer(100).btnBonus.onClick.Invoke();
        DateTime now = Singleton<TimeFromToGoogle>.Instance.Now();
        DateTime end = Singleton<ItemManager>.Instance.ReadTimestamp("CountDownDoubleGold", now);
        Assert.InRange((end - now).TotalSeconds, 295, 300);
        Assert.False(Offer(100).btnBonus.gameObject.activeSelf);

        // Moving the stored end one second into the past makes the offer return.
        Singleton<ItemManager>.Instance.WriteTimestamp("CountDownDoubleGold", now.AddSeconds(-1));
        Assert.True(Offer(100).btnBonus.gameObject.activeSelf);
    }
}
