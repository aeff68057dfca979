namespace AnyPDF.Renderers.AdMob
{
    /// <summary>
    /// Banner sizes an AdMobView can ask for; the platform renderer maps each to its native size.
    /// </summary>
    public enum AdSizeEx
    {
        Banner,
        Fluid,
        FullBanner,
        LargeBanner,
        Leaderboard,
        MediumRectangle,
        SmartBanner,
        WideSkyscraper
    }
}
