/*
 * Sells two subscription plans and a pack of document credits through Plugin.InAppBilling. Each
 * command hands PurchaseAsync a product id, its item type and a change to apply to the signed-in
 * user. PurchaseAsync connects to the store, buys, applies the change, saves the user and
 * broadcasts CreditChanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AnyPDF.Models;
using AnyPDF.Utils;
using AnyPDF.ViewModels.Base;
using MvvmHelpers;
using Plugin.InAppBilling;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    /// <summary>
    /// Plans and credit packs bought through in-app billing.
    /// </summary>
    public class PremiumViewModel : ViewModelBase
    {
        #region Constants

        public const string MonthlyProductId = "anypdf.premium.monthly";
        public const string AnnualProductId = "anypdf.premium.annual";
        public const string DocumentsProductId = "anypdf.documents.10";

        #endregion

        #region Command Properties

        /// <summary>
        /// Subscriptions set CurrentPlan, while the document pack adds 10 to TotalCredits, so
        /// buying it twice starting from 5 credits leaves 25.
        /// </summary>
        public ICommand SubscribeMonthlyCommand => new AsyncCommand(() => PurchaseAsync(MonthlyProductId, ItemType.Subscription, user => user.CurrentPlan = SubscriptionPlan.Monthly));

        public ICommand SubscribeAnnualCommand => new AsyncCommand(() => PurchaseAsync(AnnualProductId, ItemType.Subscription, user => user.CurrentPlan = SubscriptionPlan.Annual));

        public ICommand BuyDocumentsCommand => new AsyncCommand(() => PurchaseAsync(DocumentsProductId, ItemType.InAppPurchase, user => user.TotalCredits += 10));

        #endregion

        #region Public Properties

        public ObservableRangeCollection<string> PremiumFeatures { get; } = new ObservableRangeCollection<string>
        {
            "Unlimited documents",
            "Edit and annotate PDFs",
            "Share and email links",
            "No ads"
        };

        /// <summary>
        /// Prices are fixed text here and are not read from the store.
        /// </summary>
        public string MonthlyPrice => "$2.99 / month";

        public string YearlyPrice => "$19.99 / year";

        #endregion

        #region Command Methods

        /// <summary>
        /// Buys the product; only a paid purchase changes the user, who is then saved.
        /// </summary>
        async Task PurchaseAsync(string productId, ItemType itemType, Action<User> applyPurchase)
        {
            // Taken before the try so finally can always disconnect, even when ConnectAsync
            // throws.
            var billing = CrossInAppBilling.Current;
            try
            {
                await ShowProgressBar("Purchasing");

                if (!await billing.ConnectAsync())
                {
                    DialogService.ShowToast("The store is not available. Please try again");
                    return;
                }

                var purchase = await billing.PurchaseAsync(productId, itemType);
                // A null purchase, or any state other than Purchased such as a cancel, stops here
                // without touching the user; the return still runs finally.
                if (purchase?.State != PurchaseState.Purchased)
                {
                    DialogService.ShowToast("The purchase was not completed");
                    return;
                }

                var user = AuthenticationService.AuthenticatedUser;
                // The user changes only after a completed purchase; UpdateUser saves it, and the
                // message tells subscribers that the plan or credits changed.
                applyPurchase(user);
                await AuthenticationService.UpdateUser(user);

                MessagingCenter.Send(this, MessengerKeys.CreditChanged);
            }
            catch (Exception)
            {
                DialogService.ShowToast("Purchase failed. Please try again");
            }
            finally
            {
                // Disconnect runs on every path, including early returns and exceptions, and then
                // the indicator is hidden.
                await billing.DisconnectAsync();
                await HideProgressBar();
            }
        }

        #endregion
    }
}
