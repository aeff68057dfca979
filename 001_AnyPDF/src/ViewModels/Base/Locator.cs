/*
 * A process-wide service registry: Build maps each interface to a concrete class, wrapped in Lazy
 * so the instance is created on the first Resolve and reused afterwards. Resolve falls back to
 * DependencyService for any type that was not registered.
 */
using System;
using System.Collections.Generic;
using AnyPDF.Services.Authentication;
using AnyPDF.Services.Database;
using AnyPDF.Services.Dialog;
using AnyPDF.Services.Navigation;
using AnyPDF.Services.Permission;
using AnyPDF.Services.Storage;
using Xamarin.Forms;

namespace AnyPDF.ViewModels.Base
{
    /// <summary>
    /// Holds one instance of each service; platform services come from DependencyService.
    /// </summary>
    public class Locator
    {
        private readonly Dictionary<Type, Lazy<object>> _services = new Dictionary<Type, Lazy<object>>();

        public static Locator Instance { get; } = new Locator();

        public void Build()
        {
            // Makes Build run only once; a second call keeps the existing registrations and any
            // instances already created.
            if (_services.Count > 0)
                return;

            Register<INavigationService, NavigationService>();
            Register<IDialogService, DialogService>();
            Register<IAuthenticationService, AuthenticationService>();
            Register<IDatabaseService, DatabaseService>();
            Register<IStorageService, StorageService>();
            Register<IPermissionService, PermissionService>();
        }

        public T Resolve<T>() where T : class
        {
            // The cast holds because Register's constraint makes every stored factory produce a
            // TImplementation that implements the key type.
            return _services.TryGetValue(typeof(T), out var service) ? (T)service.Value : DependencyService.Get<T>();
        }

        private void Register<TService, TImplementation>() where TImplementation : TService, new()
        {
            _services[typeof(TService)] = new Lazy<object>(() => new TImplementation());
        }
    }
}
