// Stand-in for the game server's client library (not to be had here): the request objects the PvP popups use.
using UnityEngine;

namespace AbiClientLib
{
    public class RequestMananger : MonoBehaviour
    {
        public PvPBalanceTrafficBehaviour PvPBalanceTrafficBehaviour1Vs1 = new PvPBalanceTrafficBehaviour();
        public PvPBalanceTrafficBehaviour PvPBalanceTrafficBehaviour1Vs3 = new PvPBalanceTrafficBehaviour();
    }
}
