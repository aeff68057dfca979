/*
 * Checks that a first launch with no saved user shows the splash screen before the login page,
 * judged by the order of the screen lines in the host output.
 */
using AnyPDF.Views;
using Xunit;

namespace AnyPDF.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewUserSeesSplashThenLogin()
        {
            using (var host = new AppHost().Launch())
            {
                AppHost.WaitForPage<LoginPage>();
                var output = host.Output;
                var splash = output.IndexOf("Screen: SplashPage");
                Assert.True(splash >= 0 && splash < output.IndexOf("Screen: LoginPage"), output);
            }
        }
    }
}
