/*
 * Holds a value with its rules and the outcome of the last check, raising change notifications for
 * each so a bound view can show errors.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;

namespace AnyPDF.Validations
{
    /// <summary>
    /// A value with its validation rules; Validate checks them in order and keeps every failed
    /// rule's message in Errors.
    /// </summary>
    public class ValidatableObject<T> : ObservableObject
    {
        private T _value;
        private List<string> _errors = new List<string>();
        /// <summary>
        /// Starts true, so a value counts as valid until Validate first runs.
        /// </summary>
        private bool _isValid = true;

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public List<string> Errors
        {
            get => _errors;
            set => SetProperty(ref _errors, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public bool Validate()
        {
            // Assigns a new list each time, so SetProperty sees a different reference and
            // notifies; with no rules, Errors is empty and the value is valid.
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            IsValid = !Errors.Any();
            return IsValid;
        }
    }
}
