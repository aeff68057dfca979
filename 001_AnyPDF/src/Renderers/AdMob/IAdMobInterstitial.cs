namespace AnyPDF.Renderers.AdMob
{
    /// <summary>
    /// Full-screen ad implemented by each platform.
    /// </summary>
    public interface IAdMobInterstitial
    {
        string AdUnitId { get; set; }

        void Load();

        void Show();
    }
}
