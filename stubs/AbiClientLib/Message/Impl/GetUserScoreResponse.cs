// Stand-in for the game server's client library (not to be had here): the answer to a profile request, the
// player's score record and ranks.
using AbiClientLib.Data;

namespace AbiClientLib.Message.Impl
{
    public class GetUserScoreResponse
    {
        public UserScore user;
        public int rankGlobal;
        public int rankCountry;
    }
}
