/*
 * Checks the Android-side pieces of the app: the AdMob banner renderer for each subscription plan,
 * the interstitial's load-then-show cycle as seen in captured console output, the menu cell
 * renderer's selection colours and icon tint, the underlined forgot-password link, and the size
 * and cleanup of PDF thumbnails. Tests that need the running app launch it through AppHost and
 * look up views in the page tree. The menu cell test drives the renderer directly and needs no
 * launch, and the thumbnail test only needs AppHost's fresh data folder.
 */
using System;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using AnyPDF.Droid.Providers;
using AnyPDF.Droid.Renderers.AdMob;
using AnyPDF.Droid.Renderers.ListView;
using AnyPDF.Models;
using AnyPDF.Renderers.AdMob;
using AnyPDF.Renderers.ListView;
using AnyPDF.Views;
using FFImageLoading.Forms;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Color = Xamarin.Forms.Color;
using Label = Xamarin.Forms.Label;

namespace AnyPDF.Tests
{
    public class AndroidTests
    {
        [Theory]
        [InlineData(SubscriptionPlan.Free, true)]
        [InlineData(SubscriptionPlan.Annual, false)]
        public void BannerIsBuiltLoadedAndSizedForFreeUsersOnly(SubscriptionPlan plan, bool shown)
        {
            using (var host = new AppHost())
            {
                AppSettings.User = new User { Id = "user-1", CurrentPlan = plan };
                host.Launch();
                // The documents page has exactly one banner whichever the plan, so Single throws
                // if the page builds none or several; what differs by plan is whether the renderer
                // creates a native ad view.
                var banner = AppHost.Find<AdMobView>(AppHost.WaitForPage<DocumentsPage>()).Single();

                // The renderer's Control is the native ad view, so a null Control is how the test
                // tells that no ad was built for a paid plan.
                var adView = ((AdMobRenderer)Platform.GetRenderer(banner)).Control;

                Assert.Equal(shown, adView != null);
                if (shown)
                {
                    // Both values are compared in one tuple so a failure shows the size and unit
                    // id together.
                    Assert.Equal((Android.Gms.Ads.AdSize.Banner, "ca-app-pub-0000000000000000/0000000000"), (adView.AdSize, adView.AdUnitId));
                    Assert.Equal((320.0, 50.0), (banner.WidthRequest, banner.HeightRequest));
                }
            }
        }

        [Fact]
        public void InterstitialLoadsOnFirstShowThenShowsAndReloadsAfterClosing()
        {
            using (var host = new AppHost())
            {
                var interstitial = new AdMobInterstitial { AdUnitId = "unit-1" };
                // Counts the console lines reporting a show for this unit id, so the count depends
                // only on what the interstitial printed.
                int Shown() => host.Output.Split('\n').Count(l => l.Contains("interstitial unit-1 shown"));

                // The first Show yields no shown line, and each of the next two yields one, giving
                // the expected 2.
                interstitial.Show();
                Assert.Equal(0, Shown());
                interstitial.Show();
                interstitial.Show();
                Assert.Equal(2, Shown());
            }
        }

        [Fact]
        public void SelectedMenuCellIsRecolouredAndRestored()
        {
            var icon = new CachedImage();
            var text = new Label { TextColor = Color.Gray };
            var cell = new MenuItemViewCell
            {
                View = new StackLayout { Children = { icon, text } },
                SelectedBackgroundColor = Color.Blue,
                SelectedForcegroundColor = Color.White
            };
            var renderer = new MenuItemViewCellRenderer();
            var view = renderer.GetCell(cell, null, null, Android.App.Application.Context);
            // Keeps the native background from before selection; deselecting must put back this
            // very object, not an equal copy.
            var background = view.Background;

            cell.IsSelected = true;
            Assert.Equal(Color.Blue.ToAndroid(), ((ColorDrawable)view.Background).Color);
            Assert.Equal(Color.White, text.TextColor);
            // The tint key carries the colour as red, green, blue, alpha, so white gives 255 in
            // all four and the gray label colour gives 128,128,128,255 after deselecting.
            Assert.Equal("TintTransformation,255,255,255,255,solid", icon.Transformations.Single().Key);

            cell.IsSelected = false;
            Assert.Same(background, view.Background);
            Assert.Equal(Color.Gray, text.TextColor);
            Assert.Equal("TintTransformation,128,128,128,255,solid", icon.Transformations.Single().Key);

            // Rebuilt while selected, then deselected
            cell.IsSelected = true;
            // The cell is rebuilt while it is already selected: the background read right after
            // GetCell must be the one left after deselecting, and the label must go back to gray.
            view = renderer.GetCell(cell, null, null, Android.App.Application.Context);
            background = view.Background;
            cell.IsSelected = false;
            Assert.Same(background, view.Background);
            Assert.Equal(Color.Gray, text.TextColor);

            // A label with no colour of its own leaves the icon untinted
            var plainIcon = new CachedImage();
            // This label has no TextColor of its own, so after selecting and deselecting the icon
            // must carry no tint transformation at all.
            var plain = new MenuItemViewCell { View = new StackLayout { Children = { plainIcon, new Label() } }, SelectedForcegroundColor = Color.White };
            new MenuItemViewCellRenderer().GetCell(plain, null, null, Android.App.Application.Context);
            plain.IsSelected = true;
            plain.IsSelected = false;
            Assert.Empty(plainIcon.Transformations);
        }

        [Fact]
        public void ForgotPasswordLinkIsUnderlined()
        {
            using (var host = new AppHost().Launch())
            {
                var link = AppHost.Find<Label>(AppHost.WaitForPage<LoginPage>(), l => l.Text == "Forgot password?");

                // The underline is checked on the native TextView's paint flags, because that is
                // where the renderer applies it.
                Assert.True(((TextView)Platform.GetRenderer(link).View).PaintFlags.HasFlag(PaintFlags.UnderlineText));
            }
        }

        [Theory]
        [InlineData(200, 300, 293, 440)]
        [InlineData(300, 200, 320, 213)]
        public void ThumbnailFitsThePageInTheViewAtTheDisplayDensity(int pageWidth, int pageHeight, int width, int height)
        {
            using (new AppHost())
            {
                // The view is 160 by 220. For a 200 by 300 page the fit scale is min(160/200,
                // 220/300) = 0.733, which gives 146.7 by 220. The expected 293 by 440 is that size
                // doubled, so the numbers match a display density of 2. A 300 by 200 page scales
                // by 0.533 to 160 by 106.7, giving 320 by 213.
                var thumbnail = new PdfService().CreateThumbnail(TestPdf.Make(3, pageWidth, pageHeight), 0, 160, 220);

                var image = SKBitmap.Decode(thumbnail.CurrentPageThumbnail);
                Assert.Equal((3, width, height), (thumbnail.TotalPage, image.Width, image.Height));
                var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cache");
                Assert.Empty(Directory.GetFiles(cache));
                // On Linux /proc/self/fd lists this process's open file descriptors, so this
                // checks that no file in the cache folder is still held open after the thumbnail
                // is made.
                Assert.DoesNotContain(Directory.GetFiles("/proc/self/fd"), fd => new FileInfo(fd).LinkTarget?.StartsWith(cache) == true);
            }
        }
    }
}
