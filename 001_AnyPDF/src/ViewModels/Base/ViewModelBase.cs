/*
 * Base for the app's view models. It provides service properties that query Locator.Instance on
 * every access, an initialization hook with a flag, and loading-indicator helpers over
 * IDialogService. Locator.Build must run before any service is used, or Resolve falls back to
 * DependencyService.
 */
using System.Threading.Tasks;
using AnyPDF.Models;
using AnyPDF.Services.Authentication;
using AnyPDF.Services.Database;
using AnyPDF.Services.Dialog;
using AnyPDF.Services.Navigation;
using AnyPDF.Services.Permission;
using AnyPDF.Services.Storage;
using MvvmHelpers;

namespace AnyPDF.ViewModels.Base
{
    public abstract class ViewModelBase : BaseViewModel
    {
        #region Fields

        private bool _isInitialize;

        #endregion

        #region Services

        protected INavigationService NavigationService => Locator.Instance.Resolve<INavigationService>();

        protected IDialogService DialogService => Locator.Instance.Resolve<IDialogService>();

        protected IAuthenticationService AuthenticationService => Locator.Instance.Resolve<IAuthenticationService>();

        protected IDatabaseService DatabaseService => Locator.Instance.Resolve<IDatabaseService>();

        protected IStorageService StorageService => Locator.Instance.Resolve<IStorageService>();

        protected IPermissionService PermissionService => Locator.Instance.Resolve<IPermissionService>();

        #endregion

        #region Properties

        public bool IsInitialize
        {
            get => _isInitialize;
            // SetProperty from MvvmHelpers raises PropertyChanged only when the value actually
            // changes.
            set => SetProperty(ref _isInitialize, value);
        }

        /// <summary>
        /// True for a signed-in user on the Free plan.
        /// </summary>
        public bool IsFreeUser => AuthenticationService.AuthenticatedUser?.CurrentPlan == SubscriptionPlan.Free;

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing by default; a subclass overrides it to use the data passed when navigating.
        /// </summary>
        public virtual Task InitializeAsync(object navigationData)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the indicator synchronously and returns a completed task, so awaiting it adds no
        /// delay.
        /// </summary>
        protected Task ShowProgressBar(string message)
        {
            DialogService.ShowLoading(message);
            return Task.CompletedTask;
        }

        protected Task HideProgressBar()
        {
            DialogService.HideLoading();
            return Task.CompletedTask;
        }

        #endregion
    }
}
