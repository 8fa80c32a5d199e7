/*
 * Tests the event screen Manager. Each test resets PlayerPrefs, EventServer and the static event
 * fields, saves a level and a coin count under keys ending in GAMESTATE.nameEvent, builds the
 * screen, and checks its panels, texts, rewards and balances. OpenEnded moves the server's end
 * date into the past to reach the end-of-event gift states, and scene changes are read from
 * SceneManager.loaded after Engine.Frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EventTests
{
    /// <summary>
    /// Resets the static fields the screen reads and writes, which would otherwise carry over
    /// between tests: the event list, rank, gift state, time status and level scene.
    /// </summary>
    public EventTests()
    {
        PlayerPrefs.DeleteAll();
        EventServer.Reset();
        GAMESTATE.user_id = "player";
        GAMESTATE.name = "Player";
        GAMESTATE.EV = new List<EventUser>();
        GAMESTATE.rank = 0;
        GAMESTATE.CheckClamGive = 0;
        TimeEvent.status = 0;
        GameManager.levelScene = 0;
    }

    // The score is sent before the screen opens, so it shows the server's answer at once.
    static Manager Open(int level, int coins)
    {
        // Level 0 saves nothing, which the screen then shows as level 1.
        if (level > 0) PlayerPrefs.SetInt("Level" + GAMESTATE.nameEvent, level);
        PlayerPrefs.SetInt("coin" + GAMESTATE.nameEvent, coins);
        return (Manager)Scenes.Build("Manager");
    }

    // Plays while the event runs (when played), then opens the screen after it has ended.
    static Manager OpenEnded(bool played, int coins)
    {
        // Playing first sends a score while the event still runs, so the player is ranked once it
        // has ended.
        if (played) Open(7, coins);
        // Moving the end date a day back makes the next open treat the event as over.
        EventServer.end = DateTime.UtcNow.AddDays(-1);
        return Open(7, coins);
    }

    static string Text(string key) { return TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(key); }

    static int Coins() { return PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent); }

    static DialogConfirm Dialog() { return ABIPlugins.SingletonPopup<DialogConfirm>.Instance; }

    [Fact]
    public void E1_OpenShowsCoinsLevelRewardsTopRowsAndLevelPanel()
    {
        var m = Open(7, 900);
        Assert.Equal("900", m.framecoin.text);
        // The fill is level divided by 20: 7/20 = 0.35.
        Assert.Equal(0.35f, m.levelframe.fillAmount, 3);
        Assert.Equal("7/20", m.ProcessGame.text);
        // 3500 is 500 per level times 7, which matches 500 at level 1 and 10000 at level 20 in
        // LevelIsCappedAt20AndDefaultsTo1.
        Assert.Equal("3500", m.RewardLevel.text);
        Assert.Equal("12", m.RewardWave.text);
        Assert.True(m.Levelframe.activeSelf);
        Assert.False(m.GiveGift.activeSelf);
        Assert.All(m.topeventMain, r => Assert.True(r.gameObject.activeSelf));
        Assert.Equal(new[] { "Nova", "Orion", "Vega" }, m.topeventMain.Select(r => r.Name.text));
        Assert.Equal("5200", m.topeventMain[0].Acoin.text);
        Assert.Equal("18", m.topeventMain[0].Level.text);
    }

    [Fact]
    public void E2_ClaimEndOfEventGiftGivesRankRewardOnce()
    {
        var m = OpenEnded(true, 3000);
        // 3,000 coins places the player third, below the seeded 5,200 and 3,400.
        Assert.Equal(3, GAMESTATE.rank);
        Assert.True(m.GiveGift.activeSelf);
        Assert.False(m.Levelframe.activeSelf);
        // Rank 3 shows 30,000 gold and 30 crystals.
        Assert.Equal("30000", m.GiftCoin.text);
        Assert.Equal("30", m.GifCrystal.text);
        m.ClamGiveEvent();
        Assert.Equal(30000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(30, PlayerPrefs.GetInt("Crystal"));
        // After the claim, the gift amounts are hidden and the title changes.
        Assert.False(m.GiftCoin.gameObject.activeSelf);
        Assert.Equal(Text("ev_givegift"), m.Title.text);
    }

    [Fact]
    public void E3_CoinShopKeepsPlaceholderPricesAndUnpaidPurchaseCreditsNothing()
    {
        var m = Open(7, 900);
        m.OnpenIap();
        Assert.True(m.Iap.activeSelf);
        Assert.False(m.Main.activeSelf);
        Assert.False(m.fxEvent.activeSelf);
        Assert.All(m.pricepack, p => Assert.Equal("--", p.text));
        // Without a paid answer the purchase fails: a failure message shows and no coins are
        // added.
        m.inappp(400);
        Assert.True(Dialog().gameObject.activeSelf);
        Assert.Equal(Text(LocalizationKey.msg_payment_fail), Dialog().txtMessage.text);
        Assert.Equal(900, Coins());
        Assert.Equal("900", m.framecoin.text);
    }

    [Fact]
    public void E4_BoardShowsEveryEntryHighestFirstAndThePlayersRow()
    {
        var m = Open(7, 900);
        m.ButtonLeaderBoard();
        Assert.True(m.Leadboard.activeSelf);
        Assert.False(m.Main.activeSelf);
        // Five seeded players and the player, who sent the score twice but has one entry.
        Assert.Equal(6, GAMESTATE.EV.Count);
        Assert.True(m.topeventleader[5].gameObject.activeSelf);
        // Six rows show and the seventh is hidden, one row per entry.
        Assert.False(m.topeventleader[6].gameObject.activeSelf);
        Assert.Equal(new[] { "5200", "3400", "2100", "1200", "900", "600" }, m.topeventleader.Take(6).Select(r => r.Acoin.text));
        Assert.Equal("Player", m.topeventleader[4].Name.text);
        // 900 coins ranks fifth, between 1,200 and 600.
        Assert.Equal(5, GAMESTATE.rank);
        Assert.Equal("Player", m.user.Name.text);
        Assert.Equal("900", m.user.Acoin.text);
        Assert.Equal("7", m.user.Level.text);
        Assert.Equal(100, m.user.Avatar.sprite.texture.width);
    }

    [Fact]
    public void E5_ExchangePaysCoinsForGoldAndGreysOutWhatCoinsCannotPay()
    {
        var m = Open(7, 1200);
        m.ButtonExchange();
        Assert.True(m.Exchange.activeSelf);
        // Pack 1 costs 1,000 coins and gives 12,000 gold.
        Assert.Equal("1000", m.exchange[1].txtPrice.text);
        Assert.Equal("12000", m.exchange[1].txtGold.text);
        // With 1,200 coins, only the first two packs can be paid for.
        Assert.Equal(new[] { true, true, false, false }, m.exchange.Select(e => e.btnExchange.interactable));
        m.exchange[1].btnExchange.onClick.Invoke();
        Assert.Equal(200, Coins());
        Assert.Equal("200", m.framecoin.text);
        Assert.Equal(12000, PlayerPrefs.GetInt("Gold"));
        // The 200 coins left no longer cover pack 0.
        Assert.False(m.exchange[0].btnExchange.interactable);
    }

    [Fact]
    public void E6_StartEventLevelLoadsLoadingEventAtTheSavedLevel()
    {
        var m = Open(7, 900);
        m.StartEventGame();
        Engine.Frame();
        Assert.Equal("LoadingEvent", SceneManager.loaded.Last());
        // The saved level 7 becomes GameManager.levelScene.
        Assert.Equal(7, GameManager.levelScene);
    }

    [Fact]
    public void E7_EscapeReturnsFromBoardToMainThenAsksForHome()
    {
        var m = Open(7, 900);
        m.ButtonLeaderBoard();
        // The first Escape goes from the board back to Main, and the second asks to go Home, which
        // loads after one more frame.
        Engine.Frame(KeyCode.Escape);
        Assert.True(m.Main.activeSelf);
        Assert.False(m.Leadboard.activeSelf);
        Assert.True(m.fxEvent.activeSelf);
        Engine.Frame(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("Home", SceneManager.loaded.Last());
    }

    [Fact]
    public void E8_GiveGiftMarksEventAndDropsTheEventAward()
    {
        var m = Open(7, 900);
        GAMESTATE.awardevent = new Award();
        m.ButtonGiveGift();
        Assert.Equal(1, PlayerPrefs.GetInt("CheckEvent"));
        Assert.Null(GAMESTATE.awardevent);
    }

    [Theory]
    [InlineData(25, "20/20", 1f, "10000")]
    [InlineData(0, "1/20", 0.05f, "500")]
    public void LevelIsCappedAt20AndDefaultsTo1(int level, string shown, float fill, string reward)
    {
        // Level 25 is capped at 20 (fill 1, reward 10000), and 0 is shown as level 1 (fill 0.05,
        // reward 500).
        var m = Open(level, 0);
        Assert.Equal(shown, m.ProcessGame.text);
        Assert.Equal(fill, m.levelframe.fillAmount, 3);
        Assert.Equal(reward, m.RewardLevel.text);
    }

    [Theory]
    [InlineData(false, false, 0, "ev_goodluck")]
    [InlineData(true, false, 1, "title_reward")]
    [InlineData(true, true, 2, "ev_givegift")]
    public void GiftPanelShowsEachGiftState(bool played, bool claimed, int state, string title)
    {
        // Not played gives state 0, played gives 1 with the amounts shown, and claimed then
        // reopened gives 2.
        var m = OpenEnded(played, 5000);
        if (claimed)
        {
            m.ClamGiveEvent();
            m = Open(7, 5000);
        }
        Assert.Equal(state, GAMESTATE.CheckClamGive);
        Assert.Equal(Text(title), m.Title.text);
        Assert.Equal(state == 1, m.GiftCoin.gameObject.activeSelf);
        Assert.Equal(state == 1, m.GifCrystal.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(400, 400)]
    [InlineData(2000, 2000)]
    [InlineData(5000, 5000)]
    [InlineData(12000, 12000)]
    [InlineData(40000, 40000)]
    [InlineData(999, 0)]
    public void PaidPurchaseCreditsOnlyTheFivePacks(int amount, int credited)
    {
        var m = Open(7, 100);
        // With a paid answer, each of the five listed packs credits its own amount; 999 is not a
        // pack, so it credits nothing, and no dialog shows in either case.
        Singleton<InAppManager>.Instance.answerPaid = true;
        m.OnpenIap();
        m.inappp(amount);
        Assert.Equal(100 + credited, Coins());
        Assert.Equal((100 + credited).ToString(), m.framecoin.text);
        Assert.False(Dialog().gameObject.activeSelf);
    }

    [Theory]
    [InlineData("ButtonLeaderBoard", "Leadboard")]
    [InlineData("ButtonExchange", "Exchange")]
    [InlineData("OnpenIap", "Iap")]
    public void BackFromEachPanelReturnsToMain(string open, string panel)
    {
        var m = Open(7, 900);
        // The panel opener is called by name through reflection, one panel per case.
        typeof(Manager).GetMethod(open).Invoke(m, null);
        m.Back();
        Assert.True(m.Main.activeSelf);
        Assert.False(((GameObject)typeof(Manager).GetField(panel).GetValue(m)).activeSelf);
        Assert.True(m.fxEvent.activeSelf);
        Engine.Frame();
        // Back from a panel returns to Main and stays on the event screen without loading Home.
        Assert.NotEqual("Home", SceneManager.loaded.LastOrDefault());
    }
}
