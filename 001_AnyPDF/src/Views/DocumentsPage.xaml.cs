/*
 * Code-behind for a list page that sets its Syncfusion list's layout from a stored view-mode
 * setting, reapplies it on each "LayoutOptionSelected" message and passes page-appearing work to
 * its binding context.
 */
using AnyPDF.ViewModels;
using AnyPDF.ViewModels.Base;
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsPage
    {
        public DocumentsPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<LayoutOptionsViewModel>(this, "LayoutOptionSelected", LayoutOptionSelected);
            // Applies the saved mode once at startup; null is fine because the handler ignores its
            // argument.
            LayoutOptionSelected(null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is IHandlePageAppearing handler) await handler.OnPageAppearingAsync(this);
        }

        void LayoutOptionSelected(LayoutOptionsViewModel vm)
        {
            // Mode 0 gives a grid (4 columns on desktop, 2 elsewhere, item size 220); mode 1 gives
            // a single column (item size 75); any other value keeps the current layout.
            switch (AppSettings.DocumentViewMode)
            {
                case 0:
                    lvDocuments.LayoutManager = new GridLayout()
                    {
                        SpanCount = Device.Idiom == TargetIdiom.Desktop ? 4 : 2,
                    };

                    lvDocuments.ItemSize = 220;
                    break;
                case 1:
                    lvDocuments.LayoutManager = new LinearLayout();
                    lvDocuments.ItemSize = 75;
                    break;
            }
        }

        void LayoutOptions_OnClicked(object sender, EventArgs e)
        {
            sfNavigationDrawer.Position = Syncfusion.SfNavigationDrawer.XForms.Position.Bottom;
        }
    }
}
