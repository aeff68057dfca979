/*
 * Navigation keyed by view model type, with an overload that also carries a parameter object.
 */
using System.Threading.Tasks;
using AnyPDF.ViewModels.Base;

namespace AnyPDF.Services.Navigation
{
    public interface INavigationService
    {
        Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase;

        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase;
    }
}
