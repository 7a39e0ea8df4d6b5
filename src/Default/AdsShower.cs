namespace Default
{
    public static class AdsShower
    {
        /// <summary>
        /// Shows an interstitial ad when the ad plugin has one loaded.
        /// </summary>
        public static void ShowAd()
        {
            if (DordevelLocator.getPlugin().IsInterstitialLoaded)
            {
                DordevelLocator.getPlugin().ShowInterstitial();
            }
        }
    }
}
