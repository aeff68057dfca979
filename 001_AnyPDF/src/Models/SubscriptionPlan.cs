/*
 * The user's plan; IsFreeUser in ViewModelBase tests for Free.
 */
namespace AnyPDF.Models
{
    public enum SubscriptionPlan
    {
        Free,
        Monthly,
        Annual
    }
}
