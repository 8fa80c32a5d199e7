/*
 * One request to join a clan, with its requester, fee, clan and status.
 */
namespace Clan
{
    public class JoinClanReq
    {
        public string reqId;
        public string userId;
        public string name;
        public int cp;
        public int fee;
        public string clanName;
        public int clanAvatar;
        public ClanJoinReqStatus status;
    }
}
