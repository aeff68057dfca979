/*
 * Handles the password reset screen. The email is checked against two validation rules, then a
 * reset email is requested through AuthenticationService. The user is told by an alert and sent to
 * the login page.
 */
using AnyPDF.Services.Authentication;
using AnyPDF.Validations;
using AnyPDF.Validations.Rules;
using AnyPDF.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AnyPDF.Utils;
using AnyPDF.Services.Navigation;
using Firebase.Auth;

namespace AnyPDF.ViewModels
{
    public class ForgotPasswordViewModel : ViewModelBase
    {
        #region Fields

        private ValidatableObject<string> _email;

        #endregion

        #region Properties

        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        #endregion

        #region Commands

        public ICommand ResetPasswordCommand => new AsyncCommand(ResetPasswordAsync);

        #endregion

        #region Constructors

        public ForgotPasswordViewModel()
        {
            _email = new ValidatableObject<string>();
            AddValidations();
        }

        #endregion

        /// <summary>
        /// The progress bar is shown before validation, so an invalid email still goes through
        /// finally, which hides it. AuthHelper turns Firebase error reasons into text, and a null
        /// result gives an empty toast.
        /// </summary>
        async Task ResetPasswordAsync()
        {
            try
            {
                await ShowProgressBar("Sending email");

                if (Validate())
                {
                    await AuthenticationService.ResetPasswordAsync(Email.Value);
                    await DialogService.ShowAlertAsync($"We have sent an email to [{Email.Value}] with further instructions", "Reset password", "OK");
                    await NavigationService.NavigateToAsync<LoginViewModel>();
                }
            }
            catch (FirebaseAuthException ex)
            {
                DialogService.ShowToast(AuthHelper.AuthErrorReasonToString(ex.Reason) ?? "", 5000);
            }
            catch (Exception)
            {
                DialogService.ShowToast("Send reset password failed.", 5000);
            }
            finally
            {
                await HideProgressBar();
            }
        }

        /// <summary>
        /// An empty value fails the not-empty rule; a non-empty value must also pass EmailRule.
        /// </summary>
        void AddValidations()
        {
            _email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Email should not be empty" });
            _email.Validations.Add(new EmailRule());
        }

        /// <summary>
        /// On failure, every collected error message is joined one per line into a single toast.
        /// </summary>
        bool Validate()
        {
            bool isValidEmail = _email.Validate();

            if (!isValidEmail)
            {
                DialogService.ShowToast($"Send reset password failed. {string.Join(Environment.NewLine, _email.Errors)}", 5000);
                return false;
            }

            return true;
        }
    }
}
