/*
 * Names of MessagingCenter messages; nameof makes each value equal to its own name, so sender and
 * subscriber match as long as both use the constant.
 */
namespace AnyPDF.Utils
{
    /// <summary>
    /// Message names sent through MessagingCenter.
    /// </summary>
    public static class MessengerKeys
    {
        public const string CreditChanged = nameof(CreditChanged);
        public const string DocumentSaving = nameof(DocumentSaving);
        public const string WebViewNavigating = nameof(WebViewNavigating);
        public const string WebViewNavigated = nameof(WebViewNavigated);
    }
}
