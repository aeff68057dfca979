using System.Threading.Tasks;
using AnyPDF.ViewModels.Base;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    /// <summary>
    /// Once the splash page shows, goes on to Home for a saved user, else to Login.
    /// </summary>
    public class SplashViewModel : ViewModelBase, IHandlePageAppearing
    {
        public async Task OnPageAppearingAsync(VisualElement page)
        {
            if (IsInitialize)
                return;

            IsInitialize = true;

            if (AuthenticationService.AuthenticatedUser != null)
                await NavigationService.NavigateToAsync<HomeViewModel>();
            else
                await NavigationService.NavigateToAsync<LoginViewModel>();
        }
    }
}
