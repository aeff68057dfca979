using Xamarin.Forms;

namespace AnyPDF.Renderers.AdMob
{
    /// <summary>
    /// Banner ad placeholder; the platform renderer builds the native ad when ShouldDisplayAd is set.
    /// </summary>
    public class AdMobView : View
    {
        public static readonly BindableProperty ShouldDisplayAdProperty =
            BindableProperty.Create(nameof(ShouldDisplayAd), typeof(bool), typeof(AdMobView), false);

        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdMobView), string.Empty);

        public static readonly BindableProperty AdSizeProperty =
            BindableProperty.Create(nameof(AdSize), typeof(AdSizeEx), typeof(AdMobView), AdSizeEx.Banner);

        public bool ShouldDisplayAd
        {
            get => (bool)GetValue(ShouldDisplayAdProperty);
            set => SetValue(ShouldDisplayAdProperty, value);
        }

        public string AdUnitId
        {
            get => (string)GetValue(AdUnitIdProperty);
            set => SetValue(AdUnitIdProperty, value);
        }

        public AdSizeEx AdSize
        {
            get => (AdSizeEx)GetValue(AdSizeProperty);
            set => SetValue(AdSizeProperty, value);
        }

        /// <summary>
        /// Called by the renderer once the ad has loaded, with its size in device-independent units.
        /// </summary>
        public void OnAdMobViewLoaded(double width, double height)
        {
            WidthRequest = width;
            HeightRequest = height;
        }
    }
}
