/*
 * Wraps calls to ClanServer in request objects held in static fields. The ones that send the
 * player's id read GAMESTATE.user_id when Request runs, not when the field is made. The Ask and
 * Read kinds run their call through Answer, which turns a ClanServerRefusal into the error
 * callback's message. State, Attend, CancelSentJoin and ProfileBehaviour hand the server's value
 * straight to their callback with no catch. InitClan fills GAMESTATE's clan fields before the Clan
 * scene loads, and some private helpers behind the asks charge the player's wallet after the
 * server call returns.
 */
using System;
using System.Collections.Generic;
using AbiClientLib.Message.Impl;
using Clan;

/// <summary>
/// The game's requests to its servers. Each clan request asks the clan server for the player
/// GAMESTATE.user_id and answers through its callbacks: success, then the data; or the server's message.
/// </summary>
public class DungRequestBehaviour : Singleton<DungRequestBehaviour>
{
    public static PushEvent mPushEvent = new PushEvent();
    public static ClamAwardEvent clamAwardEvent = new ClamAwardEvent();

    public static Ask mCheckDonateClan = new Ask(() => ClanServer.CanDonate(GAMESTATE.user_id));
    /// <summary>
    /// Done wraps server calls that return nothing, so these asks report true to success whenever
    /// the server does not refuse.
    /// </summary>
    public static Ask mLeaveClan = new Ask(() => Done(() => ClanServer.Leave(GAMESTATE.user_id)));
    public static Ask mDeleteClan = new Ask(() => Done(() => ClanServer.Delete(GAMESTATE.user_id)));
    public static Ask mClaimAccumClan = new Ask(() => Done(() => ClanServer.ClaimNext(GAMESTATE.user_id)));
    public static State mCheckAttend = new State(() => ClanServer.Attendance(GAMESTATE.user_id));
    public static State mCheckClaimAccum = new State(() => ClanServer.Claimed(GAMESTATE.user_id));
    public static Attend mAttendClan = new Attend();
    public static Ask<string> mRelinquishLeader = new Ask<string>(id => Done(() => ClanServer.HandOver(GAMESTATE.user_id, id)));
    public static Ask<string> mKichMember = new Ask<string>(id => Done(() => ClanServer.Expel(GAMESTATE.user_id, id)));
    public static Ask<ClanInfo> mEditClan = new Ask<ClanInfo>(info => Done(() => ClanServer.Edit(GAMESTATE.user_id, info)));
    public static Ask<ClanInfo> mCreatClan = new Ask<ClanInfo>(CreatClan);
    public static Ask<int> mDonateClan = new Ask<int>(DonateClan);
    /// <summary>
    /// Only the price goes to the server here; PopupShop.Purchase lowers the member's local gold in
    /// its success callback.
    /// </summary>
    public static Ask<int> mBuyShopClan = new Ask<int>(price => Done(() => ClanServer.SpendGold(GAMESTATE.user_id, price)));
    /// <summary>
    /// Arguments go in as fee, then clan id, matching AskJoinClan.
    /// </summary>
    public static Ask<int, int> mAskJoinCLan = new Ask<int, int>(AskJoinClan);
    public static Ask<string, bool> mApproveJoinClan = new Ask<string, bool>((reqId, accept) => Done(() => ClanServer.Approve(GAMESTATE.user_id, reqId, accept)));
    public static CancelSentJoin mCancelSentJoin = new CancelSentJoin();
    public static Read<ClanInfo> mReadTopClan = new Read<ClanInfo>(ClanServer.TopClans);
    public static Read<MemberInfo> mReadTopMember = new Read<MemberInfo>(() => ClanServer.Members(GAMESTATE.user_id));
    public static Read<MemberRewardHistory> mReadHistoryTopMember = new Read<MemberRewardHistory>(() => ClanServer.History(GAMESTATE.user_id));
    public static Read<JoinClanReq> mFetchJoinClan = new Read<JoinClanReq>(() => ClanServer.Received(GAMESTATE.user_id));
    public static Read<JoinClanReq> mFethSentJoinClan = new Read<JoinClanReq>(() => ClanServer.Sent(GAMESTATE.user_id));
    public static SearchClan mSearchClan = new SearchClan();
    public static FetchRandomClan mFetchRandomClan = new FetchRandomClan();
    public static ProfileBehaviour mProfileBehaviour = new ProfileBehaviour();

    /// <summary>
    /// Loads the player's clan state into GAMESTATE, then opens the Clan scene.
    /// </summary>
    public void InitClan()
    {
        // memberInfo has to be read first: the next four calls use the clanId it carries.
        GAMESTATE.memberInfo = ClanServer.Member(GAMESTATE.user_id, GAMESTATE.name);
        int clanId = GAMESTATE.memberInfo.clanId;
        GAMESTATE.clanInfo = ClanServer.Clan(clanId);
        GAMESTATE.idLeader = ClanServer.LeaderId(clanId);
        GAMESTATE.nameLeader = ClanServer.LeaderName(clanId);
        // A clanId of 0 leaves rankClan empty and skips Rank, while Clan, LeaderId and LeaderName
        // are still asked with 0.
        GAMESTATE.rankClan = clanId == 0 ? "" : ClanServer.Rank(clanId).ToString();
        GAMESTATE.contributeClanPoint = ClanServer.Contribution(GAMESTATE.user_id);
        GAMESTATE.inFirst27Day = ClanServer.InFirst27Day();
        Singleton<WaitScene>.Instance.LoadScene("Clan");
    }

