/*
 * Plain clan record; name and description start empty rather than null.
 */
namespace Clan
{
    public class ClanInfo
    {
        public int clanId;
        public string name = "";
        public string description = "";
        public int avatar;
        public int clanPoint;
        public int clanGold;
        public int memberCount;
        public int reqLevel;
        public int joinFee;
    }
}
