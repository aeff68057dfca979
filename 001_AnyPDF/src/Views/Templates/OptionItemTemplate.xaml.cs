/*
 * Reusable content view for an option item, laid out in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionItemTemplate : ContentView
    {
        public OptionItemTemplate()
        {
            InitializeComponent();
        }
    }
}
