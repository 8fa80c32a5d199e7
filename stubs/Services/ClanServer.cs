// Stand-in for the game's clan server (not to be had here), in memory for the run. It starts with four clans
// (Star Hunters, Galaxy Wolves, Red Stars, Dark Comets) of the players p1 to p8, each seeded member with this
// month's reward waiting; a player it does not know yet is a new player with no clan. Its clock is the time
// server's; "once a day" means once per UTC day. A refused request throws ClanServerRefusal with the message.
using System;
using System.Collections.Generic;
using System.Linq;
using AbiClientLib.Data;
using AbiClientLib.Message.Impl;
using Clan;

public static class ClanServer
{
    private class ClanRecord
    {
        public ClanInfo info;
        public string leaderId;
    }

    private class PlayerRecord
    {
        public string id, name, country = "VN";
        public int cp, pvpPoint;
        public int clanId, point, gold, claimed;
        public DateTime donated, signedIn;
        public int[] left = (int[])caps.Clone();
        public List<MemberRewardHistory> rewards = new List<MemberRewardHistory>();
        public bool rewardUnread;
    }

    private class RequestRecord
    {
        public string reqId, userId;
        public int clanId, fee;
        public ClanJoinReqStatus status;
    }

    // The clan points a member may earn in each category: daily, weekly, tournament, PvP, world boss.
    private static readonly int[] caps = { 600, 4400, 600, 1000, 4000 };
    // The clan points a member needs for milestones 1 to 10.
    private static readonly int[] milestones = { 1000, 2000, 5000, 10000, 20000, 30000, 40000, 50000, 70000, 90000 };
    private static readonly int[] milestoneGold = { 0, 0, 0, 0, 0, 50, 100, 200, 500, 1000 };

    private static readonly Dictionary<int, ClanRecord> clans = new Dictionary<int, ClanRecord>();
    private static readonly Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
    private static readonly List<RequestRecord> requests = new List<RequestRecord>();
    private static readonly Random random = new Random();
    private static int nextClanId = 1, nextReqId = 1;

