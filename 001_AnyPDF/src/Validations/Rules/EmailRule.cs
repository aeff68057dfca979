/*
 * Rejects email text unless it has exactly one @ with no spaces, and a dot inside the part after
 * the @.
 */
using System.Text.RegularExpressions;

namespace AnyPDF.Validations.Rules
{
    /// <summary>
    /// Passes a user@host.domain address.
    /// </summary>
    public class EmailRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; } = "Email is not valid";

        public bool Check(string value)
        {
            return value != null && Regex.IsMatch(value, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
