using AnyPDF.Droid.Services;
using AnyPDF.Services.Device;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(DeviceService))]

namespace AnyPDF.Droid.Services
{
    public class DeviceService : IDeviceService
    {
        /// <summary>
        /// Colours the status bar of the current activity's window.
        /// </summary>
        public void SetStatusBarColor(Color color)
        {
            CrossCurrentActivity.Current.Activity.Window.SetStatusBarColor(color.ToAndroid());
        }
    }
}
