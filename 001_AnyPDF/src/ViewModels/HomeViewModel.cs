/*
 * Carries no state or logic of its own beyond ViewModelBase.
 */
using AnyPDF.ViewModels.Base;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    public class HomeViewModel : ViewModelBase
    {
        public HomeViewModel()
        {
        }
    }
}
