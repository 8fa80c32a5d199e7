/*
 * Drives the clan screens as a player would and checks what each action leaves behind. Each test
 * stores player values such as gold, crystals and level in PlayerPrefs, sets the player id through
 * Open, then taps buttons and reads texts, dialog messages and server state. ClanServer sets up
 * clans and requests directly, so a test can skip screens it isn't testing, and it is also read
 * back to confirm what an action stored. A scene load is only seen after Engine.Frame, so Reopen
 * must run before reading a screen after any action that asks for the Clan scene again.
 */
using System;
using System.Globalization;
using System.Linq;
using Clan;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// C1 to C18, the clan screens, and the rules they rest on. Each test plays fresh players (the server keeps what
// they did for the run); the seeded players are only read, except p4 (shop) and p6 (milestones).
public class ClanTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one and resets saved
    /// values and shared state.
    /// </summary>
    public ClanTests()
    {
        PlayerPrefs.DeleteAll();
        // The first-time help, which blocks Back, has been seen.
        PlayerPrefs.SetInt("FirstTimeOpenClan", 1);
        // ClanHomeManager.popup is static and outlives each screen, so it is emptied here;
        // otherwise C18's count of open popups would include popups left over from earlier tests.
        ClanHomeManager.popup.Clear();
        // This is the name the leader text shows for clans the tester creates, which C6 checks as
        // "Tester".
        GAMESTATE.name = "Tester";
    }

    /// <summary>
    /// Returns "t" followed by the first 12 hex digits of a new GUID, so names and ids differ from
    /// seeded ids like p1 and from each other across tests and runs.
    /// </summary>
    static string Fresh() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 12); }

    // Opens the clan screen as the player, as the home screen's clan button does.
    static ClanHomeManager Open(string id)
    {
        // Set before InitClan so that the clan screen opened next belongs to this player.
        GAMESTATE.user_id = id;
        Singleton<DungRequestBehaviour>.Instance.InitClan();
        return Reopen();
    }

    // The Clan scene that the code asked for opens at the next frame.
    static ClanHomeManager Reopen()
    {
        // The switch to the Clan scene is only seen after one frame, and the assert confirms the
        // most recent load was Clan before the manager is fetched.
        Engine.Frame();
        Assert.Equal("Clan", SceneManager.loaded.Last());
        return (ClanHomeManager)Scenes.Open("ClanHomeManager");
    }

    // A new clan led by the leader, with the members let in.
    static ClanInfo NewClan(string leader, int fee = 0, params string[] members)
    {
        // The clan is created on the server, so the screen's creation price is never paid; each
        // clan gets a fresh name, required level 10 and avatar 2, and fee becomes its join fee.
        int id = ClanServer.Create(leader, "Lead", new ClanInfo { name = Fresh(), joinFee = fee, reqLevel = 10, avatar = 2 });
        foreach (string m in members)
        {
            // Each member asks under the name "M" plus its id, with 100 points, paying the clan's
            // fee; C16 finds member rows by that name.
            ClanServer.AskJoin(m, "M" + m, 100, fee, id);
            // The member is fresh, so its first sent request is the one just made, and the leader
            // approves it.
            ClanServer.Approve(leader, ClanServer.Sent(m)[0].reqId, true);
        }
        // The clan is read back from the server so that the returned info carries the clanId
        // assigned at creation.
        return ClanServer.Clan(id);
    }

    static void Tap(Button b) { b.onClick.Invoke(); }
    /// <summary>
    /// Confirms the shared yes/no dialog that several actions raise before they proceed.
    /// </summary>
    static void Yes() { Tap(ABIPlugins.SingletonPopup<DialogConfirm>.Instance.btnYes); }
    static string Message { get { return ABIPlugins.SingletonPopup<DialogConfirm>.Instance.txtMessage.text; } }
    /// <summary>
    /// Returns only the names of active rows; hidden rows in the list are left out, so a list's
    /// length is the number of clans shown.
    /// </summary>
    static string[] Rows(HandleListClanInfor list) { return list.listClan.Where(r => r.gameObject.activeSelf).Select(r => r.name.text).ToArray(); }
    static int Gold { get { return PlayerPrefs.GetInt("Gold"); } }
    /// <summary>
    /// The expected text comes from localization, so these tests don't depend on that message's
    /// wording.
    /// </summary>
    static string NotEnoughGold { get { return Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold); } }

    [Fact]
    public void C1_MyClanShowsTheClanOrTheFirstTimeHelp()
    {
        // Cleared again to undo the first-time flag set by the constructor, so the help shows on
        // the first open.
        PlayerPrefs.DeleteAll();
        ClanHomeManager c = Open(Fresh());
        Assert.True(c.noClan.activeInHierarchy);
        Assert.False(c.myClan.activeSelf);
        Assert.True(c.uiNoClan.help.activeSelf);
        // A second open for a different player no longer shows the help, so having seen it is
        // stored per device in PlayerPrefs and not per player.
        Assert.False(Open(Fresh()).uiNoClan.help.activeSelf);

        // p1 is a seeded leader with fixed clan values, so all ten texts can be compared exactly.
        c = Open("p1");
        Assert.True(c.myClan.activeInHierarchy);
        Assert.False(c.noClan.activeSelf);
        Assert.Equal(new[] { "Star Hunters", "Aiden", "2", "3/50", "10", "10,000", "12,000", "800", "600/600", "0/4400" },
            new[] { c.clanName.text, c.leaderName.text, c.clanRank.text, c.memberInfor.text, c.levelRequireInfor.text, c.feeJoinInfor.text, c.myClanPoint.text, c.myClanGold.text, c.dailyQuestCP.text, c.weeklyQuestCP.text });
        Assert.Same(c.listAvatarClan[3], c.avatarClanInfor.sprite);
        // This button shows only for the leader; OnlyTheLeaderEditsListsRequestsExpelsAndHandsOver
        // checks that a member doesn't see it.
        Assert.True(c.btnShowListAskJoinClan.gameObject.activeSelf);
    }

    [Fact]
    public void C2_SearchFindsPartOfTheNameInAnyCase()
    {
        ClanHomeManager c = Open(Fresh());
        Tap(c.btnMainSearch);
        // listObjectMain[1] is the panel for the search tab.
        Assert.True(c.listObjectMain[1].activeSelf);
        Tap(c.btnSearch);
        // Searching with an empty box shows a message instead of a list.
        Assert.Equal("You haven't entered Clan's name yet!", Message);

        c.nameSearch.text = "sTaR";
        Tap(c.btnSearch);
        // The search ignores case and matches the text anywhere in a name, so "sTaR" finds both
        // seeded clans whose names contain "star".
        Assert.Equal(new[] { "Star Hunters", "Red Stars" }, Rows(c.ListClanSearch));
        c.nameSearch.text = "nowhere";
        Tap(c.btnSearch);
        Assert.Equal("Clan not found!", Message);
        // A search that finds nothing shows a message and leaves the two earlier rows on screen.
        Assert.Equal(2, Rows(c.ListClanSearch).Length);
    }

    [Fact]
    public void C3_ClansTabListsClansThePlayerMayJoin()
    {
        // These two values set the limits that every listed clan must fall within.
        PlayerPrefs.SetInt("Gold", 20000);
        PlayerPrefs.SetInt("Level", 5);
        ClanHomeManager c = Open(Fresh());
        Tap(c.btnMainClans);
        var rows = c.handleListFethClanRandom.listClan.Where(r => r.gameObject.activeSelf).ToList();
        Assert.NotEmpty(rows);
        // Each shown clan must require level 5 or less and a fee of 20,000 or less; fee texts
        // contain thousands commas, so they are parsed with AllowThousands.
        Assert.All(rows, r => Assert.True(int.Parse(r.reqLevel.text) <= 5 && int.Parse(r.joinFee.text, NumberStyles.AllowThousands) <= 20000));
        Assert.Equal("Join", rows[0].joinOrLeaveClan.text);
    }

    [Fact]
    public void C4_TopClansByPoints()
    {
        ClanHomeManager c = Open(Fresh());
        Tap(c.btnMainClans);
        Tap(c.btnTop);
        Assert.True(c.popupTopClan.gameObject.activeSelf);
        var rows = c.popupTopClan.handleList.listClan.Where(r => r.gameObject.activeSelf).ToList();
        var points = rows.Select(r => int.Parse(r.clanPoint.text, NumberStyles.AllowThousands)).ToList();
        // The points must already be sorted highest first.
        Assert.Equal(points.OrderByDescending(p => p), points);
        Assert.Equal(new[] { "Red Stars", "1" }, new[] { rows[0].name.text, rows[0].top.text });
        // Opening the top list pushes it onto the shared popup stack that BackAction pops.
        Assert.Contains(c.popupTopClan.gameObject, ClanHomeManager.popup);
    }

    [Fact]
    public void C5_TopMembersByPointsWithTheLeaderMarked()
    {
        ClanHomeManager c = Open("p1");
        Tap(c.btnLeaderBoard);
        var rows = c.popupTopMember.handleList.listMember.Where(r => r.gameObject.activeSelf).ToList();
        Assert.Equal(new[] { "Aiden", "Bella", "Chen" }, rows.Select(r => r.name.text));
        Assert.Equal(new[] { "12,000", "6,500", "1,500" }, rows.Select(r => r.point.text));
        // Only the first row, the leader's, shows the leader mark, and only the other rows show
        // the expel button kich, because p1 is the leader viewing the list.
        Assert.Equal(new[] { true, false, false }, rows.Select(r => r.leader.gameObject.activeSelf));
        Assert.Equal(new[] { false, true, true }, rows.Select(r => r.kich.gameObject.activeSelf));
    }

    [Fact]
    public void C6_CreateAClanPaysThePriceAndLeadsIt()
    {
        // These balances cover a price of 50,000 gold and 5 crystals, as the balances after
        // creation show: gold goes from 60,000 to 10,000 and crystals from 6 to 1.
        PlayerPrefs.SetInt("Gold", 60000);
        PlayerPrefs.SetInt("Crystal", 6);
        PlayerPrefs.SetInt("Level", 40);
        ClanHomeManager c = Open(Fresh());
        c.ShowCreatClan();
        Engine.Frame();
        PopupCreatClan p = c.popupCreatClan;
        string name = Fresh();
        p.clanName.text = name;
        // The create popup starts at level 0 and fee 0 with steps of 10 and 10,000, as
        // ArrowsStopAtTheEndsOfTheirLists shows, so one step on each arrow gives level 10 and fee
        // 10,000.
        Tap(p.btnPhaiLevel);
        Tap(p.btnPhaiJoinFee);
        Tap(p.btnCreat);
        // On success the popup closes and the Clan scene is requested again, so Reopen reads the
        // new clan.
        Assert.False(p.gameObject.activeSelf);

        c = Reopen();
        Assert.Equal(new[] { name, "Tester", "1/50", "10", "10,000" }, new[] { c.clanName.text, c.leaderName.text, c.memberInfor.text, c.levelRequireInfor.text, c.feeJoinInfor.text });
        Assert.Equal(new[] { 10000, 1 }, new[] { Gold, PlayerPrefs.GetInt("Crystal") });

        // The name is taken: refused, nothing paid.
        PlayerPrefs.SetInt("Gold", 60000);
        // 5 crystals is exactly the price, so only the name or the gold can cause a refusal.
        PlayerPrefs.SetInt("Crystal", 5);
        c = Open(Fresh());
        c.ShowCreatClan();
        Engine.Frame();
        // The upper-case copy of the taken name is still refused, so names are compared without
        // regard to case.
        c.popupCreatClan.clanName.text = name.ToUpper();
        Tap(c.popupCreatClan.btnCreat);
        Assert.Equal("This Clan name is already taken", Message);
        // Nothing is charged when the create is refused.
        Assert.Equal(60000, Gold);
        // One gold short of the 50,000 price produces the not-enough-gold message.
        PlayerPrefs.SetInt("Gold", 49999);
        Tap(c.popupCreatClan.btnCreat);
        Assert.Equal(NotEnoughGold, Message);
    }

    [Fact]
    public void C7_TheLeaderEditsTheClan()
    {
        // A high player level leaves room for the level arrow to step up from 10 to 20.
        PlayerPrefs.SetInt("Level", 40);
        string me = Fresh();
        ClanInfo clan = NewClan(me, 30000);
        ClanHomeManager c = Open(me);
        Tap(c.btnEditClan);
        Engine.Frame();
        PopupEditClan e = c.popupEditClan;
        // The edit popup starts from the clan's stored values, with the fee shown without commas.
        Assert.Equal(new[] { clan.name, "10", "30000" }, new[] { e.clanName.text, e.requirelevel.text, e.feeJoint.text });
        // One right step on each arrow moves the fee from 30,000 to 40,000 and the level from 10
        // to 20.
        Tap(e.btnPhaiJoinFee);
        Tap(e.btnPhaiLevel);
        e.descripttion.text = "Edited";
        Tap(e.btnEdit);

        c = Reopen();
        Assert.Equal(new[] { "Edited", "20", "40,000" }, new[] { c.descriptions.text, c.levelRequireInfor.text, c.feeJoinInfor.text });
    }

    [Fact]
    public void C8_ChooseTheNewClansAvatar()
    {
        PlayerPrefs.SetInt("Gold", 50000);
        PlayerPrefs.SetInt("Crystal", 5);
        ClanHomeManager c = Open(Fresh());
        c.ShowCreatClan();
        Engine.Frame();
        PopupCreatClan p = c.popupCreatClan;
        Tap(p.btnChangeAvatar);
        PopupChooseAvatar a = c.PopupChooseAvatar;
        Assert.True(a.gameObject.activeSelf);
        // The choice marker starts on the create popup's current avatar.
        Assert.True(a.isChoose[p.Avatar].activeSelf);
        Tap(a.btnChooserAvatar[5]);
        // Of the 20 markers, only the tapped one, index 5, is on.
        Assert.Equal(new[] { 5 }, Enumerable.Range(0, 20).Where(i => a.isChoose[i].activeSelf));
        // Select closes the chooser and applies index 5 to the create popup's avatar.
        a.Select();
        Assert.False(a.gameObject.activeSelf);
        Assert.Same(c.listAvatarClan[5], p.avatar.sprite);

        p.clanName.text = Fresh();
        // The gold and crystals set at the start are exactly the 50,000 and 5 that C6 shows as the
        // creation price, so this create goes through.
        Tap(p.btnCreat);
        c = Reopen();
        Assert.Same(c.listAvatarClan[5], c.avatarClanInfor.sprite);
    }

    [Fact]
    public void C9_DonateOnceADayForPointsAndClanGold()
    {
        PlayerPrefs.SetInt("Gold", 100000);
        PlayerPrefs.SetInt("Crystal", 10);
        string me = Fresh();
        NewClan(me);
        ClanHomeManager c = Open(me);
        // The daily donation counter starts at 0 out of 100.
        Assert.Equal("0/100", c.donateCP.text);
        Tap(c.btnDonate);
        Engine.Frame();
        PopupDonate d = c.popupDonate;
        // Gold starts at 10,000 with steps of 10,000, so two right taps give 30,000; the crystal
        // starts at 1, so one right tap gives 2.
        Tap(d.rightBtnGold);
        Tap(d.rightBtnGold);
        Tap(d.rightBtnCrystal);
        Assert.Equal(new[] { "30,000", "2", "7" }, new[] { d.valueDonateGold.text, d.valueDonateCrystal.text, d.valueClanGold.text });
        Tap(d.Donate);

        // Donating closes the popup, and 30,000 gold and 2 crystals leave the balances, 100,000 to
        // 70,000 and 10 to 8.
        Assert.False(d.gameObject.activeSelf);
        Assert.Equal("You've got 100 Clan Points", Message);
        Assert.Equal(new[] { "7", "100", "100", "100/100" }, new[] { c.clanGoldInfor.text, c.clanPointInfor.text, c.myClanPoint.text, c.donateCP.text });
        Assert.Equal(new[] { 70000, 8 }, new[] { Gold, PlayerPrefs.GetInt("Crystal") });
        // After today's donation the button is disabled.
        Assert.False(c.btnDonate.enabled);

        c = Open(me);
        Tap(c.btnDonate);
        // After reopening, tapping Donate no longer opens the popup.
        Assert.False(c.popupDonate.gameObject.activeSelf);
        string error = null;
        // A direct request shows that the server also refuses a second donation on the same day,
        // not just the screen.
        DungRequestBehaviour.mDonateClan.Request(10000, ok => { }, e => error = e);
        Assert.Equal("You have already donated today", error);
    }

    [Fact]
    public void C10_AskToJoinPaysTheFeeOnce()
    {
        ClanInfo clan = NewClan(Fresh(), 10000);
        // 15,000 gold covers the 10,000 fee once and leaves 5,000.
        PlayerPrefs.SetInt("Gold", 15000);
        ClanHomeManager c = Open(Fresh());
        Tap(c.btnMainSearch);
        c.nameSearch.text = clan.name;
        Tap(c.btnSearch);
        ShowClanInfor row = c.ListClanSearch.listClan[0];
        Assert.Equal("Join", row.joinOrLeaveClan.text);
        Tap(row.joinOrLeaveClan.GetComponent<Button>());
        Assert.Equal("Succesfully Sent", Message);
        // After the request is sent, the row of the clan asked is hidden.
        Assert.False(row.gameObject.activeSelf);
        Assert.Equal(5000, Gold);
        Assert.Equal(clan.name, ClanServer.Sent(GAMESTATE.user_id).Single().clanName);

        // One New request per clan; too little gold is offered the shop.
        PlayerPrefs.SetInt("Gold", 10000);
        // A second ask to the same clan while the first request is still New is refused before any
        // gold is taken.
        c.JoinClan(10000, clan.clanId);
        Assert.Equal("You have already asked to join this Clan", Message);
        Assert.Equal(10000, Gold);
        // A fee of 10,001 against 10,000 gold fails on gold, and Yes then opens the in-app shop
        // dialog.
        c.JoinClan(10001, clan.clanId);
        Assert.Equal(NotEnoughGold, Message);
        Yes();
        Assert.True(ABIPlugins.SingletonPopup<DialogInapp>.Instance.gameObject.activeSelf);
        // p2 already belongs to a clan, so even a free join is refused.
        c = Open("p2");
        c.JoinClan(0, clan.clanId);
        Assert.Equal("You need to leave your current Clan to join a new one", Message);
    }

    [Fact]
    public void C11_MembersLeaveTheLastLeaderDeletes()
    {
        string leader = Fresh(), member = Fresh();
        ClanInfo clan = NewClan(leader, 0, member);
        ClanHomeManager c = Open(leader);
        // A leader whose clan still has another member can't leave.
        Tap(c.btnLeaveClan);
        Assert.Equal("You need to transfer the leadership of your clan before your leave", Message);
        // Yes only closes the notice; the leader stays, as the later 1/50 shows.
        Yes();

        // A member sees Leave on the own clan's row; the row leaves it.
        c = Open(member);
        Tap(c.btnMainSearch);
        c.nameSearch.text = clan.name;
        Tap(c.btnSearch);
        Assert.Equal("Leave", c.ListClanSearch.listClan[0].joinOrLeaveClan.text);
        // On a row of the player's own clan, the row's action asks to leave instead of join.
        c.ListClanSearch.listClan[0].JoinOrLeaveClan();
        Assert.StartsWith("Are you sure you want to leave your Clan?", Message);
        Yes();
        // Leaving requests the Clan scene again, which now shows no clan.
        Assert.True(Reopen().noClan.activeSelf);

        c = Open(leader);
        Assert.Equal("1/50", c.memberInfor.text);
        Tap(c.btnLeaveClan);
        // With no other member, the leader's leave removes the clan, so a search for its name
        // finds nothing.
        Yes();
        Assert.True(Reopen().noClan.activeSelf);
        Assert.Empty(ClanServer.Search(clan.name));
    }

    [Fact]
    public void C12_TheLeaderAcceptsAndRejectsRequests()
    {
        string leader = Fresh(), first = Fresh(), second = Fresh();
        ClanInfo clan = NewClan(leader);
        // The requests are made on the server with the names and points that the popup should
        // show.
        ClanServer.AskJoin(first, "Rin", 5000, 0, clan.clanId);
        ClanServer.AskJoin(second, "Ray", 3000, 0, clan.clanId);
        ClanHomeManager c = Open(leader);
        Tap(c.btnShowListAskJoinClan);
        Engine.Frame();
        var rows = c.popupListAskJoinClan.listMember;
        // Rows appear in the order the requests were made.
        Assert.Equal(new[] { "Rin", "5000", "Ray" }, new[] { rows[0].name.text, rows[0].cp.text, rows[1].name.text });
        Assert.False(c.popupListAskJoinClan.noReq.activeSelf);
        Tap(rows[0].btnAccept);
        Tap(rows[1].btnReject);
        // Both rows that were handled are hidden.
        Assert.False(rows[0].gameObject.activeSelf || rows[1].gameObject.activeSelf);
        Assert.Equal(clan.clanId, ClanServer.Member(first, "").clanId);
        Assert.Equal(ClanJoinReqStatus.Rejected, ClanServer.Sent(second).Single().status);
        // Only the accepted request adds a member: the leader plus one gives 2/50.
        Assert.Equal("2/50", Open(leader).memberInfor.text);
    }

    [Fact]
    public void C13_SentRequestsCancelWithRefund()
    {
        string me = Fresh(), otherLeader = Fresh();
        ClanInfo first = NewClan(Fresh(), 10000), second = NewClan(otherLeader, 20000);
        // 30,000 gold pays both fees, 10,000 and 20,000, and leaves 0.
        PlayerPrefs.SetInt("Gold", 30000);
        ClanHomeManager c = Open(me);
        c.JoinClan(10000, first.clanId);
        c.JoinClan(20000, second.clanId);
        Assert.Equal(0, Gold);
        // The second clan's leader rejects the request; its 20,000 fee is returned only when the
        // sent list is opened.
        ClanServer.Approve(otherLeader, ClanServer.Received(otherLeader)[0].reqId, false);

        Tap(c.btnShowListSentAskJoinClan);
        Engine.Frame();
        // Opening the sent list pays the refund, taking gold from 0 to 20,000, and announces the
        // amount.
        Assert.Equal("Your Clan join fees of 20000 Gold are refunded!", Message);
        Assert.Equal(20000, Gold);
        JoinClanRequets row = c.popupSentListAskJoinClan.listJoinClanRequest[0];
        Assert.Equal(new[] { first.name, "10000" }, new[] { row.name.text, row.fee.text });
        // The rejected request has no row shown.
        Assert.False(c.popupSentListAskJoinClan.listJoinClanRequest[1].gameObject.activeSelf);
        Tap(row.btnCancelRequestJoinClan);
        // Cancelling returns the 10,000 fee, taking gold from 20,000 to 30,000.
        Assert.Equal(30000, Gold);
        Assert.False(row.gameObject.activeSelf);
        Assert.Empty(ClanServer.Sent(me));
    }

    [Fact]
    public void RequestsThatAJoinOrADeletedClanMadeMootAreRefundedOnce()
    {
        string me = Fresh(), joined = Fresh(), deleted = Fresh();
        ClanInfo other = NewClan(Fresh(), 10000), mine = NewClan(joined, 20000), gone = NewClan(deleted, 5000);
        // The three fees, 10,000, 20,000 and 5,000, use up all 35,000 gold.
        PlayerPrefs.SetInt("Gold", 35000);
        ClanHomeManager c = Open(me);
        c.JoinClan(10000, other.clanId);
        c.JoinClan(20000, mine.clanId);
        c.JoinClan(5000, gone.clanId);
        // The third clan is deleted, and the second accepts the player, who then leaves; that
        // makes the first request moot through the join and the third through the deletion.
        ClanServer.Delete(deleted);
        ClanServer.Approve(joined, ClanServer.Received(joined)[0].reqId, true);
        ClanServer.Leave(me);

        c = Open(me);
        Tap(c.btnShowListSentAskJoinClan);
        // The refund is 10,000 + 5,000 = 15,000; the accepted fee of 20,000 is not returned.
        Assert.Equal("Your Clan join fees of 15000 Gold are refunded!", Message);
        Assert.Equal(15000, Gold);
        // No sent requests remain, so there is nothing left to refund a second time.
        Assert.Empty(ClanServer.Sent(me));
    }

    [Fact]
    public void C14_RewardButtonSignsInThenOpensMilestonesAndMonthlyReward()
    {
        string me = Fresh();
        NewClan(me);
        ClanHomeManager c = Open(me);
        // This frame holds the reward button and is hidden after signing in.
        GameObject frame = c.btnRewardClan.transform.parent.gameObject;
        Assert.Equal(new[] { "Sign In", "0/100" }, new[] { c.txtRewardClan.text, c.signInCP.text });
        Assert.True(c.btnRewardClan.GetComponent<Animator>().enabled);
        // The first tap signs in and gives 100 clan points.
        Tap(c.btnRewardClan);
        Assert.Equal("You've got 100 Clan Points", Message);
        Assert.Equal(new[] { "100", "100" }, new[] { c.myClanPoint.text, c.clanPointInfor.text });
        Assert.False(frame.activeSelf);

        c = Open(me);
        // After signing in, the same button reads Reward and opens the milestones.
        Assert.Equal(new[] { "Reward", "100/100" }, new[] { c.txtRewardClan.text, c.signInCP.text });
        Tap(c.btnRewardClan);
        Assert.True(c.popupClanPointReward.gameObject.activeSelf);

        // Pays a monthly reward dated now, 500 to this player with a 0.25 share; the total shown,
        // 2000, is 500 divided by 0.25.
        ClanServer.PayReward(me, DateTime.UtcNow, 500, 0.25f);
        c = Open(me);
        Assert.Equal("Reward Clan", c.txtRewardClan.text);
        Tap(c.btnRewardClan);
        Assert.True(c.popupReward.gameObject.activeSelf);
        Assert.Equal(new[] { "500", "2000" }, new[] { c.popupReward.txtMyClanGold.text, c.popupReward.txtTotalClanGold.text });
        // After the reward popup has been shown, the button goes back to Reward.
        Assert.Equal("Reward", Open(me).txtRewardClan.text);
    }

    [Fact]
    public void LastYearsRewardOfThisMonthIsNotThisMonths()
    {
        string me = Fresh();
        NewClan(me);
        // The reward is dated the same month a year earlier, so it doesn't count for this month.
        ClanServer.PayReward(me, DateTime.UtcNow.AddYears(-1), 500, 0.25f);
        ClanHomeManager c = Open(me);
        Tap(c.btnRewardClan);
        Assert.Equal("Your Clan gets no rewards this month", Message);
        Assert.False(c.popupReward.gameObject.activeSelf);
        // With nothing to claim, the button's animator is off.
        Assert.False(c.btnRewardClan.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void C15_MilestonesAreClaimedInOrder()
    {
        // p7 hasn't reached the first milestone, so it can't be selected.
        ClanHomeManager c = Open("p7");
        c.ShowClanPointReward();
        Assert.False(c.popupClanPointReward.bgSelect[0].activeSelf);
        c = Open("p6");
        c.ShowClanPointReward();
        PopupClanPointReward r = c.popupClanPointReward;
        // p6 has reached the first milestone but not the second.
        Assert.Equal(new[] { true, false }, new[] { r.bgSelect[0].activeSelf, r.bgSelect[1].activeSelf });
        // Tapping the second milestone before the first claims nothing, and Claimed still reads
        // -1.
        Tap(r.btnReceive[1]);
        Assert.Equal(-1, ClanServer.Claimed("p6"));

        Tap(r.btnReceive[0]);
        // The first milestone pays 1,000 gold, starting from empty PlayerPrefs.
        Assert.Equal(1000, Gold);
        // The first milestone is marked received and no longer selectable, and the second becomes
        // selectable.
        Assert.Equal(new[] { true, false, true }, new[] { r.bgReceived[0].activeSelf, r.bgSelect[0].activeSelf, r.bgSelect[1].activeSelf });
        Assert.Equal(1, ClanServer.Claimed("p6"));
    }

    [Fact]
    public void C16_TheLeaderExpelsHandsOverAndSeesProfiles()
    {
        string leader = Fresh(), out1 = Fresh(), heir = Fresh();
        NewClan(leader, 0, out1, heir);
        ClanHomeManager c = Open(leader);
        Tap(c.btnLeaderBoard);
        Engine.Frame();
        // Rows are found by the "M" plus id names that NewClan gives members.
        Func<string, ShowMemberInfor> row = id => c.popupTopMember.handleList.listMember.First(r => r.name.text == "M" + id);
        Tap(row(out1).kich);
        Button no = ABIPlugins.SingletonPopup<DialogConfirm>.Instance.btnNo;
        Assert.True(no.gameObject.activeInHierarchy);
        // Answering No leaves the member in the leader's clan.
        Tap(no);
        Assert.Equal(ClanServer.Member(leader, "").clanId, ClanServer.Member(out1, "").clanId);
        Tap(row(out1).kich);
        Assert.Equal("Are you sure want to expel this member?", Message);
        Yes();
        Assert.Equal("Done", Message);
        Assert.False(row(out1).gameObject.activeSelf);
        // The expelled member's clanId reads 0.
        Assert.Equal(0, ClanServer.Member(out1, "").clanId);

        // Tapping a member's avatar opens that member's profile in the friend leaderboard popup.
        Tap(row(heir).avatar.GetComponent<Button>());
        Assert.Equal("M" + heir, ABIPlugins.SingletonPopup<UIFriendLeaderboard>.Instance.txtName.text);
        Tap(row(heir).tranfer);
        Yes();
        // Handing over sets GAMESTATE.idLeader to the heir, and the former leader no longer sees
        // the request list button.
        Assert.Equal(heir, GAMESTATE.idLeader);
        Assert.False(Reopen().btnShowListAskJoinClan.gameObject.activeSelf);
    }

    [Fact]
    public void C17_ShopSpendsClanGoldOnceForOwnedItems()
    {
        ClanHomeManager c = Open("p4");
        Tap(c.btnShopClan);
        Engine.Frame();
        var items = c.popupShop.items;
        Assert.False(items[2].inActice.activeSelf);
        // Item 2 sets Skin12 and takes clan gold down to 200.
        Tap(items[2].btnBuy);
        Assert.Equal(1, PlayerPrefs.GetInt("Skin12"));
        Assert.Equal("200", c.myClanGold.text);
        Assert.True(items[2].inActice.activeSelf);
        // Buying the owned item a second time takes no clan gold; together with item 1, gold goes
        // from 200 to 50.
        Tap(items[2].btnBuy);
        Tap(items[1].btnBuy);
        Assert.Equal(1, PlayerPrefs.GetInt("EpicChest"));
        // After its purchase, item 1 is marked inactive; item 0 is not.
        Assert.Equal(new[] { false, true }, new[] { items[0].inActice.activeSelf, items[1].inActice.activeSelf });
        // Reopening reads 50 from the server, so the spending was stored and not just shown.
        Assert.Equal("50", Open("p4").myClanGold.text);
    }

    [Fact]
    public void C18_HelpNoticeAndBackThroughThePopupStack()
    {
        // Cleared so the first-time help shows, which blocks Back.
        PlayerPrefs.DeleteAll();
        ClanHomeManager c = Open(Fresh());
        Tap(c.btnDetailClanGold);
        Tap(c.btnDetailClanPoint);
        // While the help is open, Back is blocked and both popups stay on the stack.
        c.BackAction();
        Assert.Equal(2, ClanHomeManager.popup.Count);
        Tap(c.uiNoClan.btnClose);
        Assert.False(c.uiNoClan.help.activeSelf);

        // Back closes the most recently opened popup first.
        c.BackAction();
        Assert.False(c.popupWhatIsClanPoint.gameObject.activeSelf);
        Assert.True(c.popupWhatIsClanGold.gameObject.activeSelf);
        c.BackAction();
        Assert.Empty(ClanHomeManager.popup);

        bool yes = false;
        c.popupNotification.gameObject.SetActive(true);
        // When Show gets actions, Yes runs the first one and closes the notice.
        c.popupNotification.Show("Notice", () => yes = true, () => { });
        Assert.Equal("Notice", c.popupNotification.txtNotification.text);
        Tap(c.popupNotification.btnYes);
        Assert.True(yes);
        Assert.False(c.popupNotification.gameObject.activeSelf);
        // A later notice without actions shows no No and runs no earlier action.
        yes = false;
        c.popupNotification.gameObject.SetActive(true);
        c.popupNotification.Show("Later");
        Assert.False(c.popupNotification.btnNo.gameObject.activeSelf);
        Tap(c.popupNotification.btnYes);
        Assert.False(yes);

        // With the chat open, Back closes only the chat, and the scene stays Clan.
        ChatPanelManager.Instance.isShowed = true;
        c.BackAction();
        Assert.False(ChatPanelManager.Instance.isShowed);
        Engine.Frame();
        Assert.Equal("Clan", SceneManager.loaded.Last());
        // With nothing open, the next Back loads Home.
        c.BackAction();
        Engine.Frame();
        Assert.Equal("Home", SceneManager.loaded.Last());
    }

    [Fact]
    public void ArrowsStopAtTheEndsOfTheirLists()
    {
        PlayerPrefs.SetInt("Level", 40);
        string me = Fresh();
        NewClan(me, 30000);
        ClanHomeManager c = Open(me);
        // All three popups are opened before the frame, so each can be checked at its starting
        // values.
        c.ShowCreatClan();
        Tap(c.btnEditClan);
        Tap(c.btnDonate);
        Engine.Frame();
        PopupCreatClan p = c.popupCreatClan;
        // The create popup starts at the lowest level and fee, so only the right arrows show.
        Assert.Equal(new[] { false, true, false, true }, new[] { p.btnTraiLevel, p.btnPhaiLevel, p.btnTraiJoinFee, p.btnPhaiJoinFee }.Select(b => b.gameObject.activeSelf));
        Tap(p.btnPhaiLevel);
        Tap(p.btnPhaiLevel);
        // Two level steps of 10 reach 20 and ten fee steps of 10,000 reach 100,000, both list tops
        // here, so only the left arrows show.
        for (int i = 0; i < 10; i++) Tap(p.btnPhaiJoinFee);
        Assert.Equal(new[] { "20", "100,000" }, new[] { p.requirelevel.text, p.feeJoint.text });
        Assert.Equal(new[] { true, false, true, false }, new[] { p.btnTraiLevel, p.btnPhaiLevel, p.btnTraiJoinFee, p.btnPhaiJoinFee }.Select(b => b.gameObject.activeSelf));

        PopupEditClan e = c.popupEditClan;
        // Edit starts at 10 and 30,000, inside both lists, so all four arrows show.
        Assert.True(new[] { e.btnTraiLevel, e.btnPhaiLevel, e.btnTraiJoinFee, e.btnPhaiJoinFee }.All(b => b.gameObject.activeSelf));
        Tap(e.btnTraiLevel);
        // One left step takes the level from 10 to 0, and seven steps take the fee from 30,000 to
        // 100,000.
        for (int i = 0; i < 7; i++) Tap(e.btnPhaiJoinFee);
        Assert.Equal(new[] { "0", "100,000" }, new[] { e.requirelevel.text, e.feeJoint.text });
        Assert.Equal(new[] { false, true, true, false }, new[] { e.btnTraiLevel, e.btnPhaiLevel, e.btnTraiJoinFee, e.btnPhaiJoinFee }.Select(b => b.gameObject.activeSelf));

        PopupDonate d = c.popupDonate;
        // Gold starts at its bottom value of 10,000, and the crystal at 1, above its bottom.
        Assert.Equal(new[] { false, true, true, true }, new[] { d.leftBtnGold, d.rightBtnGold, d.leftBtnCrystal, d.rightBtnCrystal }.Select(b => b.gameObject.activeSelf));
        // Nine steps take gold from 10,000 to 100,000, and one left step takes the crystal from 1
        // to 0.
        for (int i = 0; i < 9; i++) Tap(d.rightBtnGold);
        Tap(d.leftBtnCrystal);
        Assert.Equal(new[] { "100,000", "0", "10" }, new[] { d.valueDonateGold.text, d.valueDonateCrystal.text, d.valueClanGold.text });
        Assert.Equal(new[] { true, false, false, true }, new[] { d.leftBtnGold, d.rightBtnGold, d.leftBtnCrystal, d.rightBtnCrystal }.Select(b => b.gameObject.activeSelf));

        // A stored level above the leader's own list steps left to the list's top.
        PlayerPrefs.SetInt("Level", 20);
        GAMESTATE.clanInfo.reqLevel = 40;
        // Deactivating and activating the popup again lets it read the changed level values.
        e.gameObject.SetActive(false);
        e.gameObject.SetActive(true);
        Tap(e.btnTraiLevel);
        Assert.Equal("10", e.requirelevel.text);
    }

    [Fact]
    public void OneLevelStepShowsNoLevelArrow()
    {
        // At player level 10 the level list holds one entry, so neither level arrow shows.
        PlayerPrefs.SetInt("Level", 10);
        ClanHomeManager c = Open(Fresh());
        c.ShowCreatClan();
        Engine.Frame();
        Assert.False(c.popupCreatClan.btnPhaiLevel.gameObject.activeSelf);
        Assert.False(c.popupCreatClan.btnTraiLevel.gameObject.activeSelf);
    }

    [Fact]
    public void OnlyTheLeaderEditsListsRequestsExpelsAndHandsOver()
    {
        string leader = Fresh(), member = Fresh();
        NewClan(leader, 0, member);
        ClanHomeManager c = Open(member);
        Assert.False(c.btnShowListAskJoinClan.gameObject.activeSelf);
        Tap(c.btnEditClan);
        // For a member, the edit popup doesn't open.
        Assert.False(c.popupEditClan.gameObject.activeSelf);
        Tap(c.btnLeaderBoard);
        Assert.All(c.popupTopMember.handleList.listMember.Where(r => r.gameObject.activeSelf), r => Assert.False(r.kich.gameObject.activeSelf || r.tranfer.gameObject.activeSelf));

        var errors = new System.Collections.Generic.List<string>();
        // Each leader-only request sent directly is refused by the server with the same message,
        // so the check is not only on the screen.
        DungRequestBehaviour.mEditClan.Request(new ClanInfo { name = "x" }, ok => { }, errors.Add);
        DungRequestBehaviour.mKichMember.Request(leader, ok => { }, errors.Add);
        DungRequestBehaviour.mRelinquishLeader.Request(leader, ok => { }, errors.Add);
        DungRequestBehaviour.mFetchJoinClan.Request(ok => { }, errors.Add, list => { });
        Assert.Equal(4, errors.Count(e => e == "Only the Clan's leader can do this"));
        // The refused handover leaves the leader unchanged.
        Assert.Equal(leader, ClanServer.LeaderId(GAMESTATE.memberInfo.clanId));
    }
}
