/*
 * A Xamarin.Forms content page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pdftron : ContentPage
    {
        public Pdftron()
        {
            // Builds the XAML-declared controls, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
