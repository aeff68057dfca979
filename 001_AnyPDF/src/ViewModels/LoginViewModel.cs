/*
 * Backs the login form. Two validated string fields get their rules in the constructor. LoginAsync
 * shows a loading indicator, validates both fields, and only when both pass signs in and then
 * opens Home. Every failure becomes a toast, and finally always hides the indicator.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AnyPDF.Utils;
using AnyPDF.Validations;
using AnyPDF.Validations.Rules;
using AnyPDF.ViewModels.Base;
using Firebase.Auth;

namespace AnyPDF.ViewModels
{
    /// <summary>
    /// Signs the user in with email and password, then opens Home.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        #region Fields

        private ValidatableObject<string> _email;
        private ValidatableObject<string> _password;

        #endregion

        #region Properties

        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public ValidatableObject<string> Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// The expression body creates a new AsyncCommand each time the property is read.
        /// </summary>
        public ICommand LoginCommand => new AsyncCommand(LoginAsync);

        public ICommand ForgotPasswordCommand => new AsyncCommand(ForgotPasswordAsync);

        #endregion

        #region Constructors

        public LoginViewModel()
        {
            // The fields are set directly instead of through the properties, so construction
            // raises no PropertyChanged.
            _email = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            AddValidations();
        }

        #endregion

        async Task LoginAsync()
        {
            try
            {
                // The indicator appears before validation, so a failed validation also goes
                // through finally, which hides it again.
                await ShowProgressBar("Signing in");

                if (Validate())
                {
                    await AuthenticationService.LoginAsync(Email.Value, Password.Value);
                    // Navigation runs only after sign-in completes without throwing.
                    await NavigationService.NavigateToAsync<HomeViewModel>();
                }
            }
            catch (FirebaseAuthException ex)
            {
                // An unmapped reason gives null, which ?? replaces before the toast is shown.
                DialogService.ShowToast(AuthHelper.AuthErrorReasonToString(ex.Reason) ?? "", 5000);
            }
            catch (Exception)
            {
                DialogService.ShowToast("Login failed.", 5000);
            }
            finally
            {
                await HideProgressBar();
            }
        }

        Task ForgotPasswordAsync()
        {
            return NavigationService.NavigateToAsync<ForgotPasswordViewModel>();
        }

        void AddValidations()
        {
            _email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Email should not be empty" });
            _email.Validations.Add(new EmailRule());
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Password should not be empty" });
        }

        bool Validate()
        {
            // Both results go into locals before the test, so the password is still validated when
            // the email fails, and the toast can list the errors of both fields.
            bool isValidEmail = _email.Validate();
            bool isValidPassword = _password.Validate();

            if (!isValidEmail || !isValidPassword)
            {
                // The errors follow the prefix, one per line, email errors first.
                DialogService.ShowToast($"Login failed. {string.Join(Environment.NewLine, _email.Errors.Concat(_password.Errors))}", 5000);
                return false;
            }

            return true;
        }
    }
}
