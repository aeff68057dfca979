/*
 * Renders an AdMobView as a native Google banner on Android. OnElementChanged builds the AdView
 * once, maps the shared size enum to an AdMob size, and loads a request. The banner listener then
 * reports the loaded ad's size back to the Forms view through OnAdMobViewLoaded, in
 * density-independent units.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AnyPDF.Renderers.AdMob;
using AnyPDF.Droid.Renderers.AdMob;
using Android.Gms.Ads;
using Plugin.CurrentActivity;

[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobRenderer))]

namespace AnyPDF.Droid.Renderers.AdMob
{
    public class AdMobRenderer : ViewRenderer<AdMobView, Android.Gms.Ads.AdView>
    {
        public AdMobRenderer(Android.Content.Context ctx)
            : base(ctx)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AdMobView> e)
        {
            base.OnElementChanged(e);

            // The banner is built only once, and only for an element asking to show ads; otherwise
            // no native control is set.
            if (Control == null && e.NewElement != null && e.NewElement.ShouldDisplayAd)
            {
                Android.Gms.Ads.AdView adView = new Android.Gms.Ads.AdView(Context);
                // Listener, size and unit id are all set before LoadAd: the ad view needs size and
                // unit id before its first load, and the listener must be in place to hear the
                // load finish.
                adView.AdListener = new AdmobBannerListener(e.NewElement, adView);
                adView.AdSize = MapSize(e.NewElement.AdSize);
                adView.AdUnitId = e.NewElement.AdUnitId;

                AdRequest.Builder builder = new AdRequest.Builder();
                // Requests from the listed devices are served test ads.
                builder.AddTestDevice("TEST_DEVICE_ID_1");
                builder.AddTestDevice("TEST_DEVICE_ID_2");
                builder.AddTestDevice("TEST_DEVICE_ID_3");
                builder.AddTestDevice("TEST_DEVICE_ID_4");
                builder.AddTestDevice("TEST_DEVICE_ID_5");
                adView.LoadAd(builder.Build());

                SetNativeControl(adView);
            }
        }

        private Android.Gms.Ads.AdSize MapSize(AdSizeEx adSize)
        {
            switch (adSize)
            {
                case AdSizeEx.Banner:
                    return Android.Gms.Ads.AdSize.Banner;
                case AdSizeEx.Fluid:
                    return Android.Gms.Ads.AdSize.Fluid;
                case AdSizeEx.FullBanner:
                    return Android.Gms.Ads.AdSize.FullBanner;
                case AdSizeEx.LargeBanner:
                    return Android.Gms.Ads.AdSize.LargeBanner;
                case AdSizeEx.Leaderboard:
                    return Android.Gms.Ads.AdSize.Leaderboard;
                case AdSizeEx.MediumRectangle:
                    return Android.Gms.Ads.AdSize.MediumRectangle;
                case AdSizeEx.SmartBanner:
                    return Android.Gms.Ads.AdSize.SmartBanner;
                case AdSizeEx.WideSkyscraper:
                    return Android.Gms.Ads.AdSize.WideSkyscraper;
                // Any size not listed falls back to the standard banner.
                default:
                    return Android.Gms.Ads.AdSize.Banner;
            }
        }
    }

    public class AdmobBannerListener : AdListener
    {
        private readonly AdMobView _adMobView;
        private readonly Android.Gms.Ads.AdView _adView;

        public AdmobBannerListener(AdMobView holder, Android.Gms.Ads.AdView adView)
        {
            _adMobView = holder;
            _adView = adView;
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();

            var density = CrossCurrentActivity.Current.AppContext.Resources.DisplayMetrics.Density;
            int width = _adView.AdSize.GetWidthInPixels(CrossCurrentActivity.Current.AppContext);
            int height = _adView.AdSize.GetHeightInPixels(CrossCurrentActivity.Current.AppContext);

            // Pixels divided by density give units: a 640x100 pixel banner at density 2 reports
            // 320x50, and the int-by-float division keeps fractions.
            _adMobView.OnAdMobViewLoaded(width/density, height/density);
        }
    }
}
