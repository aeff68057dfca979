using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutOptionsView : ContentView
    {
        public LayoutOptionsView()
        {
            // Builds the controls declared in the paired XAML, which is compiled at build time;
            // named elements are null before this call.
            InitializeComponent();
        }
    }
}
