/*
 * End-to-end tests of the documents screens. Each test gets its own AppHost, and so a fresh data
 * folder, and is signed in as user-1. Documents are seeded through the app's own DatabaseService
 * and StorageService, then the app is launched and driven by tapping rows, clicking buttons and
 * activating toolbar items. Dialog answers are queued as console input before the action that asks
 * for them. Results are read from the visible rows, the captured console output and the stored
 * records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnyPDF.Models;
using AnyPDF.Renderers.AdMob;
using AnyPDF.Services.Database;
using AnyPDF.Services.Storage;
using AnyPDF.Utils;
using AnyPDF.ViewModels;
using AnyPDF.Views;
using Syncfusion.ListView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;
using Xunit;

namespace AnyPDF.Tests
{
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// A fixed UTC day keeps seeded UpdatedDate values, and their order, the same on every run.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc);

        readonly AppHost _host = new AppHost();

        public DocumentTests()
        {
            // Field initializers run before this body, so the user is set only after AppHost has
            // pointed storage at a fresh folder.
            AppSettings.User = new User { Id = "user-1", Email = "ann@example.com" };
        }

        /// <summary>A document as an earlier import left it: record, PDF and thumbnail.</summary>
        static FirebaseFileInfo Seed(string name, int daysAgo = 0, long size = 1000)
        {
            var database = new DatabaseService();
            var storage = new StorageService();
            var info = new FirebaseFileInfo { FileName = name, PageCount = 2, FileSize = size, UpdatedDate = Day.AddDays(-daysAgo) };
            // The record is added first because its key is the Id under which the PDF and
            // thumbnail are stored; the update then writes their paths back to the record.
            info.Id = database.AddFileInfo(info).Result.Key;
            info.FilePath = storage.AddFile(info.Id, name, TestPdf.Make(2)).Result;
            info.ThumbnailPath = storage.AddFile(info.Id, "_thumbnail_.jpeg", new byte[] { 0xFF, 0xD8 }).Result;
            database.UpdateFileInfo(info).Wait();
            return info;
        }

        DocumentsPage OpenDocuments()
        {
            _host.Launch();
            return AppHost.WaitForPage<DocumentsPage>();
        }

        static SfListView DocumentList(DocumentsPage page) => page.FindByName<SfListView>("lvDocuments");

        static List<string> Names(DocumentsPage page) =>
            DocumentList(page).Children.Select(r => ((FirebaseFileInfo)r.BindingContext).FileName).ToList();

        static void TapRow(SfListView list, Func<object, bool> match) => AppHost.Tap(list.Children.First(r => match(r.BindingContext)));

        static void Act(DocumentsPage page, string action, FirebaseFileInfo file)
        {
            var row = DocumentList(page).Children.First(r => ((FirebaseFileInfo)r.BindingContext).Id == file.Id);
            // The first ImageButton in a row opens that document's options panel; the action is
            // then tapped by title in the panel's only DocumentOptionsView list.
            AppHost.Find<ImageButton>(row).First().SendClicked();
            var actions = AppHost.Find<SfListView>(AppHost.Find<DocumentOptionsView>(page).Single()).Single();
            TapRow(actions, a => ((ActionModel)a).Title == action);
        }

        static bool PanelOpen(DocumentsPage page) => ((DocumentsViewModel)page.BindingContext).IsOptionPanelOpened;

        DocumentDetailPage OpenDetail(FirebaseFileInfo file)
        {
            var page = OpenDocuments();
            TapRow(DocumentList(page), f => ((FirebaseFileInfo)f).Id == file.Id);
            return AppHost.WaitForPage<DocumentDetailPage>();
        }

        /// <summary>
        /// Activates a toolbar item by its text; the layout options item has empty text, so
        /// Activate(page, "") opens that drawer.
        /// </summary>
        static void Activate(Page page, string item) => ((IMenuItemController)page.ToolbarItems.First(t => t.Text == item)).Activate();

        [Fact]
        public void ListShowsTheUsersFilesNewestFirst()
        {
            var old = Seed("old.pdf", daysAgo: 2, size: 2048);
            Seed("new.pdf");
            // A record with no files stands in for a broken entry and must not be listed.
            new DatabaseService().AddFileInfo(new FirebaseFileInfo { FileName = "broken.pdf" }).Wait();

            var page = OpenDocuments();

            Assert.Equal(new[] { "new.pdf", "old.pdf" }, Names(page));
            // Row 1 is old.pdf, because it is two days older. Its 2048 bytes must show as "2 KB"
            // and its PageCount of 2 as "2 pages".
            var labels = AppHost.Find<Label>(DocumentList(page).Children[1]).Select(l => l.Text).ToList();
            Assert.Contains(old.DisplayUpdatedTime, labels);
            Assert.Contains("2 pages", labels);
            Assert.Contains("2 KB", labels);
        }

        [Fact]
        public void ImportUploadsThePdfAndThumbnailThenOpensIt()
        {
            var page = OpenDocuments();
            var add = AppHost.Find<AnyPDF.Controls.FloatingActionButtonView>(page).Single();

            // An empty answer to the picker chooses nothing, so no record may be stored.
            _host.Answer("");
            add.SendClicked();
            Assert.True(_host.WaitForOutput("Pick a file:"));
            Assert.Empty(new DatabaseService().GetFilesByUser("user-1").Result);

            _host.Answer(TestPdf.Save("report.pdf", 3));
            add.SendClicked();

            var detail = AppHost.WaitForPage<DocumentDetailPage>();
            // The detail title is the file name without ".pdf".
            Assert.Equal("report", detail.Title);
            var file = new DatabaseService().GetFilesByUser("user-1").Result.Single().Object;
            Assert.Equal(3, file.PageCount);
            Assert.Equal(TestPdf.Make(3), File.ReadAllBytes(new Uri(file.FilePath).LocalPath));
            // Only the leading two bytes of the thumbnail are compared, because the generated
            // image's content varies.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(new Uri(file.ThumbnailPath).LocalPath).Take(2));
            // The list refreshes on its own after the import, so the test polls rather than
            // reading it once.
            Assert.True(AppHost.WaitFor(() => Names(page).Contains("report.pdf")));
        }

        [Fact]
        public void ImportOfAFileThatIsNotAPdfAddsNothing()
        {
            var page = OpenDocuments();
            // The file has a .pdf name but no PDF content, so the name alone must not be enough
            // for the import to accept it.
            var path = Path.Combine(Directory.CreateTempSubdirectory("pdf-").FullName, "notes.pdf");
            File.WriteAllText(path, "not a pdf");

            _host.Answer(path);
            AppHost.Find<AnyPDF.Controls.FloatingActionButtonView>(page).Single().SendClicked();

            Assert.True(_host.WaitForOutput("Exception choosing file"), _host.Output);
            Assert.Empty(new DatabaseService().GetFilesByUser("user-1").Result);
            Assert.Same(page, AppHost.CurrentPage);
        }

        [Fact]
        public void TappedRowOpensTheViewerWithTheBannerForAFreeUser()
        {
            var file = Seed("report.pdf");

            var detail = OpenDetail(file);

            Assert.Equal("report", detail.Title);
            // The file path with "&x=.pdf" appended is base64-encoded and then URL-escaped, and
            // the same value is sent as both f and fpath.
            var path = Uri.EscapeDataString(Helper.ToBase64($"{file.FilePath}&x=.pdf"));
            Assert.Equal($"http://pdfviewer.example/pdftron/index?f={path}&fid={file.Id}&fname=report.pdf&fpath={path}&uid=user-1",
                ((UrlWebViewSource)detail.FindByName<WebView>("webViewPdf").Source).Url);
            Assert.True(AppHost.Find<AdMobView>(detail).Single().ShouldDisplayAd);
        }

        /// <summary>Saves through the toolbar; returns the scripts the page evaluated and the CreditChanged count.</summary>
        static (List<string> scripts, int credits) Save(DocumentDetailPage detail, int times)
        {
            var scripts = new List<string>();
            var creditChanges = 0;
            ((IWebViewController)detail.FindByName<WebView>("webViewPdf")).EvalRequested += (s, e) => scripts.Add(e.Script);
            var subscriber = new object();
            MessagingCenter.Subscribe<DocumentDetailViewModel>(subscriber, MessengerKeys.CreditChanged, vm => creditChanges++);
            for (int i = 0; i < times; i++)
            {
                Activate(detail, "Save Changes");
                // Waits until this save's script has been evaluated before the next activation, so
                // each save finishes in turn; the result is not asserted, so a missing script only
                // shows up in the caller's checks.
                AppHost.WaitFor(() => scripts.Count > i);
            }
            // Unsubscribes so that later tests do not count credit messages into this closed-over
            // counter.
            MessagingCenter.Unsubscribe<DocumentDetailViewModel>(subscriber, MessengerKeys.CreditChanged);
            return (scripts, creditChanges);
        }

        [Fact]
        public void FreeUserSpendsOneCreditOnTheFirstSaveOfADocument()
        {
            var file = Seed("report.pdf");

            var (scripts, creditChanges) = Save(OpenDetail(file), 2);

            Assert.Equal(new[] { "saveDocument();", "saveDocument();" }, scripts);
            // Two saves run the save script twice but change credits once: the document's id joins
            // FreeDocuments, so saving the same document again costs nothing.
            Assert.Equal(1, creditChanges);
            var user = new DatabaseService().GetUser("user-1").Result;
            Assert.Equal(2, user.TotalCredits);
            Assert.Equal(new[] { file.Id }, user.FreeDocuments);
            Assert.Equal(2, AppSettings.User.TotalCredits);
        }

        [Fact]
        public void PaidPlanSavesWithoutCredits()
        {
            AppSettings.User = new User { Id = "user-1", CurrentPlan = SubscriptionPlan.Monthly, TotalCredits = 0 };
            var file = Seed("report.pdf");

            var (scripts, creditChanges) = Save(OpenDetail(file), 1);

            Assert.Equal(new[] { "saveDocument();" }, scripts);
            // A monthly plan spends nothing, so credits stay at 0 with no CreditChanged message,
            // and the detail page's banner is off.
            Assert.Equal((0, 0), (creditChanges, AppSettings.User.TotalCredits));
            Assert.False(AppHost.Find<AdMobView>(AppHost.CurrentPage).Single().ShouldDisplayAd);
        }

        [Fact]
        public void WithoutCreditsSavingAsksToUpgrade()
        {
            AppSettings.User = new User { Id = "user-1", TotalCredits = 0 };
            var detail = OpenDetail(Seed("report.pdf"));
            var scripts = new List<string>();
            ((IWebViewController)detail.FindByName<WebView>("webViewPdf")).EvalRequested += (s, e) => scripts.Add(e.Script);

            // With no credits, the confirm dialog answered "Later" leaves the user on the detail
            // page.
            _host.Answer("Later");
            Activate(detail, "Save Changes");
            Assert.True(_host.WaitForOutput("Confirm: Credits: You have no credit remaining."));
            Assert.Same(detail, AppHost.CurrentPage);

            _host.Answer("Upgrade");
            Activate(detail, "Save Changes");
            AppHost.WaitForPage<PremiumPage>();
            // Neither attempt may run the save script: the first was declined and the second went
            // to PremiumPage.
            Assert.Empty(scripts);
        }

        [Fact]
        public void DetailToolbarSharesAndEmailsTheLink()
        {
            var file = Seed("report.pdf");
            var detail = OpenDetail(file);

            Activate(detail, "Share Link");
            Activate(detail, "Email Link");

            // Share and Email print to the console, so the link is checked in the output, with the
            // email body as HTML.
            Assert.True(_host.WaitForOutput($"Email: report.pdf <p><a href='{file.FilePath}'>"), _host.Output);
            Assert.Contains($"Share: Share File Link {file.FilePath}", _host.Output);
        }

        [Fact]
        public void OptionsPanelSharesAndEmailsTheLinkThenCloses()
        {
            var file = Seed("report.pdf");
            var page = OpenDocuments();

            Act(page, "Share Link", file);
            Assert.True(_host.WaitForOutput($"Share: Share File Link {file.FilePath}"), _host.Output);
            // The options panel must close after each action, so the second action starts from a
            // closed panel.
            Assert.True(AppHost.WaitFor(() => !PanelOpen(page)));

            Act(page, "Email Link", file);
            Assert.True(_host.WaitForOutput($"Email: report.pdf <p><a href='{file.FilePath}'>"), _host.Output);
            Assert.True(AppHost.WaitFor(() => !PanelOpen(page)));
        }

        [Fact]
        public void RenameSavesTheAnswerAsThePdfName()
        {
            var file = Seed("report.pdf");
            var page = OpenDocuments();

            _host.Answer("");
            // An empty rename answer keeps the old name but still closes the panel.
            Act(page, "Rename", file);
            Assert.True(AppHost.WaitFor(() => !PanelOpen(page)));
            Assert.Equal(new[] { "report.pdf" }, Names(page));

            _host.Answer("summary");
            Act(page, "Rename", file);
            // The answer "summary" is saved as "summary.pdf" in the list and in the stored record.
            Assert.True(AppHost.WaitFor(() => Names(page).SequenceEqual(new[] { "summary.pdf" })));
            Assert.Equal("summary.pdf", new DatabaseService().GetFilesByUser("user-1").Result.Single().Object.FileName);
        }

        [Fact]
        public void DeleteRemovesTheRecordAndItsFilesOnceConfirmed()
        {
            var file = Seed("report.pdf");
            var page = OpenDocuments();
            // Renaming first means the delete confirmation must show the new name, proving it
            // reads the current record.
            _host.Answer("summary");
            Act(page, "Rename", file);
            Assert.True(AppHost.WaitFor(() => Names(page).SequenceEqual(new[] { "summary.pdf" })));

            _host.Answer("Cancel");
            Act(page, "Delete", file);
            Assert.True(_host.WaitForOutput("Confirm: Delete: Are you sure you want to delete\nsummary.pdf?"), _host.Output);
            Assert.Equal(new[] { "summary.pdf" }, Names(page));

            _host.Answer("Delete");
            Act(page, "Delete", file);
            Assert.True(AppHost.WaitFor(() => Names(page).Count == 0 && !PanelOpen(page)));
            // No "Toast:" line means the delete produced no toast message.
            Assert.DoesNotContain("Toast:", _host.Output);
            Assert.Empty(new DatabaseService().GetFilesByUser("user-1").Result);
            // The PDF and the thumbnail must both be gone from storage along with the record.
            Assert.False(File.Exists(new Uri(file.FilePath).LocalPath) || File.Exists(new Uri(file.ThumbnailPath).LocalPath));
        }

        [Fact]
        public void LayoutOptionsSwitchBetweenGridAndList()
        {
            Seed("report.pdf");
            var page = OpenDocuments();
            var drawer = page.FindByName<SfNavigationDrawer>("sfNavigationDrawer");
            Activate(page, "");
            // The layout toolbar item opens the drawer from the bottom with its content visible.
            Assert.True(drawer.IsOpen && drawer.Position == Position.Bottom && drawer.DrawerContentView.IsVisible);

            var viewOptions = AppHost.Find<SfListView>(AppHost.Find<LayoutOptionsView>(page).Single()).First();
            TapRow(viewOptions, o => ((OptionModel)o).Title == "View as Grid");
            var list = DocumentList(page);
            // The list object is fetched once and reused: switching layout replaces its
            // LayoutManager in place. Grid view gives mode 0, two columns and an item size of 220.
            Assert.Equal((0, 2, 220.0), (AppSettings.DocumentViewMode, ((GridLayout)list.LayoutManager).SpanCount, list.ItemSize));
            Assert.True(list.Children[0].FindByName<Grid>("gridTemplate").IsVisible);
            Assert.False(drawer.IsOpen);

            Activate(page, "");
            TapRow(viewOptions, o => ((OptionModel)o).Title == "View as List");
            // List view gives mode 1, an item size of 75 and a linear layout, and the first row
            // shows the linear template instead of the grid one.
            Assert.Equal((1, 75.0), (AppSettings.DocumentViewMode, list.ItemSize));
            Assert.IsType<LinearLayout>(list.LayoutManager);
            Assert.True(list.Children[0].FindByName<Grid>("linearTemplate").IsVisible);
        }

        [Fact]
        public void LayoutOptionAfterAFailedLoadKeepsAnEmptyList()
        {
            var database = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "Firebase.Database", new Uri(DatabaseService.DatabaseUrl).Host);
            Directory.CreateDirectory(database);
            // Text that is not JSON is written where the database keeps its data, so the first
            // load of documents fails.
            File.WriteAllText(Path.Combine(database, "data.json"), "unreadable");
            var page = OpenDocuments();

            Activate(page, "");
            TapRow(AppHost.Find<SfListView>(AppHost.Find<LayoutOptionsView>(page).Single()).First(), o => ((OptionModel)o).Title == "View as Grid");

            // After the failed load, switching layout must still leave an empty list and a closed
            // panel.
            Assert.Empty(Names(page));
            Assert.False(PanelOpen(page));
        }

        [Fact]
        public void SortOptionsResortTheList()
        {
            // The sizes and ages are chosen so that each sort gives a different order: by name a,
            // b, c; by size c(100), a(200), b(300); by date, newest first, c, b, a.
            Seed("b.pdf", daysAgo: 1, size: 300);
            Seed("a.pdf", daysAgo: 2, size: 200);
            Seed("c.pdf", daysAgo: 0, size: 100);
            var page = OpenDocuments();
            // The sort options are the last list in LayoutOptionsView, and the view options are
            // the first.
            var sortOptions = AppHost.Find<SfListView>(AppHost.Find<LayoutOptionsView>(page).Single()).Last();
            Activate(page, "");

            TapRow(sortOptions, o => ((OptionModel)o).Title == "Sort by Name");
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf" }, Names(page));
            TapRow(sortOptions, o => ((OptionModel)o).Title == "Sort by Size");
            Assert.Equal(new[] { "c.pdf", "a.pdf", "b.pdf" }, Names(page));
            TapRow(sortOptions, o => ((OptionModel)o).Title == "Sort by Date");
            Assert.Equal(new[] { "c.pdf", "b.pdf", "a.pdf" }, Names(page));
            // Sorting by date stores sort mode 0.
            Assert.Equal(0, AppSettings.DocumentSortMode);
        }

        public void Dispose() => _host.Dispose();
    }
}
