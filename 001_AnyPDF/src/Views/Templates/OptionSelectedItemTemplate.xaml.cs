/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionSelectedItemTemplate : ContentView
    {
        public OptionSelectedItemTemplate()
        {
            // Builds the XAML-declared child elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
