namespace Clan
{
    public class MemberRewardHistory
    {
        // Unix timestamp, in seconds.
        public long time;
        public int prize;
        public float rate;
    }
}
