using Xamarin.Forms;

namespace AnyPDF.Controls
{
    /// <summary>
    /// The app's entry, styled in App.xaml.
    /// </summary>
    public class ExtendedEntry : Entry
    {
    }
}
