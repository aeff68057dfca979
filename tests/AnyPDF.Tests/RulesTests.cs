/*
 * Unit tests for the validation rule chain and for turning Firebase sign-in error reasons into
 * messages for the user.
 */
using AnyPDF.Utils;
using AnyPDF.Validations;
using AnyPDF.Validations.Rules;
using Firebase.Auth;
using Xunit;

namespace AnyPDF.Tests
{
    public class RulesTests
    {
        [Theory]
        [InlineData(null, new[] { "Email should not be empty", "Email is not valid" })]
        [InlineData("ann@example", new[] { "Email is not valid" })]
        [InlineData("ann@example.com", new string[0])]
        public void EmailValidationReportsEveryFailedRuleInOrder(string value, string[] errors)
        {
            var email = new ValidatableObject<string> { Value = value };
            // Rules report in the order they were added. A null value gives the empty message
            // before the email one, while a non-empty bad address gives only the second.
            email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Email should not be empty" });
            email.Validations.Add(new EmailRule());

            // Validate returns true only when no rule failed.
            Assert.Equal(errors.Length == 0, email.Validate());
            Assert.Equal(errors, email.Errors);
        }

        [Theory]
        [InlineData(AuthErrorReason.WrongPassword, "The password is wrong.")]
        [InlineData(AuthErrorReason.UnknownEmailAddress, "There is no account with this email address.")]
        [InlineData(AuthErrorReason.InvalidEmailAddress, "The email address is not valid.")]
        [InlineData(AuthErrorReason.SystemError, null)]
        public void SignInErrorsMapToMessagesAndOthersToNull(AuthErrorReason reason, string message)
        {
            // Reasons that have no message, such as SystemError, map to null.
            Assert.Equal(message, AuthHelper.AuthErrorReasonToString(reason));
        }
    }
}
