/*
 * Splash page that, each time it appears, passes itself to its binding context if that context
 * implements IHandlePageAppearing, so the view model can start its work.
 */
using AnyPDF.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is IHandlePageAppearing handler) await handler.OnPageAppearingAsync(this);
        }
    }
}