    static ClanServer()
    {
        Seed(10, 10000, "Star Hunters", "Hunting the brightest stars together", 3, "p1", "p2", "p3");
        Seed(0, 0, "Galaxy Wolves", "Everyone is welcome", 7, "p4", "p5");
        Seed(20, 50000, "Red Stars", "Top pilots only", 12, "p6", "p7");
        Seed(0, 20000, "Dark Comets", "", 19, "p8");
        string[] names = { "Aiden", "Bella", "Chen", "Dara", "Emil", "Fiona", "Goran", "Hana" };
        int[] points = { 12000, 6500, 1500, 9000, 2500, 30000, 800, 400 };
        int[] gold = { 800, 300, 120, 500, 100, 2000, 60, 20 };
        for (int i = 0; i < 8; i++)
        {
            PlayerRecord p = players["p" + (i + 1)];
            p.name = names[i];
            p.point = points[i];
            p.gold = gold[i];
            p.cp = 20000 + 5000 * i;
            p.pvpPoint = 2000 - 150 * i;
            p.country = i % 2 == 0 ? "VN" : "US";
            p.left = new[] { 150 * (i % 5), 4400 - 400 * i, 600, 1000 - 100 * i, 4000 };
        }
        players["p1"].claimed = 3;
        foreach (ClanRecord c in clans.Values)
        {
            List<PlayerRecord> members = players.Values.Where(p => p.clanId == c.info.clanId).ToList();
            c.info.clanPoint = members.Sum(p => p.point);
            c.info.clanGold = members.Sum(p => p.gold);
            DateTime now = Now();
            foreach (PlayerRecord p in members)
            {
                float rate = (float)Math.Round((double)p.point / c.info.clanPoint, 2);
                PayReward(p.id, new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc), (int)(c.info.clanGold * rate), rate);
            }
        }
    }

    private static void Seed(int reqLevel, int joinFee, string name, string description, int avatar, params string[] ids)
    {
        var info = new ClanInfo { clanId = nextClanId++, name = name, description = description, avatar = avatar, reqLevel = reqLevel, joinFee = joinFee };
        clans[info.clanId] = new ClanRecord { info = info, leaderId = ids[0] };
        foreach (string id in ids)
        {
            Player(id, id).clanId = info.clanId;
        }
    }

    private static DateTime Now()
    {
        return Singleton<TimeFromToGoogle>.Instance.Now();
    }

    private static PlayerRecord Player(string userId, string name = "")
    {
        PlayerRecord p;
        if (!players.TryGetValue(userId, out p))
        {
            p = players[userId] = new PlayerRecord { id = userId, name = name };
        }
        // A player first met by a request that carries no name gets it from the next one that does.
        if (p.name == "") p.name = name;
        return p;
    }

    private static PlayerRecord Member(string userId)
    {
        PlayerRecord p = Player(userId);
        if (p.clanId == 0) throw new ClanServerRefusal("You are not in a Clan");
        return p;
    }

    private static PlayerRecord Leader(string userId)
    {
        PlayerRecord p = Member(userId);
        if (clans[p.clanId].leaderId != userId) throw new ClanServerRefusal("Only the Clan's leader can do this");
        return p;
    }

    private static PlayerRecord OtherMember(PlayerRecord leader, string userId)
    {
        PlayerRecord p;
        if (!players.TryGetValue(userId, out p) || p.clanId != leader.clanId || p == leader)
            throw new ClanServerRefusal("This player is not a member of your Clan");
        return p;
    }

    private static ClanInfo Copy(ClanRecord c)
    {
        ClanInfo i = c.info;
        return new ClanInfo
        {
            clanId = i.clanId, name = i.name, description = i.description, avatar = i.avatar, clanPoint = i.clanPoint,
            clanGold = i.clanGold, reqLevel = i.reqLevel, joinFee = i.joinFee,
            memberCount = players.Values.Count(p => p.clanId == i.clanId)
        };
    }

    private static List<ClanInfo> Copy(IEnumerable<ClanRecord> list)
    {
        return list.Select(Copy).ToList();
    }

    private static void Join(PlayerRecord p, int clanId)
    {
        p.clanId = clanId;
        p.point = p.gold = p.claimed = 0;
        p.left = (int[])caps.Clone();
    }

    // The player, as the clan screen reads them: clanId 0 when not in a clan.
    public static MemberInfo Member(string userId, string name)
    {
        PlayerRecord p = Player(userId, name);
        return new MemberInfo { clanId = p.clanId, userId = p.id, name = p.name, point = p.point, gold = p.gold };
    }

    // An empty ClanInfo (clanId 0) when there is no such clan.
    public static ClanInfo Clan(int clanId)
    {
        return clans.ContainsKey(clanId) ? Copy(clans[clanId]) : new ClanInfo();
    }

    public static string LeaderId(int clanId)
    {
        return clans.ContainsKey(clanId) ? clans[clanId].leaderId : "";
    }

    public static string LeaderName(int clanId)
    {
        return clans.ContainsKey(clanId) ? players[clans[clanId].leaderId].name : "";
    }

    // The clan's place among all clans by points, from 1.
    public static int Rank(int clanId)
    {
        return clans.Values.OrderByDescending(c => c.info.clanPoint).ToList().FindIndex(c => c.info.clanId == clanId) + 1;
    }

    // The clan points still left to earn: daily, weekly, tournament, PvP, world boss.
    public static int[] Contribution(string userId)
    {
        return (int[])Player(userId).left.Clone();
    }

    public static bool InFirst27Day()
    {
        return Now().Day <= 27;
    }

    public static List<ClanInfo> Search(string text)
    {
        return Copy(clans.Values.Where(c => c.info.name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
    }

    public static List<ClanInfo> TopClans()
    {
        return Copy(clans.Values.OrderByDescending(c => c.info.clanPoint));
    }

    // The clans, in random order, that a player of this gold and level may join, other than their own.
    public static List<ClanInfo> RandomClans(string userId, int gold, int level)
    {
        int own = Player(userId).clanId;
        return Copy(clans.Values.Where(c => c.info.clanId != own && c.info.reqLevel <= level && c.info.joinFee <= gold)
            .OrderBy(c => random.Next()));
    }

    public static List<MemberInfo> Members(string userId)
    {
        int clanId = Member(userId).clanId;
        return players.Values.Where(p => p.clanId == clanId).OrderByDescending(p => p.point)
            .Select(p => Member(p.id, p.name)).ToList();
    }

    public static int Create(string userId, string name, ClanInfo info)
    {
        PlayerRecord p = Player(userId, name);
        if (p.clanId != 0) throw new ClanServerRefusal("You are already in a Clan");
        if (clans.Values.Any(c => string.Equals(c.info.name, info.name, StringComparison.OrdinalIgnoreCase)))
            throw new ClanServerRefusal("This Clan name is already taken");
        var clan = new ClanInfo { clanId = nextClanId++, name = info.name, description = info.description, avatar = info.avatar, reqLevel = info.reqLevel, joinFee = info.joinFee };
        clans[clan.clanId] = new ClanRecord { info = clan, leaderId = userId };
        Join(p, clan.clanId);
        return clan.clanId;
    }

    public static void Edit(string userId, ClanInfo info)
    {
        ClanInfo clan = clans[Leader(userId).clanId].info;
        clan.name = info.name;
        clan.description = info.description;
        clan.avatar = info.avatar;
        clan.reqLevel = info.reqLevel;
        clan.joinFee = info.joinFee;
    }

    public static void AskJoin(string userId, string name, int cp, int fee, int clanId)
    {
        Player(userId, name).cp = cp;
        if (!clans.ContainsKey(clanId)) throw new ClanServerRefusal("This Clan no longer exists");
        if (requests.Any(r => r.userId == userId && r.clanId == clanId && r.status == ClanJoinReqStatus.New))
            throw new ClanServerRefusal("You have already asked to join this Clan");
        requests.Add(new RequestRecord { reqId = "r" + nextReqId++, userId = userId, clanId = clanId, fee = fee });
    }

    private static JoinClanReq Copy(RequestRecord r)
    {
        PlayerRecord p = players[r.userId];
        ClanInfo clan = Clan(r.clanId);
        return new JoinClanReq
        {
            reqId = r.reqId, userId = r.userId, name = p.name, cp = p.cp, fee = r.fee, clanName = clan.name,
            clanAvatar = clan.avatar, status = r.status
        };
    }

    // The New requests to the leader's clan.
    public static List<JoinClanReq> Received(string userId)
    {
        int clanId = Leader(userId).clanId;
        return requests.Where(r => r.clanId == clanId && r.status == ClanJoinReqStatus.New).Select(Copy).ToList();
    }

    public static List<JoinClanReq> Sent(string userId)
    {
        return requests.Where(r => r.userId == userId).Select(Copy).ToList();
    }

    // Accepting lets the player in, drops that request and rejects their other New ones; rejecting keeps the
    // request, Rejected.
    public static void Approve(string userId, string reqId, bool accept)
    {
        int clanId = Leader(userId).clanId;
        RequestRecord r = requests.Find(q => q.reqId == reqId && q.clanId == clanId && q.status == ClanJoinReqStatus.New);
        if (r == null) throw new ClanServerRefusal("This request no longer exists");
        if (!accept)
        {
            r.status = ClanJoinReqStatus.Rejected;
            return;
        }
        PlayerRecord p = players[r.userId];
        if (p.clanId != 0) throw new ClanServerRefusal("This player is already in a Clan");
        Join(p, clanId);
        requests.Remove(r);
        Reject(requests.Where(q => q.userId == p.id));
    }

    // New requests made moot are answered as rejected, so that the sender's sent list refunds their fees.
    private static void Reject(IEnumerable<RequestRecord> moot)
    {
        foreach (RequestRecord q in moot.Where(q => q.status == ClanJoinReqStatus.New)) q.status = ClanJoinReqStatus.Rejected;
    }

    public static bool CancelSent(string userId, string reqId)
    {
        return requests.RemoveAll(r => r.reqId == reqId && r.userId == userId) > 0;
    }

    public static void Leave(string userId)
    {
        PlayerRecord p = Member(userId);
        if (clans[p.clanId].leaderId == userId)
            throw new ClanServerRefusal("You need to transfer the leadership of your clan before your leave");
        Join(p, 0);
    }

    // The leader may delete the clan when no one else is in it.
    public static void Delete(string userId)
    {
        PlayerRecord p = Leader(userId);
        if (players.Values.Any(q => q.clanId == p.clanId && q != p))
            throw new ClanServerRefusal("You need to transfer the leadership of your clan before your leave");
        Reject(requests.Where(r => r.clanId == p.clanId));
        clans.Remove(p.clanId);
        Join(p, 0);
    }

    public static void Expel(string userId, string memberId)
    {
        Join(OtherMember(Leader(userId), memberId), 0);
    }

    public static void HandOver(string userId, string memberId)
    {
        PlayerRecord leader = Leader(userId);
        clans[leader.clanId].leaderId = OtherMember(leader, memberId).id;
    }

    public static bool CanDonate(string userId)
    {
        return Member(userId).donated.Date != Now().Date;
    }

    // Once a day: 100 points to the member and the clan, and 1 clan gold per 10,000 of the value given.
    public static ClanInfo Donate(string userId, int value)
    {
        PlayerRecord p = Member(userId);
        if (!CanDonate(userId)) throw new ClanServerRefusal("You have already donated today");
        p.donated = Now();
        ClanInfo clan = clans[p.clanId].info;
        p.point += 100;
        clan.clanPoint += 100;
        clan.clanGold += value / 10000;
        return Copy(clans[p.clanId]);
    }

    // 2 while a reward is waiting unread, else 1 until signed in today, then 0; -1 when not in a clan.
    public static int Attendance(string userId)
    {
        PlayerRecord p = Player(userId);
        if (p.clanId == 0) return -1;
        if (p.rewardUnread) return 2;
        return p.signedIn.Date == Now().Date ? 0 : 1;
    }

    // Once a day: 100 points to the member and the clan.
    public static bool SignIn(string userId)
    {
        PlayerRecord p = Player(userId);
        if (p.clanId == 0 || p.signedIn.Date == Now().Date) return false;
        p.signedIn = Now();
        p.point += 100;
        clans[p.clanId].info.clanPoint += 100;
        return true;
    }

    // The monthly rewards, newest first; reading them marks the waiting one read.
    public static List<MemberRewardHistory> History(string userId)
    {
        PlayerRecord p = Player(userId);
        p.rewardUnread = false;
        return p.rewards.OrderByDescending(r => r.time)
            .Select(r => new MemberRewardHistory { time = r.time, prize = r.prize, rate = r.rate }).ToList();
    }

    // The month's payout to a member: a share (rate) of the clan's gold.
    public static void PayReward(string userId, DateTime time, int prize, float rate)
    {
        PlayerRecord p = Player(userId);
        p.rewards.Add(new MemberRewardHistory { time = new DateTimeOffset(time).ToUnixTimeSeconds(), prize = prize, rate = rate });
        p.rewardUnread = true;
    }

    // How many milestones the member has claimed, -1 for none.
    public static int Claimed(string userId)
    {
        int claimed = Player(userId).claimed;
        return claimed == 0 ? -1 : claimed;
    }

    // Claims the next milestone, in order, once the member's points reach it; milestones 6 to 10 also give
    // the member clan gold, as PopupClanPointReward adds to its copy.
    public static void ClaimNext(string userId)
    {
        PlayerRecord p = Member(userId);
        if (p.claimed >= milestones.Length) throw new ClanServerRefusal("All milestones are claimed");
        if (p.point < milestones[p.claimed]) throw new ClanServerRefusal("Not enough Clan Points yet");
        p.gold += milestoneGold[p.claimed++];
    }

    // The member's clan gold spent in the clan shop.
    public static void SpendGold(string userId, int price)
    {
        Player(userId).gold -= price;
    }

    // A player's score record and ranks by PvP points, worldwide and in their country; no user when unknown.
    public static GetUserScoreResponse Profile(string userId)
    {
        PlayerRecord p;
        if (!players.TryGetValue(userId, out p)) return new GetUserScoreResponse();
        return new GetUserScoreResponse
        {
            user = new UserScore { n = p.name, idCountry = p.country, pvpPoint = p.pvpPoint },
            rankGlobal = players.Values.Count(q => q.pvpPoint > p.pvpPoint) + 1,
            rankCountry = players.Values.Count(q => q.country == p.country && q.pvpPoint > p.pvpPoint) + 1
        };
    }
}
