// Stand-in for Android.Gms.Ads (Google Mobile Ads): every request loads at once; sizes in dp times the display density.
using System;
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdLoaded() { }

        public virtual void OnAdClosed() { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        AdSize(int width, int height) { Width = width; Height = height; }

        public static readonly AdSize Banner = new AdSize(320, 50), FullBanner = new AdSize(468, 60),
            LargeBanner = new AdSize(320, 100), Leaderboard = new AdSize(728, 90), MediumRectangle = new AdSize(300, 250),
            WideSkyscraper = new AdSize(160, 600), SmartBanner = new AdSize(-1, -2), Fluid = new AdSize(-3, -4);

        /// <summary>In dp; negative for the sizes that follow the screen.</summary>
        public int Width { get; }

        public int Height { get; }

        /// <summary>A smart banner spans the 360 dp wide screen and is 50 dp high; a fluid one is 0.</summary>
        public int GetWidthInPixels(Context context) => (int)((Width == -1 ? 360 : Math.Max(Width, 0)) * context.Resources.DisplayMetrics.Density);

        public int GetHeightInPixels(Context context) => (int)((Height == -2 ? 50 : Math.Max(Height, 0)) * context.Resources.DisplayMetrics.Density);
    }

    public class AdView : Views.ViewGroup
    {
        public AdView(Context context) : base(context) { }

        public AdListener AdListener { get; set; }

        public AdSize AdSize { get; set; }

        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) => AdListener?.OnAdLoaded();
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public AdListener AdListener { get; set; }

        public string AdUnitId { get; set; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        }

        /// <summary>Prints that the ad shows; the user closes it at once.</summary>
        public void Show()
        {
            Console.WriteLine($"Ad: interstitial {AdUnitId} shown");
            IsLoaded = false;
            AdListener?.OnAdClosed();
        }
    }
}
