/*
 * Drives the 1vs1 and 1vs3 quick-play popups through their stake buttons and checks what each tap
 * hands to the game-flow handler. Each test calls Open, which wipes PlayerPrefs and the static
 * player state, builds the popup's scene by type name and shows it. The test then taps a button
 * and reads Server.lastMatch or Server.lastRoom, the confirm dialog's text and the list of loaded
 * scenes. Server and Dialog are shared singletons, so a null lastMatch after a tap only proves a
 * refusal because Open clears it first. Printed captures console output so a test can count the
 * lines a tap writes.
 */
using System;
using System.IO;
using System.Linq;
using AbiClientLib;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PvPTests
{
    static PvPGameFlowHandler Server { get { return PvPGameFlowHandler.Instance; } }
    static DialogConfirm Dialog { get { return DialogConfirm.Instance; } }

    /// <summary>
    /// Expected messages go through the same localization lookup, so the assertions compare against
    /// translated text rather than fixed strings.
    /// </summary>
    static string Loc(string key, params object[] args)
    {
        return LocalizationManager.Instance.GetLocalizedValue(key, args);
    }

    // A player at a campaign level, with as much gold as crystals, a combat power, and a 1vs1 game played or not.
    static T Open<T>(int level, int funds, int cp, bool played = true) where T : MonoBehaviour
    {
        // The wipe comes first so that no pref from an earlier test, such as PvP1Played or a
        // cooldown, carries over. Funds go to both currencies, so with funds 3 the player holds 3
        // gold and 3 crystals, which covers neither the 1000-gold nor the 4-crystal stake.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Gold", funds);
        PlayerPrefs.SetInt("Crystal", funds);
        PlayerPrefs.SetInt("PvP1Played", played ? 1 : 0);
        // These are statics that outlive a scene, so they are reset here as well; CrazyMode
        // expects isPvpFullSkill to stay false when the power is too low.
        ItemManager.combatPower = cp;
        ItemManager.isPvpFullSkill = false;
        // Clearing both lets a test treat any non-null value after its tap as that tap's request.
        Server.lastMatch = Server.lastRoom = null;
        // The scene is named after the popup type and its result is cast to T, so a scene built
        // around a different component throws InvalidCastException here.
        return (T)Scenes.Build(typeof(T).Name);
    }

    static UIQuickPlay1vs1 Open1vs1(int level, int funds, int cp, bool create = false)
    {
        var ui = Open<UIQuickPlay1vs1>(level, funds, cp);
        // With create set the popup works in room-creation mode, and CreateRoom expects the
        // create-room title.
        ui.Show(create);
        return ui;
    }

    static UIQuickPlay1vs3 Open1vs3(int level, int funds, int cp, bool played = true)
    {
        // played is passed on because 1vs3 gold stakes are refused until a 1vs1 game has been
        // recorded.
        var ui = Open<UIQuickPlay1vs3>(level, funds, cp, played);
        ui.Show();
        return ui;
    }

    // What the stand-ins print while the action runs.
    static string Printed(Action action)
    {
        // Console.Out is swapped for a buffer and restored in finally, so an action that throws
        // cannot leave later tests writing into this buffer.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    static void AssertPvPSceneLoads()
    {
        // One frame runs before the check because the PvP scene is expected in SceneManager.loaded
        // only after a frame. Last() looks at the most recent load only.
        Engine.Frame();
        Assert.Equal("PvP", SceneManager.loaded.Last());
    }

    [Fact]
    public void P1_QuickPlay1vs1_GoldStakeStartsAMatch()
    {
        // Level 5 and 1000 gold are the lowest values the gates accept (Gates1vs1 refuses level 4
        // and 999 gold), and power 0 is low enough to avoid any recommendation at this stake.
        var ui = Open1vs1(5, 1000, 0);
        ui.btnGold1000.onClick.Invoke();

        var m = Server.lastMatch;
        // A quick match asks for 2 players, an empty password, and range-1 filters, because power
        // 0 reaches only the first threshold.
        Assert.Equal((2, 1000, BetType.Gold, ""), (m.maxPlayer, m.bet, m.betType, m.password));
        Assert.Equal(RoomManager.CalcDevideCPRange(true, 1), m.roomFilters);
        Assert.False(ui.gameObject.activeSelf);
        // The tap records that 1vs1 has been played, which 1vs3 gold stakes require.
        Assert.Equal(1, PlayerPrefs.GetInt("PvP1Played"));
        AssertPvPSceneLoads();
    }

    [Fact]
    public void P3_QuickPlay1vs3_GoldStakeStartsAMatch()
    {
        // Level 9, 20000 gold and 70000 power each meet a 1vs3 gate exactly, as the rows of
        // Gates1vs3 show one below each refused.
        var ui = Open1vs3(9, 20000, 70000);
        ui.Show();
        string printed = Printed(ui.btnGold20000.onClick.Invoke);

        // Opened twice, the popup still asks for one match.
        Assert.Single(printed.Split('\n'), line => line.StartsWith("[pvp] quick play"));
        var m = Server.lastMatch;
        Assert.Equal((4, 20000, BetType.Gold, ""), (m.maxPlayer, m.bet, m.betType, m.password));
        // Power 70000 reaches thresholds 0, 30000 and 70000, so the 1vs3 filters are those of
        // range 3.
        Assert.Equal(RoomManager.CalcDevideCPRange(false, 3), m.roomFilters);
        Assert.False(ui.gameObject.activeSelf);
        AssertPvPSceneLoads();
    }

    // A created room carries the stake's code as its password, in the player's range.
    [Theory]
    [InlineData(false, 1000)]
    [InlineData(true, 4)]
    public void CreateRoom_PasswordIsTheStakesCode(bool crystal, int stake)
    {
        var ui = Open1vs1(5, 1000, 0, true);
        Assert.Equal(Loc(LocalizationKey.btn_create_room), ui.txtTittle.text);
        (crystal ? ui.btnCrystal4 : ui.btnGold1000).onClick.Invoke();

        var room = Server.lastRoom;
        // Creating a room fills only lastRoom; lastMatch stays null.
        Assert.Null(Server.lastMatch);
        // The password depends only on the stake amount: 1000 gold and 4 crystals each go through
        // CoinToRoomCode, whatever the currency.
        Assert.Equal(RoomCodeFactory.CoinToRoomCode(stake).ToString(), room.password);
        Assert.Equal((2, stake, crystal ? BetType.Crystal : BetType.Gold), (room.maxPlayer, room.bet, room.betType));
        Assert.Equal(RoomManager.CalcDevideCPRange(true, 1), room.roomFilters);
        AssertPvPSceneLoads();
    }

    // 1vs1 gates in order: level, then gold or crystals; a shortage closes the popup and offers the shop's tab.
    [Theory]
    [InlineData(4, 100000, false, LocalizationKey.msg_pass_x_lv_campaign_first, null)]
    [InlineData(4, 100000, true, LocalizationKey.msg_pass_x_lv_campaign_first, null)]
    [InlineData(5, 999, false, LocalizationKey.msg_not_enough_gold, "Gold")]
    [InlineData(5, 3, true, LocalizationKey.msg_not_enough_crystal, "Crystal")]
    public void Gates1vs1(int level, int funds, bool crystal, string key, string shopTab)
    {
        var ui = Open1vs1(level, funds, 0);
        (crystal ? ui.btnCrystal4 : ui.btnGold1000).onClick.Invoke();

        // Every row formats its message with 4. Level 4 is refused with 100000 funds in hand, so
        // the level gate comes before the funds check.
        Assert.Equal(Loc(key, 4), Dialog.txtMessage.text);
        Assert.Null(Server.lastMatch);
        // A shortage hides the popup, while a level refusal leaves it open.
        Assert.Equal(shopTab == null, ui.gameObject.activeSelf);
        // Confirming the dialog opens the shop on the Gold or Crystal tab, and only for a
        // shortage.
        Dialog.btnYes.onClick.Invoke();
        Assert.Equal(shopTab != null, DialogInapp.Instance.gameObject.activeSelf);
        if (shopTab != null) Assert.Equal(shopTab, DialogInapp.Instance.txtTab.text);
    }

    // 1vs3 gates in order: level, play 1vs1 first (gold only), combat power 70000, then gold or crystals.
    [Theory]
    [InlineData(false, 8, true, 70000, 100000, LocalizationKey.msg_pass_x_lv_campaign_first, 8)]
    [InlineData(false, 9, false, 0, 0, LocalizationKey.text_noti_play_pvp1_first, 0)]
    [InlineData(false, 9, true, 69999, 0, LocalizationKey.txt_cp_at_least_x, 70000)]
    [InlineData(false, 9, true, 70000, 19999, LocalizationKey.msg_not_enough_gold, 0)]
    [InlineData(true, 8, true, 70000, 100000, LocalizationKey.msg_pass_x_lv_campaign_first, 8)]
    [InlineData(true, 9, false, 0, 1, LocalizationKey.msg_not_enough_crystal, 0)]
    [InlineData(true, 9, false, 69999, 2, LocalizationKey.txt_cp_at_least_x, 70000)]
    public void Gates1vs3(bool crystal, int level, bool played, int cp, int funds, string key, int arg)
    {
        // The rows fix the order. With gold, a player who has not played 1vs1 gets the play-first
        // message even at 0 power and 0 gold, and 69999 power is refused before gold is checked.
        // With crystals, not having played is not checked: 1 crystal at power 0 gets the crystal
        // shortage, and 2 crystals at 69999 get the power message.
        var ui = Open1vs3(level, funds, cp, played);
        (crystal ? ui.btnCrystal2 : ui.btnGold20000).onClick.Invoke();

        Assert.Equal(Loc(key, arg), Dialog.txtMessage.text);
        Assert.Null(Server.lastMatch);
    }

    // 1vs1 gold over 5000 wants range 3, crystals range 4: under it the player first confirms the recommended
    // power, then plays in that range's rooms.
    [Theory]
    [InlineData(false, 69999, 70000, 3)]
    [InlineData(false, 70000, 0, 3)]
    [InlineData(true, 119999, 120000, 4)]
    [InlineData(true, 120000, 0, 4)]
    public void Recommendation1vs1(bool crystal, int cp, int recommended, int range)
    {
        // 100000 funds keep every shortage out of the way, so only the power check can stop the
        // tap.
        var ui = Open1vs1(5, 100000, cp);
        (crystal ? ui.btnCrystal4 : ui.btnGold5000).onClick.Invoke();

        // A recommended value of 0 marks the rows where the power already reaches the mark and the
        // match starts without a dialog.
        if (recommended > 0)
        {
            Assert.Null(Server.lastMatch);
            Assert.Equal(Loc(LocalizationKey.msg_recommend_cp, recommended), Dialog.txtMessage.text);
            Dialog.btnYes.onClick.Invoke();
        }
        // The gold button named btnGold5000 is expected to stake 10000. The range comes from the
        // stake, not the player: at power 69999 CalcCPRange gives 2, yet after confirming the
        // player still plays in range 3.
        Assert.Equal(crystal ? 4 : 10000, Server.lastMatch.bet);
        Assert.Equal(RoomManager.CalcDevideCPRange(true, range), Server.lastMatch.roomFilters);
        AssertPvPSceneLoads();
    }

    // The crazy 7-crystal stake needs 200000 power and plays with full skills in room filter 10000.
    [Theory]
    [InlineData(false, 199999)]
    [InlineData(false, 200000)]
    [InlineData(true, 199999)]
    [InlineData(true, 200000)]
    public void CrazyMode(bool is1vs3, int cp)
    {
        // Funds of 7 are exactly the stake, so only the power check can refuse the tap.
        Button stake = is1vs3 ? Open1vs3(9, 7, cp).btnCrystal7 : Open1vs1(5, 7, cp).btnCrystal7;
        stake.onClick.Invoke();

        // The boundary is inclusive: 199999 is refused and 200000 plays.
        bool enough = cp >= 200000;
        Assert.Equal(enough, ItemManager.isPvpFullSkill);
        if (!enough)
        {
            Assert.Equal(Loc(LocalizationKey.txt_cp_at_least_x, 200000), Dialog.txtMessage.text);
            Assert.Null(Server.lastMatch);
            return;
        }
        var m = Server.lastMatch;
        Assert.Equal((is1vs3 ? 4 : 2, 7, BetType.Crystal), (m.maxPlayer, m.bet, m.betType));
        // Filter 10000 is not produced for any mode or range (see
        // RoomFilters_KeepModesAndRangesApart), so these rooms never mix with ordinary ones.
        Assert.Equal(new[] { 10000 }, m.roomFilters);
    }

    // A balancing server's message stops the match; its link opens only after the player confirms.
    [Theory]
    [InlineData(false, "https://example.org/pvp")]
    [InlineData(false, "")]
    [InlineData(true, "https://example.org/pvp")]
    public void ServerMessage(bool is1vs3, string link)
    {
        Button stake = is1vs3 ? Open1vs3(9, 20000, 70000).btnGold20000 : Open1vs1(5, 1000, 0).btnGold1000;
        var requests = Singleton<RequestMananger>.Instance;
        // Each mode reads its own balance behaviour from the request manager, so the test sets
        // only the one that matches the button.
        var balance = is1vs3 ? requests.PvPBalanceTrafficBehaviour1Vs3 : requests.PvPBalanceTrafficBehaviour1Vs1;
        balance.msg = "Matchmaking is closed";
        balance.actionLink = link;

        // The tap shows the message but must not open anything yet.
        string tapped = Printed(stake.onClick.Invoke);
        Assert.Equal("Matchmaking is closed", Dialog.txtMessage.text);
        Assert.DoesNotContain("[open]", tapped);
        string confirmed = Printed(Dialog.btnYes.onClick.Invoke);
        // Even after confirming, no match is requested.
        Assert.Null(Server.lastMatch);
        // With an empty link, confirming opens nothing.
        Assert.Equal(link != "", confirmed.Contains("[open] " + link));
    }

    // Range r needs threshold r-1 of combatPowerPvPRanges {0, 30000, 70000, 120000, 200000}.
    [Theory]
    [InlineData(0, 1)]
    [InlineData(29999, 1)]
    [InlineData(30000, 2)]
    [InlineData(119999, 3)]
    [InlineData(200000, 5)]
    public void CalcCPRange_CountsTheThresholdsReached(int cp, int range)
    {
        // For example, 119999 reaches 0, 30000 and 70000 but not 120000, which is 3 thresholds and
        // so range 3.
        ItemManager.combatPower = cp;
        Assert.Equal(range, RoomManager.CalcCPRange());
    }

    [Fact]
    public void RoomFilters_KeepModesAndRangesApart()
    {
        // The list holds the filters for both modes and ranges 0 to 5. It has no duplicates only
        // if no two of these combinations, and no two values within one combination, share a
        // filter.
        var filters = new[] { true, false }
            .SelectMany(pvp2 => Enumerable.Range(0, 6).SelectMany(r => RoomManager.CalcDevideCPRange(pvp2, r))).ToList();
        Assert.Equal(filters.Count, filters.Distinct().Count());
        // 10000 is kept free for the crazy stake.
        Assert.DoesNotContain(10000, filters);
    }
}
