// Stand-in for the maker's cross-promotion ads manager (not to be had here): no ads are shown; its Config holds
// the settings that the game reads, at the values the game is tuned for.
using System;

namespace ABIPlugins
{
    public class CrossAdsManager
    {
        public class CrossAdsConfig
        {
            // Seconds before the double-gold video is offered again.
            public int timeDelayVideoDoubleGold = 300;
            // Ascending combat power thresholds of the PvP ranges; index 0 is 0.
            public int[] combatPowerPvPRanges = { 0, 30000, 70000, 120000, 200000 };
        }

        private static CrossAdsManager instance;

        public static CrossAdsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CrossAdsManager();
                }
                return instance;
            }
        }

        public CrossAdsConfig Config = new CrossAdsConfig();

        public void HideFloatAds()
        {
            Console.WriteLine("[ads] float ads hidden");
        }
    }
}
