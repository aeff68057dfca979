/*
 * Builds the service locator once, loads XAML and opens the splash view model through the
 * navigation service. Between start or resume and sleep it listens for connectivity changes.
 * Without internet access it shows a toast and tints the status bar with the error color;
 * otherwise it restores the primary dark color.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

using AnyPDF.Services.Dialog;
using AnyPDF.Services.Device;
using AnyPDF.Services.Navigation;
using AnyPDF.ViewModels;
using AnyPDF.ViewModels.Base;
using Xamarin.Essentials;
using Syncfusion.Licensing;

namespace AnyPDF
{
    public partial class App : Application
    {
        /// <summary>
        /// Runs before any instance constructor, so InitNavigation can resolve services.
        /// </summary>
        static App()
        {
            Locator.Instance.Build();
        }

        public App()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            // Loads the resources that UpdateConnectivityStatus later reads colors from.
            InitializeComponent();
            InitNavigation();
        }

        protected override void OnStart()
        {
            // Handle when the AnyPDF start
            Connectivity.ConnectivityChanged += ConnectivityOnConnectivityChanged;
            // Applies the current state at once, since the event fires only on later changes.
            UpdateConnectivityStatus(Connectivity.NetworkAccess);
            base.OnStart();
        }

        protected override void OnSleep()
        {
            // Handle when the AnyPDF sleep
            Connectivity.ConnectivityChanged -= ConnectivityOnConnectivityChanged;
        }

        protected override void OnResume()
        {
            // Handle when the AnyPDF resume
            Connectivity.ConnectivityChanged += ConnectivityOnConnectivityChanged;
        }
        
        private Task InitNavigation()
        {
            var navigationService = Locator.Instance.Resolve<INavigationService>();
            return navigationService.NavigateToAsync<SplashViewModel>();
        }

        private void ConnectivityOnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            UpdateConnectivityStatus(e.NetworkAccess);
        }

        private void UpdateConnectivityStatus(NetworkAccess networkStatus)
        {
            // Local or constrained access also counts as offline here.
            if(networkStatus != NetworkAccess.Internet)
            {
                var dialogService = Locator.Instance.Resolve<IDialogService>();
                dialogService.ShowToast("No Internet Connection", 30000);
                var deviceService = Locator.Instance.Resolve<IDeviceService>();
                deviceService.SetStatusBarColor((Color)Current.Resources["ErrorColor"]);
            } else
            {
                var deviceService = Locator.Instance.Resolve<IDeviceService>();
                deviceService.SetStatusBarColor((Color)Current.Resources["PrimaryDarkColor"]);
            }
        }
    }
}
