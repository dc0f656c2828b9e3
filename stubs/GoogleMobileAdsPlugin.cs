// Stand-in for the ads plugin: prints where the banner would show or hide.
public static class GoogleMobileAdsPlugin
{
    public static void ShowBannerView() => System.Console.WriteLine("banner shown");
    public static void HideBannerView() => System.Console.WriteLine("banner hidden");
}
