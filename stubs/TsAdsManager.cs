// Stand-in for the game's ad service: no ads are fetched or shown, each call prints the ad it names.
using System;

public static class TsAdsManager
{
    public static void ShowChartboost()
    {
        Console.WriteLine("Ad shown: Chartboost");
    }

    public static void ShowUnityAd()
    {
        Console.WriteLine("Ad shown: Unity Ads");
    }
}
