/*
 * Wraps an Android interstitial ad so it is loaded, shown and reloaded by itself. A listener
 * created with the wrapper calls Load again whenever the ad is closed, so the next Show finds a
 * fresh ad.
 */
using AnyPDF.Renderers.AdMob;
using Android.App;
using Android.Gms.Ads;

namespace AnyPDF.Droid.Renderers.AdMob
{
    public class AdMobInterstitial : IAdMobInterstitial
    {
        private readonly Android.Gms.Ads.InterstitialAd _ad;

        public AdMobInterstitial()
        {
            _ad = new Android.Gms.Ads.InterstitialAd(Application.Context);

            _ad.AdListener = new InterstitialAdListener(this, _ad);
        }

        public string AdUnitId
        {
            get { return _ad.AdUnitId; }
            // Only the first non-empty ad unit id sticks; later assignments are ignored.
            set
            {
                if (string.IsNullOrEmpty(_ad.AdUnitId))
                {
                    _ad.AdUnitId = value;
                }
            }
        }

        public void Load()
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            // Each listed device receives test ads instead of live ones.
            builder.AddTestDevice("TEST_DEVICE_ID_1");
            builder.AddTestDevice("TEST_DEVICE_ID_2");
            builder.AddTestDevice("TEST_DEVICE_ID_3");
            builder.AddTestDevice("TEST_DEVICE_ID_4");
            builder.AddTestDevice("TEST_DEVICE_ID_5");
            _ad.LoadAd(builder.Build());
        }

        public void Show()
        {
            if (_ad == null) return;

            if (_ad.IsLoaded)
            {
                _ad.Show();
            }
            else
            {
                // When no ad has loaded yet, Show only starts a load, so a later call is needed to
                // display it.
                Load();
            }
        }
    }

    public class InterstitialAdListener : AdListener
    {
        private readonly InterstitialAd _ad;
        private readonly AdMobInterstitial _holder;

        public InterstitialAdListener(AdMobInterstitial holder, InterstitialAd ad)
        {
            _holder = holder;
            _ad = ad;
        }

        public override void OnAdClosed()
        {
            base.OnAdClosed();

            _holder.Load();
        }
    }
}
