/*
 * Reusable content view for one premium feature row, laid out in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PremiumFeatureItemTemplate : ContentView
    {
        public PremiumFeatureItemTemplate()
        {
            InitializeComponent();
        }
    }
}
