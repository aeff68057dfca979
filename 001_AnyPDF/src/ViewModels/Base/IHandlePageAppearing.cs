using System.Threading.Tasks;
using Xamarin.Forms;

namespace AnyPDF.ViewModels.Base
{
    /// <summary>
    /// A view model that its page tells when it appears.
    /// </summary>
    public interface IHandlePageAppearing
    {
        Task OnPageAppearingAsync(VisualElement page);
    }
}
