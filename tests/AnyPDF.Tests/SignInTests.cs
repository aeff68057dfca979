/*
 * End-to-end sign-in tests launch the app through AppHost, fill the login form's two entries and
 * press Login. They then read the saved user in AppSettings, the database record, the current page
 * and the toast or alert lines in the host output. CreateAccount signs in to Firebase directly
 * with the shared test credentials and can store a user record first, so a test can start from an
 * existing account. LaunchSignedIn instead seeds a saved user so the app opens straight to Home.
 */
using System.Linq;
using AnyPDF.Controls;
using AnyPDF.Models;
using AnyPDF.Services.Authentication;
using AnyPDF.Services.Database;
using AnyPDF.Views;
using Firebase.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using User = AnyPDF.Models.User;

namespace AnyPDF.Tests
{
    public class SignInTests
    {
        const string Email = "ann@example.com";
        const string Password = "secret1";

        static void SignIn(string email, string password)
        {
            var page = AppHost.WaitForPage<LoginPage>();
            // The form's entries are taken in order: the first holds the email and the second the
            // password.
            var entries = AppHost.Find<ExtendedEntry>(page).ToList();
            entries[0].Text = email;
            entries[1].Text = password;
            AppHost.Find<Button>(page, b => b.Text == "Login").SendClicked();
        }

        /// <summary>Creates the account (and, when given, its record) as an earlier sign-in would have.</summary>
        static string CreateAccount(User record = null)
        {
            var auth = new FirebaseAuthProvider(new FirebaseConfig(AuthenticationService.FirebaseApiKey))
                .SignInWithEmailAndPasswordAsync(Email, Password).Result;
            if (record != null)
            {
                // The record takes the account's Firebase id so the app finds it when that account
                // signs in.
                record.Id = auth.User.LocalId;
                new DatabaseService().UpdateUser(record).Wait();
            }
            return auth.User.LocalId;
        }

