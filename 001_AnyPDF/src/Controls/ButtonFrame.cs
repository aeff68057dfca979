using Xamarin.Forms;

namespace AnyPDF.Controls
{
    /// <summary>
    /// A frame used as a button, styled in App.xaml.
    /// </summary>
    public class ButtonFrame : Frame
    {
    }
}
