/*
 * Drives the per-document action sheet: it shows a fixed list of four actions and routes a tapped
 * list record by its ActionName to share, email, rename or delete the file held in CurrentFile.
 * Each action calls DatabaseService, StorageService or the platform share and email APIs, then
 * sends "ActionSelected" over MessagingCenter so the sheet closes. Rename and delete also send
 * "FileRenamed" or "FileDeleted" so document lists can refresh. CurrentFile must be set before any
 * action is tapped, and failures are reported as toasts.
 */
using AnyPDF.Models;
using AnyPDF.ViewModels.Base;
using MvvmHelpers;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    public class DocumentOptionsViewModel : ViewModelBase
    {
        #region Private Variables

        /// <summary>
        /// currently selected file information
        /// </summary>
        FirebaseFileInfo _currentFile;

        #endregion

        #region Public Properties

        /// <summary>
        /// currently selected file information
        /// </summary>
        public FirebaseFileInfo CurrentFile
        {
            get { return _currentFile; }
            set
            {
                _currentFile = value;
                OnPropertyChanged(nameof(CurrentFile));
            }
        }

        /// <summary>
        /// List of actions
        /// </summary>
        public ObservableRangeCollection<ActionModel> Actions { get; }

        #endregion

        #region Command        

        /// <summary>
        /// Command to handle item tap
        /// </summary>
        public ICommand ActionTapCommand => new Command<object>(ActionTapped);

        #endregion

        /// <summary>
        /// COnstructor
        /// </summary>
        public DocumentOptionsViewModel()
        {
            // The list order is the display order, and Email Link is the only entry with
            // ShowSeperator set.
            Actions = new ObservableRangeCollection<ActionModel>
            {
                new ActionModel
                {
                    Name = ActionName.ShareLink,
                    Icon = "ic_link",
                    IconColor = Color.Black,
                    Title = "Share Link",
                    ShowSeperator = false
                },
                new ActionModel
                {
                    Name = ActionName.EmailLink,
                    Icon = "ic_mail",
                    IconColor = Color.Black,
                    Title = "Email Link",
                    ShowSeperator = true
                },
                new ActionModel
                {
                    Name = ActionName.Rename,
                    Icon = "ic_rename",
                    IconColor = Color.Black,
                    Title = "Rename",
                    ShowSeperator = false
                },
                new ActionModel
                {
                    Name = ActionName.Delete,
                    Icon = "ic_delete",
                    IconColor = Color.Black,
                    Title = "Delete",
                    ShowSeperator = false
                }
            };
        }

        /// <summary>
        /// Call method to handle item tap
        /// </summary>
        /// <param name="o"></param>
        private async void ActionTapped(object o)
        {
            // Only Syncfusion tap arguments for record rows that carry an ActionModel get past
            // these guards; taps on other row types or with other payloads are ignored.
            if (!(o is Syncfusion.ListView.XForms.ItemTappedEventArgs itemClickedArgs))
                return;

            if (itemClickedArgs.ItemType != Syncfusion.ListView.XForms.ItemType.Record)
                return;

            var selectedItem = itemClickedArgs.ItemData as ActionModel;
            if (selectedItem == null)
                return;

            //Select action based on name
            switch (selectedItem.Name)
            {
                case ActionName.ShareLink:
                    await ShareFile();
                    break;
                case ActionName.EmailLink:
                    await EmailFile();
                    break;
                case ActionName.Rename:
                    await RenameFile();
                    break;
                case ActionName.Delete:
                    await DeleteFile();
                    break;
            }
        }

        #region Actions Methods

        /// <summary>
        /// Methods Handles Share File
        /// </summary>
        /// <returns></returns>
        private async Task ShareFile()
        {
            try
            {
                if (CurrentFile == null)
                    return;

                // Shares the stored file's link as text; the sheet is closed only when the share
                // call returns without throwing.
                await Share.RequestAsync(new ShareTextRequest
                {
                    Uri = CurrentFile.FilePath,
                    Title = "Share File Link"
                });

                //Send message to close action sheet
                MessagingCenter.Send<DocumentOptionsViewModel>(this, "ActionSelected");
            }
            catch (Exception)
            {
                DialogService.ShowToast("Share link failed. Please try again");
            }
        }

        /// <summary>
        /// Methods Handles Email File
        /// </summary>
        /// <returns></returns>
        private async Task EmailFile()
        {
            try
            {
                if (CurrentFile == null)
                    return;

                var message = new EmailMessage();
                message.Subject = CurrentFile.FileName;
                message.BodyFormat = EmailBodyFormat.Html;
                // The HTML body links the file path and adds a line naming the app.
                message.Body = $"<p><a href='{CurrentFile.FilePath}'>{CurrentFile.FilePath}</a></p>" +
                        $"Created and shared using {AppInfo.Name}</div>";

                await Email.ComposeAsync(message);

                //Send message to close action sheet
                MessagingCenter.Send<DocumentOptionsViewModel>(this, "ActionSelected");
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

        /// <summary>
        /// Method handle file rename
        /// </summary>
        /// <returns></returns>
        private async Task RenameFile()
        {
            // Runs when the user confirms the prompt. The old name is captured before the try so
            // the catch can restore it: renaming "invoice.pdf" to "bill" sets "bill.pdf", and if
            // UpdateFileInfo throws, the name goes back to "invoice.pdf".
            Action<string> onReName = async (string newFileName) =>
            {
                var savedFileName = CurrentFile?.FileName;
                try
                {
                    if (CurrentFile == null)
                        return;

                    //Show Progress
                    await ShowProgressBar("Renaming");

                    //Update FileName
                    CurrentFile.FileName = newFileName + ".pdf";
                    // The name is changed on the shared CurrentFile object before the database
                    // update, which is why a failure must restore it.
                    await DatabaseService.UpdateFileInfo(CurrentFile);

                    //Send message to close action sheet
                    MessagingCenter.Send<DocumentOptionsViewModel>(this, "ActionSelected");
                    // Sent after ActionSelected so listeners can refresh the list with the new
                    // name.
                    MessagingCenter.Send<DocumentOptionsViewModel>(this, "FileRenamed");
                }
                catch (Exception)
                {
                    //Keep the saved name
                    CurrentFile.FileName = savedFileName;
                    DialogService.ShowToast("Rename failed. Please try again");
                }
                finally
                {
                    //Hide Progress
                    await HideProgressBar();
                }
            };

            //Close action sheet on cancel rename
            Action<string> onReNameCanceled = (string newFileName) =>
            {
                //Send message to close action sheet
                MessagingCenter.Send<DocumentOptionsViewModel>(this, "ActionSelected");
            };

            // Unlike the other actions, this line reads CurrentFile without a null check. The
            // prompt is pre-filled with the name minus its extension, and onReName adds ".pdf"
            // back, so a successful rename always stores a name ending in ".pdf". Prompt is not
            // awaited, so RenameFile completes before the user answers.
            DialogService.Prompt("Rename document", null, Path.GetFileNameWithoutExtension(CurrentFile.FileName), onReName, onReNameCanceled);

            await Task.CompletedTask;
        }

        /// <summary>
        /// Method handle file delete
        /// </summary>
        /// <returns></returns>
        private async Task DeleteFile()
        {
            try
            {
                if (CurrentFile == null)
                    return;

                //Check user confirmation
                var isDelete = await DialogService.ShowConfirmAsync($"Are you sure you want to delete\n{CurrentFile.FileName}?", "Delete", "Delete", "Cancel");
                // Returning here, or at the null check above, still runs the finally block, so
                // HideProgressBar is called even though no progress bar was shown.
                if (!isDelete)
                    return;

                //Show Progress
                await ShowProgressBar("Deleting");

                //Delete file info From firestore
                await DatabaseService.DeleteFileInfo(CurrentFile.Id);

                //Delete file from Firebase storage, under the name it was uploaded with (rename changes FileName only)
                await StorageService.DeleteFile(CurrentFile.Id, Path.GetFileName(Uri.UnescapeDataString(new Uri(CurrentFile.FilePath).AbsolutePath)));

                //Delete thumbnail from Firebase storage
                await StorageService.DeleteFile(CurrentFile.Id, "_thumbnail_.jpeg");

                //Send message to close action sheet
                MessagingCenter.Send<DocumentOptionsViewModel>(this, "ActionSelected");

                //Update users document list
                MessagingCenter.Send<DocumentOptionsViewModel>(this, "FileDeleted");
            }
            catch (Exception)
            {
                // A failure in the confirmation, database or storage calls always ends up in this
                // single toast.
                DialogService.ShowToast("Delete failed. Please try again");
            }
            finally
            {
                //Hide Progress
                await HideProgressBar();
            }
        }
        #endregion
    }
}
