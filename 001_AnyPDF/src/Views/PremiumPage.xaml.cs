/*
 * Compiled XAML page that, whenever it appears, hands itself to its binding context if that
 * context implements IHandlePageAppearing, so the view model can run async work.
 */
using AnyPDF.ViewModels;
using AnyPDF.ViewModels.Base;
using AnyPDF.Views.Templates;
using System;
using System.ComponentModel.DataAnnotations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PremiumPage : ContentPage
    {
        #region Constructor
        public PremiumPage()
        {
            InitializeComponent();
        }
        #endregion

        #region On Appearing
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The type test skips the call when the binding context is null or of another type.
            if (BindingContext is IHandlePageAppearing handler)
                await handler.OnPageAppearingAsync(this);
        }
        #endregion
    }
}
