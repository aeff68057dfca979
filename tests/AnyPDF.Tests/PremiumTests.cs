/*
 * Drives the running app to the premium screen and checks what buying does. OpenPremium seeds a
 * saved user, launches, waits for the documents list, then navigates to the premium page. Each
 * test presses real controls found by their captions. It then checks the toast output, the plan
 * and credits held in AppSettings and, for paid purchases, the stored database record. The billing
 * implementation's PayNextPurchase flag decides whether a purchase gets paid.
 */
using System.Linq;
using AnyPDF.Models;
using AnyPDF.Services.Navigation;
using AnyPDF.Utils;
using AnyPDF.ViewModels;
using AnyPDF.ViewModels.Base;
using AnyPDF.Views;
using Plugin.InAppBilling;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace AnyPDF.Tests
{
    public class PremiumTests
    {
        static PremiumPage OpenPremium(AppHost host)
        {
            AppSettings.User = new User { Id = "user-1", Email = "ann@example.com" };
            host.Launch();
            AppHost.WaitForPage<DocumentsPage>();
            // The navigation task is not awaited, so the WaitForPage call that follows is what
            // holds the test until the premium page shows.
            Locator.Instance.Resolve<INavigationService>().NavigateToAsync<PremiumViewModel>();
            return AppHost.WaitForPage<PremiumPage>();
        }

        static Button Subscribe(PremiumPage page, string caption) => AppHost.Find<Button>(page, b => b.Text == caption);

        [Fact]
        public void UnpaidPurchaseShowsAMessageAndChangesNothing()
        {
            using (var host = new AppHost())
            {
                var page = OpenPremium(host);
                // Skips the list view's first child, so every remaining row must bind, in order,
                // to an item of PremiumFeatures.
                var features = AppHost.Find<SfListView>(page).Single().Children.Skip(1).Select(r => r.BindingContext);
                Assert.Equal(((PremiumViewModel)page.BindingContext).PremiumFeatures, features);

                Subscribe(page, "$2.99 / month").SendClicked();

                Assert.True(host.WaitForOutput("Toast: The purchase was not completed"), host.Output);
                // An unpaid monthly purchase leaves the user at the starting Free plan with 3
                // credits.
                Assert.Equal((SubscriptionPlan.Free, 3), (AppSettings.User.CurrentPlan, AppSettings.User.TotalCredits));
            }
        }

        [Fact]
        public void PaidPurchasesSaveThePlanOrTenMoreCredits()
        {
            using (var host = new AppHost())
            {
                var page = OpenPremium(host);
                var billing = (InAppBillingImplementation)CrossInAppBilling.Current;
                var creditChanges = 0;
                MessagingCenter.Subscribe<PremiumViewModel>(this, MessengerKeys.CreditChanged, vm => creditChanges++);

                // Set before every purchase in this test, so each of the three purchases is paid.
                billing.PayNextPurchase = true;
                AppHost.Tap(AppHost.Find<Label>(page, l => l.Text == "Buy 10 documents"));
                // The lambda yields 13 only once credits reach 13, which is the starting 3 plus
                // the 10 bought.
                Assert.Equal(13, AppHost.WaitFor(() => AppSettings.User.TotalCredits == 13 ? 13 : 0));

                billing.PayNextPurchase = true;
                Subscribe(page, "$19.99 / year").SendClicked();
                Assert.True(AppHost.WaitFor(() => AppSettings.User.CurrentPlan == SubscriptionPlan.Annual));

                billing.PayNextPurchase = true;
                Subscribe(page, "$2.99 / month").SendClicked();
                Assert.True(AppHost.WaitFor(() => AppSettings.User.CurrentPlan == SubscriptionPlan.Monthly));

                MessagingCenter.Unsubscribe<PremiumViewModel>(this, MessengerKeys.CreditChanged);
                // One CreditChanged message per paid purchase: the credit pack and both
                // subscriptions.
                Assert.Equal(3, creditChanges);
                // Reads the database to show that the last plan was saved there, not only held in
                // AppSettings.
                Assert.Equal(SubscriptionPlan.Monthly, new Services.Database.DatabaseService().GetUser("user-1").Result.CurrentPlan);
            }
        }
    }
}
