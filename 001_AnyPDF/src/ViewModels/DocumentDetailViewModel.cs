/*
 * Shows one stored PDF: navigation data supplies a FirebaseFileInfo, from which a viewer URL and a
 * page title are built, and commands save, share or email the file's link. Saving applies the
 * free-plan credit rule to the authenticated user and persists any credit change through
 * AuthenticationService. It then broadcasts over MessagingCenter so other view models can update
 * the credit display and the document list. Share and email send "ActionSelected" only after the
 * platform call returns, and they report failures as toasts.
 */
using AnyPDF.Models;
using AnyPDF.Services;
using AnyPDF.Utils;
using AnyPDF.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    public class DocumentDetailViewModel : ViewModelBase, IHandlePageAppearing
    {
        #region Class Members

        /// <summary>
        /// Backing field for CurrentFile; assigning it directly raises no property change.
        /// </summary>
        public string _currentFile;
        #endregion

        #region Command Properties

        public ICommand SaveDocumentCommnd => new AsyncCommand(SaveDocumentAsync);
        public ICommand ShareLinkCommnd => new AsyncCommand(ShareFileAsync);
        public ICommand EmailLinkCommnd => new AsyncCommand(EmailFileAsync);

        #endregion

        #region Public Properties

        public string CurrentFile
        {
            get { return _currentFile; }
            set
            {
                _currentFile = value;
                OnPropertyChanged(nameof(CurrentFile));
            }
        }

        public FirebaseFileInfo CurrentFileInfo { get; set; }
        #endregion

        #region Life Cycle Methods

        /// <summary>
        /// Initialize view model async
        /// </summary>
        /// <param name="navigationData"></param>
        /// <returns></returns>
        public async override Task InitializeAsync(object navigationData)
        {
            // Any other navigation data type returns here, so LoadDocument and the base
            // initialization are skipped and CurrentFile stays null.
            CurrentFileInfo = navigationData as FirebaseFileInfo;
            if (CurrentFileInfo == null)
                return;

            //Load Document
            LoadDocument();

            //Initialize
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Page did appear method
        /// </summary>
        /// <returns></returns>
        public async Task OnPageAppearingAsync(VisualElement page)
        {
            // Only the first appearance sets the flag; later appearances return without doing any
            // work.
            if (IsInitialize)
                return;

            //Mark view model as initialized
            IsInitialize = true;

            await Task.CompletedTask;
        }

        #endregion

        #region Command Methods

        private async Task SaveDocumentAsync()
        {
            //Get authenticated user
            var authenticatedUser = AuthenticationService.AuthenticatedUser;
            if (authenticatedUser == null)
                return;

            // Only free-plan users are checked; other plans go straight to the DocumentSaving
            // message. Example: with 1 credit and an unlisted file, the id is added, credits fall
            // to 0 and the user is saved. Saving that file again passes without a charge, while
            // saving a different file now hits the upgrade prompt.
            if (authenticatedUser.CurrentPlan == SubscriptionPlan.Free)
            {
                //User has no remaining credit and this file is not in free documents list
                if (authenticatedUser.TotalCredits <= 0 && !authenticatedUser.FreeDocuments.Contains(CurrentFileInfo.Id))
                {
                    //Show Upgrae Prompt
                    var canUpgrade = await DialogService.ShowConfirmAsync("You have no credit remaining. Upgrade to process more documents", "Credits", "Upgrade", "Later");
                    //should upgrade?
                    if (canUpgrade)
                        //Navigate to plans
                        await NavigationService.NavigateToAsync<PremiumViewModel>();

                    // Returns whether or not the user chose to upgrade, so DocumentSaving is not
                    // sent when credit is lacking.
                    return;
                }

                //Check if this file is in free documents list
                if (!authenticatedUser.FreeDocuments.Contains(CurrentFileInfo.Id))
                {
                    //Add this file id to users free documents list
                    authenticatedUser.FreeDocuments.Add(CurrentFileInfo.Id);

                    //Deduct user credit
                    authenticatedUser.TotalCredits -= 1;

                    //UpdateUser details
                    await AuthenticationService.UpdateUser(authenticatedUser);

                    //Notify user credit changed
                    MessagingCenter.Send<DocumentDetailViewModel>(this, MessengerKeys.CreditChanged);
                }
            }

            //Send message to add document to list
            MessagingCenter.Send<DocumentDetailViewModel>(this, MessengerKeys.DocumentSaving);

            await Task.CompletedTask;
        }

        private void LoadDocument()
        {
            // "&x=.pdf" is appended to the storage path, and the result is passed through
            // Helper.ToBase64 and then percent-escaped so it survives as a query value. The same
            // escaped value fills both f and fpath.
            var fileEncodedUrl = Uri.EscapeDataString(Helper.ToBase64($"{CurrentFileInfo.FilePath}&x=.pdf"));
            // Requires AuthenticationService.AuthenticatedUser to be set, since its Id is read
            // without a null check. The file name is escaped separately so spaces and '&' in it do
            // not break the query.
            this.CurrentFile = $"http://pdfviewer.example/pdftron/index?f={fileEncodedUrl}&fid={CurrentFileInfo.Id}&fname={Uri.EscapeDataString(CurrentFileInfo.FileName)}&fpath={fileEncodedUrl}&uid={AuthenticationService.AuthenticatedUser.Id}";
            // The title drops only the last extension, e.g. "report.final.pdf" becomes
            // "report.final".
            Title = System.IO.Path.GetFileNameWithoutExtension(CurrentFileInfo.FileName);
        }

        private async Task ShareFileAsync()
        {
            try
            {
                if (CurrentFileInfo == null)
                    return;

                // Only the link to the stored file is shared, not the file content.
                await Share.RequestAsync(new ShareTextRequest
                {
                    Uri = CurrentFileInfo.FilePath,
                    Title = "Share File Link"
                });

                //Send message to close action sheet
                MessagingCenter.Send<DocumentDetailViewModel>(this, "ActionSelected");
            }
            catch (Exception)
            {
                DialogService.ShowToast("Share link failed. Please try again");
            }
        }

        private async Task EmailFileAsync()
        {
            try
            {
                if (CurrentFileInfo == null)
                    return;

                var message = new EmailMessage();
                message.Subject = CurrentFileInfo.FileName;
                message.BodyFormat = EmailBodyFormat.Html;
                message.Body = $"<p><a href='{CurrentFileInfo.FilePath}'>{CurrentFileInfo.FilePath}</a></p>" +
                        $"Created and shared using {AppInfo.Name}</div>";

                // FeatureNotSupportedException is caught before the general handler, so devices
                // without email get a specific toast.
                await Email.ComposeAsync(message);

                //Send message to close action sheet
                MessagingCenter.Send<DocumentDetailViewModel>(this, "ActionSelected");
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
                DialogService.ShowToast("Email is not supported on this device");
            }
            catch (Exception)
            {
                // Some other exception occurred
                DialogService.ShowToast("Email failed. Please try again");
            }
        }

        #endregion
    }
}
