using Xamarin.Forms;

namespace AnyPDF.Services.Device
{
    /// <summary>
    /// Device features that need the platform; implemented in each platform head.
    /// </summary>
    public interface IDeviceService
    {
        void SetStatusBarColor(Color color);
    }
}
