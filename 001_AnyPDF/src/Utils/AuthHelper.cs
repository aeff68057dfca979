/*
 * Turns a Firebase Auth error reason into a message that can be shown to the user.
 */
using Firebase.Auth;

namespace AnyPDF.Utils
{
    public static class AuthHelper
    {
        /// <summary>
        /// A message for the user for each sign-in error reason; null for a reason it does not map.
        /// </summary>
        public static string AuthErrorReasonToString(AuthErrorReason reason)
        {
            // Only these six reasons have text; every other reason falls to default and returns
            // null, so a caller must supply its own message, as LoginViewModel does with ??.
            switch (reason)
            {
                case AuthErrorReason.InvalidEmailAddress:
                    return "The email address is not valid.";
                case AuthErrorReason.MissingPassword:
                    return "Please enter your password.";
                case AuthErrorReason.WrongPassword:
                    return "The password is wrong.";
                case AuthErrorReason.UnknownEmailAddress:
                    return "There is no account with this email address.";
                case AuthErrorReason.UserDisabled:
                    return "This account has been disabled.";
                case AuthErrorReason.TooManyAttemptedLogins:
                    return "Too many attempts. Please try again later.";
                default:
                    return null;
            }
        }
    }
}
