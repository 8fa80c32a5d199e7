// Stand-in for the balancing server's request in the game server's client library (not to be had here): it
// answers at once, with no room (-1) and no message, unless a test has set a message and its link.
using System;

namespace AbiClientLib
{
    public class PvPBalanceTrafficBehaviour
    {
        public string msg = string.Empty;
        public string actionLink = string.Empty;

        public void Request(int cp, int opponents, int bet, BetType betType, int mode, string text, Action<int, string, string> callback)
        {
            Console.WriteLine("[balance] cp " + cp + ", " + opponents + " opponents, stake " + bet + " " + betType + ", mode " + mode);
            callback(-1, msg, actionLink);
        }
    }
}