        /// <summary>Launches with a user saved by an earlier sign-in; returns the Home page once it shows.</summary>
        static HomePage LaunchSignedIn(AppHost host)
        {
            AppSettings.User = new User { Id = "user-1", Email = Email };
            host.Launch();
            // Yields null until the main page is a navigation page showing Home, then yields that
            // page.
            return AppHost.WaitFor(() => (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage as HomePage);
        }

        [Fact]
        public void SavedUserSeesHomeWithDocumentsAndAccountTabs()
        {
            using (var host = new AppHost())
            {
                var home = LaunchSignedIn(host);
                // Home holds exactly two tabs: documents first, then account.
                Assert.Equal(new[] { typeof(DocumentsPage), typeof(AccountPage) }, home.Children.Select(p => p.GetType()));
            }
        }

        [Fact]
        public void FirstSignInCreatesAFreeUserWithThreeCredits()
        {
            // No user is seeded here, so the test signs in through the login form.
            using (var host = new AppHost().Launch())
            {
                SignIn(Email, Password);

                AppHost.WaitFor(() => Xamarin.Forms.Application.Current.MainPage is NavigationPage n && n.CurrentPage is HomePage);
                var user = AppSettings.User;
                // A first sign-in gives the Free plan with 3 credits, and the database copy holds
                // the same 3 credits.
                Assert.Equal((Email, SubscriptionPlan.Free, 3), (user.Email, user.CurrentPlan, user.TotalCredits));
                Assert.Equal(3, new DatabaseService().GetUser(user.Id).Result.TotalCredits);
            }
        }

        [Fact]
        public void SignInLoadsTheStoredRecord()
        {
            using (var host = new AppHost())
            {
                // Stores an Annual plan with 0 credits beforehand, so the assertion below shows
                // that sign-in loaded this record rather than creating a new free one.
                var id = CreateAccount(new User { Email = Email, CurrentPlan = SubscriptionPlan.Annual, TotalCredits = 0 });
                host.Launch();
                SignIn(Email, Password);

                AppHost.WaitForPage<DocumentsPage>();
                Assert.Equal((id, SubscriptionPlan.Annual, 0), (AppSettings.User.Id, AppSettings.User.CurrentPlan, AppSettings.User.TotalCredits));
            }
        }

        [Fact]
        public void BadAddressOrPasswordShowsWhyAndSignsNobodyIn()
        {
            using (var host = new AppHost())
            {
                CreateAccount();
                host.Launch();

                // Validation failures carry a "Login failed." prefix, while the wrong password
                // shows the message that AuthHelper maps.
                SignIn("", Password);
                Assert.True(host.WaitForOutput("Toast: Login failed. Email should not be empty"), host.Output);
                SignIn("ann@example", Password);
                Assert.True(host.WaitForOutput("Toast: Login failed. Email is not valid"), host.Output);
                SignIn(Email, "wrong");
                Assert.True(host.WaitForOutput("Toast: The password is wrong."), host.Output);

                // None of the three failed attempts saves a user or leaves the login page.
                Assert.Null(AppSettings.User);
                Assert.IsType<LoginPage>(AppHost.CurrentPage);
            }
        }

        [Fact]
        public void ForgotPasswordSendsTheResetEmailToAKnownAddress()
        {
            using (var host = new AppHost())
            {
                CreateAccount();
                host.Launch();
                AppHost.Tap(AppHost.Find<Label>(AppHost.WaitForPage<LoginPage>(), l => l.Text == "Forgot password?"));

                var page = AppHost.WaitForPage<ForgotPasswordPage>();
                var entry = AppHost.Find<ExtendedEntry>(page).Single();
                var reset = AppHost.Find<Button>(page).Single();

                // Pressed first with the entry empty, then with an address that has no account,
                // and last with the real one.
                reset.SendClicked();
                Assert.True(host.WaitForOutput("Toast: Send reset password failed. Email should not be empty"), host.Output);
                entry.Text = "bob@example.com";
                reset.SendClicked();
                Assert.True(host.WaitForOutput("Toast: There is no account with this email address."), host.Output);
                entry.Text = Email;
                reset.SendClicked();

                // A successful request returns to login and shows an alert naming the address.
                AppHost.WaitForPage<LoginPage>();
                Assert.Contains($"Alert: Reset password: We have sent an email to [{Email}]", host.Output);
            }
        }

        [Fact]
        public void AccountTabShowsVersionRatesAndSignsOut()
        {
            using (var host = new AppHost())
            {
                var home = LaunchSignedIn(host);
                var account = home.Children.OfType<AccountPage>().Single();

                // The first label on the account tab shows the app version.
                Assert.Equal($"Version {AppInfo.VersionString}", AppHost.Find<Label>(account).First().Text);
                AppHost.Find<Button>(account, b => b.Text == "Rate").SendClicked();
                // Rate writes a store review line whose market link is built from the package
                // name.
                Assert.Contains($"Store review: market://details?id={AppInfo.PackageName}", host.Output);

                AppHost.Find<Button>(account, b => b.Text == "Sign out").SendClicked();
                AppHost.WaitForPage<LoginPage>();
                Assert.Null(AppSettings.User);
            }
        }

        [Fact]
        public void LostConnectionShowsAToastAndTheErrorStatusBar()
        {
            using (var host = new AppHost().Launch())
            {
                // Local helper that reads a color from the application's resources.
                Color Resource(string key) => (Color)Application.Current.Resources[key];
                Assert.Equal(Resource("PrimaryDarkColor").ToAndroid(), host.Activity.Window.StatusBarColor);
                try
                {
                    // Losing the network raises a toast and turns the status bar to ErrorColor;
                    // regaining it brings back PrimaryDarkColor.
                    Connectivity.SimulateNetworkAccess(NetworkAccess.None);
                    Assert.Contains("Toast: No Internet Connection", host.Output);
                    Assert.Equal(Resource("ErrorColor").ToAndroid(), host.Activity.Window.StatusBarColor);

                    Connectivity.SimulateNetworkAccess(NetworkAccess.Internet);
                    Assert.Equal(Resource("PrimaryDarkColor").ToAndroid(), host.Activity.Window.StatusBarColor);
                }
                finally
                {
                    // Runs in finally, so the simulated access set above is replaced even when an
                    // assertion fails.
                    Connectivity.SimulateNetworkAccess(null);
                }
            }
        }
    }
}
