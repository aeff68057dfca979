using System;
using System.Threading.Tasks;
using AnyPDF.ViewModels.Base;
using AnyPDF.Views;
using Xamarin.Forms;

namespace AnyPDF.Services.Navigation
{
    /// <summary>
    /// Shows the page named after a view model (XViewModel -> Views.XPage) with a new instance of
    /// that view model as its binding context.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase
        {
            return NavigateToAsync<TViewModel>(null);
        }

        public async Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase
        {
            var viewModelType = typeof(TViewModel);
            var pageTypeName = viewModelType.FullName.Replace(".ViewModels.", ".Views.").Replace("ViewModel", "Page");
            var pageType = viewModelType.Assembly.GetType(pageTypeName)
                ?? throw new InvalidOperationException($"No page for {viewModelType.Name}");

            var page = (Page)Activator.CreateInstance(pageType);
            var viewModel = (ViewModelBase)Activator.CreateInstance(viewModelType);
            page.BindingContext = viewModel;
            await viewModel.InitializeAsync(parameter);

            // Splash stands alone; Login and Home start a new navigation stack; the rest are pushed.
            if (page is SplashPage)
                Application.Current.MainPage = page;
            else if (page is LoginPage || page is HomePage)
                Application.Current.MainPage = new NavigationPage(page);
            else
                await Application.Current.MainPage.Navigation.PushAsync(page);
        }
    }
}
