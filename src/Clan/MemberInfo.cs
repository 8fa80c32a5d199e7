/*
 * One clan member's record; userId and name start empty, not null.
 */
namespace Clan
{
    public class MemberInfo
    {
        public int clanId;
        public string userId = "";
        public string name = "";
        public int point;
        public int gold;
    }
}
