// Part of the start, which stands in for the Unity player (not to be had here). Scenes are not written: each
// screen is built as its scene would hold it, a blank prefab of the screen's class (see stubs/UnityEngine/Prefab.cs)
// plus the scene values that only the scene sets: list lengths, the objects that start inactive, the few objects
// that the code finds in the scene, and what the inspector wires to buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The names accepted on the command line and by load; each is also its scene's name, except
    /// ClanHomeManager, whose scene is Clan.
    /// </summary>
    public static readonly string[] Screens =
    {
        "ClanHomeManager", "Manager", "ManagerGift", "UIRewardBoss", "UIDoubleGold", "UIQuickPlay1vs1",
        "UIQuickPlay1vs3", "LeaderboardNew"
    };

    /// <summary>The screen that a scene asked for by the code holds, or null.</summary>
    public static string ScreenOf(string scene)
    {
        // The Clan scene holds ClanHomeManager, and the listed screens hold themselves; any other
        // scene gives null.
        if (scene == "Clan") return "ClanHomeManager";
        return Screens.Contains(scene) ? scene : null;
    }

    /// <summary>Loads a new scene holding the screen: the previous scene is unloaded.</summary>
    public static MonoBehaviour Build(string screen)
    {
        // An unknown name throws before any scene is loaded.
        if (!Screens.Contains(screen)) throw new ArgumentException("unknown screen " + screen + "; screens: " + string.Join(", ", Screens));
        SceneManager.LoadScene(screen == "ClanHomeManager" ? "Clan" : screen);
        // A frame runs between loading the scene and building the screen in it.
        Engine.Frame();
        return Open(screen);
    }

    /// <summary>Builds the screen in the scene just loaded, activates it and runs a frame.</summary>
    public static MonoBehaviour Open(string screen)
    {
        MonoBehaviour root;
        switch (screen)
        {
            case "ClanHomeManager": root = ClanHome(); break;
            case "Manager": root = EventScreen(); break;
            case "ManagerGift": root = Gift(); break;
            case "UIRewardBoss": root = RewardBoss(); break;
            case "UIDoubleGold": root = DoubleGold(); break;
            case "UIQuickPlay1vs1": root = QuickPlay1vs1(); break;
            case "UIQuickPlay1vs3": root = QuickPlay1vs3(); break;
            // LeaderboardNew is the only listed screen left for the default; an unlisted name
            // would also build it, so callers pass names from Screens.
            default: root = Leaderboard(); break;
        }
        // The screen is activated only after its builder has placed and wired all its parts.
        root.gameObject.SetActive(true);
        Engine.Frame();
        return root;
    }

    private static MonoBehaviour ClanHome()
    {
        var c = Resources.Load<ClanHomeManager>("ClanHomeManager");
        // Three tab objects, in ClanState order (MyClan, Search, Clans); listBtnMain holds the tab
        // buttons' images in the same order, so an index picks a tab together with its button.
        var tabs = new[] { "MyClanTab", "SearchTab", "ClansTab" }.Select(n => Child(n, c)).ToList();
        c.listObjectMain = tabs;
        c.listBtnMain = new List<Image> { c.btnMainMyclan.image, c.btnMainSearch.image, c.btnMainClans.image };
        // Each tab object becomes the parent of its panels.
        Move(tabs[0], c.myClan, c.noClan);
        Move(tabs[1], c.nameSearch, c.btnSearch, c.ListClanSearch, c.noReq.transform);
        Move(tabs[2], c.btnTop, c.handleListFethClanRandom);
        // The My Clan panel holds the clan's texts and buttons, from dailyQuestCP to btnShowListSentAskJoinClan.
        var fields = typeof(ClanHomeManager).GetFields().Select(f => f.Name).ToList();
        // The fields from dailyQuestCP to btnShowListSentAskJoinClan, inclusive, in the order
        // GetFields returns them; each of them must hold a Component, or the cast below throws.
        int first = fields.IndexOf("dailyQuestCP"), last = fields.IndexOf("btnShowListSentAskJoinClan");
        foreach (var f in fields.Skip(first).Take(last - first + 1))
            Move(c.myClan, (Component)typeof(ClanHomeManager).GetField(f).GetValue(c));
        // The requests that a player with no clan has sent are reached from the no-clan panel.
        Move(c.noClan, c.btnShowListSentAskJoinClan);
        var frame = Child("rewardFrame", c.myClan.transform);
        // The reward button sits in a rewardFrame child of the My Clan panel.
        Move(frame, c.btnRewardClan);
        c.btnRewardClan.gameObject.AddComponent<Animator>().enabled = false;
        // Twenty avatar sprites, named clanAvatar0 to clanAvatar19.
        c.listAvatarClan = Enumerable.Range(0, 20).Select(i => new Sprite { name = "clanAvatar" + i }).ToList();

        // The search results, the random clans and the top-clan popup each get ten inactive rows;
        // every row's join-or-leave object gets a Button wired to that row's JoinOrLeaveClan.
        foreach (var list in new[] { c.ListClanSearch, c.handleListFethClanRandom, c.popupTopClan.handleList })
        {
            list.listClan = Rows<ShowClanInfor>(10, list, "listClan");
            foreach (var row in list.listClan)
                row.joinOrLeaveClan.gameObject.AddComponent<Button>().onClick.AddListener(row.JoinOrLeaveClan);
        }
        var members = c.popupTopMember.handleList;
        members.listMember = Rows<ShowMemberInfor>(10, members, "listMember");
        // The member rows' avatars get Buttons with no listener added here.
        foreach (var row in members.listMember) row.avatar.gameObject.AddComponent<Button>();
        c.popupListAskJoinClan.listMember = Rows<ShowRequestJoinClan>(10, c.popupListAskJoinClan, "listMember");
        c.popupSentListAskJoinClan.listJoinClanRequest = Rows<JoinClanRequets>(10, c.popupSentListAskJoinClan, "listJoinClanRequest");

        var points = c.popupClanPointReward;
        // Three lists of ten, kept parallel by index: the select background, the received
        // background and the receive button of each milestone.
        points.bgSelect = Objects(10, points, "bgSelect");
        points.bgReceived = Objects(10, points, "bgReceived");
        points.btnReceive = Objects(10, points, "btnReceive").Select(o => o.AddComponent<Button>()).ToList();

        var avatars = c.PopupChooseAvatar;
        // Twenty avatar buttons with their chosen marks, one for each sprite in listAvatarClan.
        avatars.btnChooserAvatar = Objects(20, avatars, "btnChooserAvatar").Select(o => o.AddComponent<Button>()).ToList();
        avatars.isChoose = Objects(20, avatars, "isChoose");
        // The chooser's own create and edit popups are hidden and replaced by the screen's popups,
        // so choosing an avatar acts on the popups the screen shows.
        avatars.creatClan.gameObject.SetActive(false);
        avatars.editClan.gameObject.SetActive(false);
        avatars.creatClan = c.popupCreatClan;
        avatars.editClan = c.popupEditClan;

        // Packs 1 and 2 are chests, 3 to 16 skins, 17 to 20 cards, priced in clan gold.
        c.popupShop.items = Rows<ExchangeIteClan>(20, c.popupShop, "items", true);
        // The twenty shop rows are active, and idpack runs from 1 to 20.
        for (int i = 0; i < 20; i++)
        {
            c.popupShop.items[i].idpack = i + 1;
            // Prices by index: 0 gives 50, 1 gives 150, 2 to 15 give 300, and 16 to 19 give 200;
            // so pack 16 costs 300 and pack 17 costs 200.
            c.popupShop.items[i].price = i == 0 ? 50 : i == 1 ? 150 : i < 16 ? 300 : 200;
        }

        // The donate popup's labels as the scene shows them before an arrow is tapped: 10,000 gold and 1 crystal.
        c.popupDonate.valueDonateGold.text = "10,000";
        // Must agree with the donate popup's initial amounts: 1 crystal here, and 3 clan gold.
        c.popupDonate.valueDonateCrystal.text = "1";
        c.popupDonate.valueClanGold.text = "3";
        // Yes and No are wired here, where the inspector would wire them in a scene.
        c.popupNotification.btnYes.onClick.AddListener(c.popupNotification.ButtonYes);
        c.popupNotification.btnNo.onClick.AddListener(c.popupNotification.ButtonNo);
        // All popups start hidden, so only the tab panels show when the screen opens.
        Inactive(c.popupEditClan, c.popupTopClan, c.popupTopMember, c.popupNotification, c.PopupChooseAvatar,
            c.popupCreatClan, c.popupDonate, c.popupShop, c.popupReward, c.popupSentListAskJoinClan,
            c.popupListAskJoinClan, c.popupClanPointReward, c.popupWhatIsClanPoint, c.popupWhatIsClanGold);
        c.uiNoClan.help.SetActive(false);
        c.popupCreatClan.notiOb.SetActive(false);
        c.popupEditClan.notiOb.SetActive(false);
        return c;
    }

    private static MonoBehaviour EventScreen()
    {
        // The screen that opens the event (Home, not among these screens) has sent the saved score and level
        // first, as the event screen's Start does, so that it opens on the server's answer.
        DungRequestBehaviour.mPushEvent.Requestt(PlayerPrefs.GetInt("coin" + GAMESTATE.nameEvent), PlayerPrefs.GetInt("Level" + GAMESTATE.nameEvent));
        // Below, ListAward's pair for level i is (500 × i, 5 + i): level 1 gives (500, 6), and
        // level 20 gives (10000, 25).
        var m = Resources.Load<Manager>("Manager");
        // One (level reward, wave reward) pair per event level.
        m.ListAward = Enumerable.Range(1, 20).Select(i => new Vector2(500 * i, 5 + i)).ToArray();
        // Five active price labels under the IAP panel, each starting as "--".
        m.pricepack = Rows<Text>(5, m.Iap.transform, "pricepack", true).ToArray();
        foreach (var p in m.pricepack) p.text = "--";
        // Fifty inactive leaderboard rows, each holding its own index from 0 to 49.
        m.topeventleader = Rows<TopEvent>(50, m.Leadboard.transform, "topeventleader").ToArray();
        for (int i = 0; i < 50; i++) m.topeventleader[i].index = i;
        // The main panel's rows are numbered from 0 too, moved under Main and hidden.
        for (int i = 0; i < m.topeventMain.Length; i++)
        {
            m.topeventMain[i].index = i;
            Move(m.Main, m.topeventMain[i]);
            m.topeventMain[i].gameObject.SetActive(false);
        }
        // The player's own row gets index -1, outside the listed rows' 0 to 49, and sits on the
        // leaderboard panel.
        m.user.index = -1;
        Move(m.Leadboard, m.user);
        // Four exchanges as (price, gold): 500 for 5000, 1000 for 12000, 3000 for 40000, and 5000
        // for 70000.
        int[][] exchanges = { new[] { 500, 5000 }, new[] { 1000, 12000 }, new[] { 3000, 40000 }, new[] { 5000, 70000 } };
        m.exchange = Rows<ExchangeAward>(exchanges.Length, m.Exchange.transform, "exchange", true).ToArray();
        for (int i = 0; i < exchanges.Length; i++)
        {
            m.exchange[i].price = exchanges[i][0];
            m.exchange[i].gold = exchanges[i][1];
        }
        Move(m.Levelframe, m.levelframe, m.ProcessGame, m.RewardLevel, m.RewardWave);
        Move(m.GiveGift, m.GiftCoin, m.GifCrystal, m.Title);
        // The exchange, leaderboard and IAP panels start hidden.
        Inactive(m.Exchange, m.Leadboard, m.Iap);
        SoundClick();
        return m;
    }

    private static MonoBehaviour Gift()
    {
        var g = Resources.Load<ManagerGift>("ManagerGift");
        // Twenty entries for the first set, each with a sprite named item1 to item20.
        g._set1 = Enumerable.Range(1, 20).Select(i => new InforSet1 { _sprite = new Sprite { name = "item" + i } }).ToArray();
        // Twenty-five frames, each with AvatarFrame as nameindex and an index from 1 to 25.
        g._set2 = Enumerable.Range(1, 25).Select(i => new InforSet2
        {
            _sprite_boder = new Sprite { name = "frame" + i }, _sprite_Ìnor = new Sprite { name = "badge" + i },
            name = "Frame " + i, nameindex = "AvatarFrame", index = i
        }).ToArray();
        // Sixteen pictures, with nameindex Picture1 to Picture16.
        g._set3 = Enumerable.Range(1, 16).Select(i => new InforSet3
        {
            _sprite = new Sprite { name = "picture" + i }, name = "Picture " + i, nameindex = "Picture" + i
        }).ToArray();
        // Three active text slots and three images under the gift screen.
        g.data1 = Rows<Text>(3, g.transform, "data1", true).ToArray();
        g.sprite1 = Rows<Image>(3, g.transform, "sprite1", true).ToArray();
        return g;
    }

    private static MonoBehaviour RewardBoss()
    {
        var b = Resources.Load<UIRewardBoss>("UIRewardBoss");
        // The claim button is wired where the inspector would wire it.
        b.btnClaimReward.onClick.AddListener(b.ClickClaimReward);
        // Each reward icon holds its own count text.
        Move(b.chestNormal, b.txtNormal);
        Move(b.chestEpic, b.txtEpic);
        Move(b.gold, b.txtGold);
        Move(b.crystal, b.txtCrystal);
        // The reward panel holds the reward icons and the claim button.
        Move(b.objReward, b.chestNormal, b.chestEpic, b.gold, b.crystal);
        Move(b.objReward, b.btnClaimReward);
        // Both parts come from their prefabs and start active under the screen.
        Add<UIRewardAll>(b, true);
        var boss = Add<OnlyBossTypeManager>(b, true);
        // The manager's own reward screen is hidden and replaced by this one, so the manager
        // drives the screen being shown.
        boss.uiRewardBoss.gameObject.SetActive(false);
        boss.uiRewardBoss = b;
        return b;
    }

    private static MonoBehaviour DoubleGold()
    {
        var d = Resources.Load<UIDoubleGold>("UIDoubleGold");
        Add<UIRewardAll>(d, true);
        Add<GoldDoubleView>(d, true);
        Move(d.objCrystal, d.txtBonusCrystal);
        // The bonus button holds the bonus gold text and the crystal group, which holds the bonus
        // crystal text.
        Move(d.btnBonus, d.txtBonusGold, d.objCrystal.transform);
        Move(d.btnDouble, d.txtDoubleGold);
        // Both buttons start hidden.
        Inactive(d.btnDouble, d.btnBonus);
        return d;
    }

    private static MonoBehaviour QuickPlay1vs1()
    {
        var q = Resources.Load<UIQuickPlay1vs1>("UIQuickPlay1vs1");
        // Four position markers at x = -300, -100, 100 and 300.
        q.groupPositions = Objects(4, q, "groupPositions").Select(o => o.transform).ToArray();
        for (int i = 0; i < 4; i++) q.groupPositions[i].position = new Vector3(-300 + 200 * i, 0, 0);
        Move(q.groupButton, q.btnGold1000, q.btnGold3000, q.btnGold5000, q.btnGold20k, q.btnCrystal4, q.btnCrystal7);
        // The six stake buttons sit under groupButton and start hidden.
        Inactive(q.btnGold1000, q.btnGold3000, q.btnGold5000, q.btnGold20k, q.btnCrystal4, q.btnCrystal7);
        // Group 1 is 1000, 3000 and 5000 gold plus 4 crystals; group 2 is 5000 and 20k gold plus 4
        // and 7 crystals. btnGold5000 and btnCrystal4 belong to both groups.
        q.group1Buttons = new[] { q.btnGold1000, q.btnGold3000, q.btnGold5000, q.btnCrystal4 }.Select(b => b.transform).ToArray();
        q.group2Buttons = new[] { q.btnGold5000, q.btnGold20k, q.btnCrystal4, q.btnCrystal7 }.Select(b => b.transform).ToArray();
        q.groupHelp.SetActive(false);
        return q;
    }

    private static MonoBehaviour QuickPlay1vs3()
    {
        var q = Resources.Load<UIQuickPlay1vs3>("UIQuickPlay1vs3");
        // The three stake buttons sit under groupButton, and the help group starts hidden.
        Move(q.groupButton, q.btnGold20000, q.btnCrystal2, q.btnCrystal7);
        q.groupHelp.SetActive(false);
        return q;
    }

    private static MonoBehaviour Leaderboard()
    {
        var l = Resources.Load<LeaderboardNew>("LeaderboardNew");
        // NewBotton starts hidden.
        l.NewBotton.SetActive(false);
        SoundClick();
        return l;
    }

    // The object that the screens find by name to play the click sound.
    private static void SoundClick()
    {
        // Created at the scene root, not under the screen.
        new GameObject("SoundClick").AddComponent<SoundFollow>();
    }

    private static GameObject Child(string name, Component parent)
    {
        // A new empty object parented under the component's object.
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    private static List<GameObject> Objects(int count, Component parent, string name)
    {
        // The names carry [i], so printed paths show the element: bgSelect[3] is the fourth.
        return Enumerable.Range(0, count).Select(i => Child(name + "[" + i + "]", parent)).ToList();
    }

    // Rows are blank prefabs placed under the list's object; they start inactive unless the scene shows them.
    private static List<T> Rows<T>(int count, Component parent, string name, bool active = false) where T : Component
    {
        var rows = new List<T>();
        for (int i = 0; i < count; i++)
        {
            // Game MonoBehaviours, whose types have no namespace, are loaded through
            // Resources.Load under the row's name; other components, such as Text or Image, are
            // added to a new child object.
            var row = typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) && typeof(T).Namespace == null
                ? Resources.Load<T>(name + "[" + i + "]")
                : Child(name + "[" + i + "]", parent).AddComponent<T>();
            // Loaded rows are moved under the parent here; child rows are already there.
            row.transform.SetParent(parent.transform);
            row.gameObject.SetActive(active);
            rows.Add(row);
        }
        return rows;
    }

    private static T Add<T>(Component screen, bool active) where T : MonoBehaviour
    {
        // The part's prefab is loaded by its class name and placed under the screen.
        var part = Resources.Load<T>(typeof(T).Name);
        part.transform.SetParent(screen.transform);
        part.gameObject.SetActive(active);
        return part;
    }

    private static void Move(GameObject parent, params Component[] parts)
    {
        // Each part is moved under the parent, in the order given.
        foreach (var p in parts) p.transform.SetParent(parent.transform);
    }

    private static void Move(Component parent, params Component[] parts)
    {
        Move(parent.gameObject, parts);
    }

    private static void Move(GameObject parent, params GameObject[] parts)
    {
        foreach (var p in parts) p.transform.SetParent(parent.transform);
    }

    private static void Inactive(params Component[] parts)
    {
        // Deactivates each part's object.
        foreach (var p in parts) p.gameObject.SetActive(false);
    }

    private static void Inactive(params GameObject[] parts)
    {
        foreach (var p in parts) p.SetActive(false);
    }
}
