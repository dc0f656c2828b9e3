// Stand-in for the ads plugin, which can't be had here: it prints where the banner would show or hide, and uses no network.
public static class GoogleMobileAdsPlugin
{
    public static void ShowBannerView() => System.Console.WriteLine("banner shown");
    public static void HideBannerView() => System.Console.WriteLine("banner hidden");
}
