// Stand-in for the game server's client library (not to be had here): the player record that the profile popup
// shows. The one-letter fields are the server's own names; what they hold is not known here.
using System.Collections.Generic;

namespace AbiClientLib.Data
{
    public class User
    {
        public string n;
        public int a;
        public int b;
        public int c;
        public int d;
        public int e;
        public int f;
        public int g;
        public int h;
        public int k;
        public string idCountry;
        public long timeSpan;
        public int pvpPoint;
        public List<int> listSpaceShip = new List<int>();
        public List<int> listCard = new List<int>();
        public List<int> listMiniShip = new List<int>();
        public int vip;
    }
}
