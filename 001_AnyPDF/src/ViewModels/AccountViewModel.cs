/*
 * Backs the account screen with a version label built from the installed app version and two
 * commands: one opens the store review page for this app's package name, and the other awaits
 * logout before navigating to the login view model.
 */
using AnyPDF.Services;
using AnyPDF.Utils;
using AnyPDF.ViewModels.Base;
using MvvmHelpers;
using Plugin.StoreReview;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    public class AccountViewModel : ViewModelBase
    {
        #region Command Properties

        /// <summary>
        /// Each read of these properties creates a new command instance.
        /// </summary>
        public ICommand OpenAppStoreCommand => new Command(OpenAppStore);

        public ICommand SignOutCommand => new AsyncCommand(SignOut);

        #endregion

        #region Public Properties

        public string AppVersion => $"Version {AppInfo.VersionString}";

        #endregion

        #region Command Methodss

        private void OpenAppStore()
        {
            CrossStoreReview.Current.OpenStoreReviewPage(AppInfo.PackageName);
        }

        private async Task SignOut()
        {
            //Signout user
            await AuthenticationService.LogoutAsync();

            //Navigate to login page
            await NavigationService.NavigateToAsync<LoginViewModel>();
        }

        #endregion
    }
}