    private static bool Done(Action send)
    {
        // Returns true only after send returns; a refusal thrown by send skips the return and is
        // caught in Answer.
        send();
        return true;
    }

    // The creation price that PopupCreatClan checks is paid once the clan is made.
    private static bool CreatClan(ClanInfo info)
    {
        ClanServer.Create(GAMESTATE.user_id, GAMESTATE.name, info);
        // The charge comes only after Create returns, so a refused creation costs nothing. The
        // amounts are negative because GoldInapp adds what it is given: a 60000-gold wallet drops
        // to 10000 and loses 5 crystals.
        Singleton<GoldInapp>.Instance.UpdateGold(-50000, SpendGold.CreateClan);
        Singleton<GoldInapp>.Instance.UpdateCrystal(-5, SpendCrystal.CreateClan);
        return true;
    }

    // The clan's new gold and points are kept for the screen, which shows them on success.
    private static bool DonateClan(int value)
    {
        ClanInfo clan = ClanServer.Donate(GAMESTATE.user_id, value);
        // Only gold and points are copied into the kept clanInfo; its other fields stay as they
        // were.
        GAMESTATE.clanInfo.clanGold = clan.clanGold;
        GAMESTATE.clanInfo.clanPoint = clan.clanPoint;
        return true;
    }

    // The join fee is paid once the request is sent; cancelling it refunds the fee.
    private static bool AskJoinClan(int fee, int clanId)
    {
        ClanServer.AskJoin(GAMESTATE.user_id, GAMESTATE.name, ItemManager.combatPower, fee, clanId);
        // Paid only after AskJoin returns. With a fee of 1000, a refused request leaves gold
        // unchanged and a sent one lowers it by 1000.
        Singleton<GoldInapp>.Instance.UpdateGold(-fee, SpendGold.JoinClan);
        return true;
    }

    /// <summary>
    /// Only ClanServerRefusal is caught; any other exception reaches the caller. The success
    /// callback also runs inside the try, so a refusal it throws goes to error as well.
    /// </summary>
    private static void Answer(Action send, Action<string> error)
    {
        try
        {
            send();
        }
        catch (ClanServerRefusal refusal)
        {
            error(refusal.Message);
        }
    }

    public class Ask
    {
        private readonly Func<bool> send;
        public Ask(Func<bool> send) { this.send = send; }

        public void Request(Action<bool> success, Action<string> error)
        {
            Answer(() => success(send()), error);
        }
    }

    public class Ask<T>
    {
        private readonly Func<T, bool> send;
        public Ask(Func<T, bool> send) { this.send = send; }

        public void Request(T arg, Action<bool> success, Action<string> error)
        {
            Answer(() => success(send(arg)), error);
        }
    }

    public class Ask<T1, T2>
    {
        private readonly Func<T1, T2, bool> send;
        public Ask(Func<T1, T2, bool> send) { this.send = send; }

        public void Request(T1 arg1, T2 arg2, Action<bool> success, Action<string> error)
        {
            Answer(() => success(send(arg1, arg2)), error);
        }
    }

    /// <summary>
    /// The list is read before success(true), so on a refusal neither success nor data runs. When
    /// the read succeeds, data follows success with the same list.
    /// </summary>
    private static void Answer<T>(Func<List<T>> read, Action<bool> success, Action<string> error, Action<List<T>> data)
    {
        Answer(() =>
        {
            List<T> list = read();
            success(true);
            data(list);
        }, error);
    }

    public class Read<T>
    {
        private readonly Func<List<T>> read;
        public Read(Func<List<T>> read) { this.read = read; }

        public void Request(Action<bool> success, Action<string> error, Action<List<T>> data)
        {
            Answer(read, success, error, data);
        }
    }

    public class State
    {
        private readonly Func<int> read;
        public State(Func<int> read) { this.read = read; }

        public void Request(Action<int> callback)
        {
            callback(read());
        }
    }

    public class Attend
    {
        public void Request(Action<bool> callback)
        {
            // SignIn's own bool is passed on, so a false here comes from the server, not from a
            // caught refusal.
            callback(ClanServer.SignIn(GAMESTATE.user_id));
        }
    }

    public class CancelSentJoin
    {
        public void Request(string reqId, Action<bool> callback)
        {
            callback(ClanServer.CancelSent(GAMESTATE.user_id, reqId));
        }
    }

    public class SearchClan
    {
        public void Request(string name, Action<bool> success, Action<string> error, Action<List<ClanInfo>> data)
        {
            Answer(() => ClanServer.Search(name), success, error, data);
        }
    }

    public class FetchRandomClan
    {
        public void Request(int gold, int level, Action<bool> success, Action<string> error, Action<List<ClanInfo>> data)
        {
            Answer(() => ClanServer.RandomClans(GAMESTATE.user_id, gold, level), success, error, data);
        }
    }

    public class ProfileBehaviour
    {
        public void RequestData(string userId, Action<GetUserScoreResponse> callback)
        {
            // Looks up the given userId, which need not be the player's.
            callback(ClanServer.Profile(userId));
        }
    }
}
