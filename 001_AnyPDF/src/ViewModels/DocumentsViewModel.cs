/*
 * Backs the document list screen. It loads the signed-in user's file records from the database and
 * keeps them in AllFiles, ordered by the sort mode saved in AppSettings. It also imports new PDFs
 * and opens a detail page when a row is tapped. The panel flags and OptionHeight drive one option
 * panel that shows either document actions or layout choices. Other view models report changes
 * through MessagingCenter: deletions and layout changes are applied to the list in memory, while
 * renames trigger a full reload. OnPageAppearingAsync must run first, since it registers those
 * subscriptions and does the first load.
 */
using AnyPDF.Models;
using AnyPDF.Services;
using AnyPDF.Services.Authentication;
using AnyPDF.Services.Database;
using AnyPDF.Services.Navigation;
using AnyPDF.Services.Pdf;
using AnyPDF.Utils;
using AnyPDF.ViewModels.Base;
using Firebase.Database;
using MvvmHelpers;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Permissions.Abstractions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    public class DocumentsViewModel : ViewModelBase, IHandlePageAppearing
    {
        /// <summary>
        /// The list is replaced with a new collection after each load or re-sort, so the setter's
        /// change notification makes the view rebind.
        /// </summary>
        ObservableRangeCollection<FirebaseFileInfo> _allFiles = new ObservableRangeCollection<FirebaseFileInfo>();
        FirebaseFileInfo _selectedFile;
        /// <summary>
        /// ShowDocumentOptions and ShowLayoutOptions toggle this flag, and the message handlers
        /// force it closed.
        /// </summary>
        bool _isOptionPanelOpened;
        bool _isLayoutOptions;
        bool _isDocumentOptions;
        float _optionHeight;

        public ICommand PickFileCommand => new AsyncCommand(PickFile);
        public ICommand DocumentTappedCommand => new Command<object>(async (o) => await DocumentTapped(o));
        public ICommand DocumentOptionsCommand => new Command<object>(ShowDocumentOptions);
        public ICommand LayoutOptionsCommand => new Command(ShowLayoutOptions);

        public ObservableRangeCollection<FirebaseFileInfo> AllFiles
        {
            get => _allFiles;
            set
            {
                _allFiles = value;
                OnPropertyChanged(nameof(AllFiles));
            }
        }

        public FirebaseFileInfo SelectedFile
        {
            get => _selectedFile;
            set
            {
                _selectedFile = value;
                OnPropertyChanged(nameof(SelectedFile));
            }
        }

        public bool IsOptionPanelOpened
        {
            get => _isOptionPanelOpened;
            set
            {
                _isOptionPanelOpened = value;
                OnPropertyChanged(nameof(IsOptionPanelOpened));
            }
        }

        public bool IsLayoutOptions
        {
            get => _isLayoutOptions;
            set
            {
                _isLayoutOptions = value;
                OnPropertyChanged(nameof(IsLayoutOptions));
            }
        }

        public bool IsDocumentOptions
        {
            get => _isDocumentOptions;
            set
            {
                _isDocumentOptions = value;
                OnPropertyChanged(nameof(IsDocumentOptions));
            }
        }

        public float OptionHeight
        {
            get => _optionHeight;
            set
            {
                _optionHeight = value;
                OnPropertyChanged(nameof(OptionHeight));
            }
        }

        /// <summary>
        /// The IsInitialize guard means the subscriptions and the first load run only when this
        /// instance first appears. Later appearances keep the existing list.
        /// </summary>
        public async Task OnPageAppearingAsync(VisualElement page)
        {
            if (IsInitialize)
            {
                return;
            }

            IsInitialize = true;

            MessagingCenter.Subscribe<LayoutOptionsViewModel>(this, "LayoutOptionSelected", LayoutChanged);
            MessagingCenter.Subscribe<DocumentOptionsViewModel>(this, "ActionSelected", (vm) =>
            {
                IsOptionPanelOpened = false;
            });
            MessagingCenter.Subscribe<DocumentOptionsViewModel>(this, "FileDeleted", FileDeleted);
            // A rename is not patched locally: the whole list is fetched again from the database,
            // with the loading indicator shown.
            MessagingCenter.Subscribe<DocumentOptionsViewModel>(this, "FileRenamed", async (vm) =>
            {
                await LoadDocuments(true);
            });

            await LoadDocuments(true);
        }

        /// <summary>
        /// Replaces AllFiles with the user's records, sorted by SortFiles, and skips records whose
        /// stored object has a null or empty Id. Exceptions are only written to the console, so the
        /// previous list stays in place. Passing false lets a caller that already shows its own
        /// progress bar reuse this method.
        /// </summary>
        async Task LoadDocuments(bool showLoading = true)
        {
            try
            {
                if (showLoading)
                {
                    await ShowProgressBar("Loading");
                }
                var lsFiles = (await DatabaseService.GetFilesByUser(AuthenticationService.AuthenticatedUser.Id))
                            .Where(p => !string.IsNullOrEmpty(p.Object.Id))
                            .Select(p => p.Object);

                AllFiles = new ObservableRangeCollection<FirebaseFileInfo>(SortFiles(lsFiles));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                if (showLoading)
                {
                    await HideProgressBar();
                }
            }
        }

        /// <summary>
        /// Checks storage permission, picks a PDF, builds a thumbnail and creates the database
        /// record. It then uploads the file and the thumbnail under the record's key, saves their
        /// paths back to the record, opens the detail page and refreshes the list. Cancelling the
        /// picker returns quietly, and any exception shows a toast.
        /// </summary>
        async Task PickFile()
        {
            try
            {
                if (!await PermissionService.RequestPermission(Permission.Storage))
                {
                    await DialogService.ShowAlertAsync("External Storage Denied", "Can not continue, try again.", "OK");
                    return;
                }

                FileData fileData = await CrossFilePicker.Current.PickFile(new string[] { "application/pdf" });

                if (fileData == null)
                {
                    return;
                }

                var fileBytes = fileData.DataArray;

                await ShowProgressBar("Importing");

                // The thumbnail result supplies both the page count stored on the record and the
                // image bytes uploaded below.
                var thumbInfo = DependencyService.Get<IPdfService>()
                                    .CreateThumbnail(fileBytes, 0, 160, 220);

                //Save to Firebase
                var fileInfo = new FirebaseFileInfo
                {
                    FileName = fileData.FileName,
                    PageCount = thumbInfo.TotalPage,
                    FileSize = fileBytes.Length,
                    CreatedDate = DateTime.UtcNow,
                    UpdatedDate = DateTime.UtcNow
                };

                //Add initial Database
                var fileRes = await DatabaseService.AddFileInfo(fileInfo);
                // The key the database assigns becomes both the record's Id and the storage key
                // for the uploads, so the record has to be created before anything is uploaded.
                fileInfo.Id = fileRes.Key;

                //Upload file
                fileInfo.FilePath = await StorageService.AddFile(fileRes.Key, fileData.FileName, fileBytes);

                //Upload thumbnail
                fileInfo.ThumbnailPath = await StorageService.AddFile(fileRes.Key, "_thumbnail_.jpeg", thumbInfo.CurrentPageThumbnail);

                //Update Database
                await DatabaseService.UpdateFileInfo(fileInfo);

                await NavigationService.NavigateToAsync<DocumentDetailViewModel>(fileInfo);

                // Passes false because this method's own progress bar is still showing; finally
                // hides it.
                await LoadDocuments(false);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception choosing file: " + e.ToString());
                DialogService.ShowToast("Import failed. Please try again");
            }
            finally
            {
                await HideProgressBar();
            }
        }

        async Task DocumentTapped(object o)
        {
            if (!(o is Syncfusion.ListView.XForms.ItemTappedEventArgs e))
            {
                return;
            }

            // Only record rows navigate; headers and other non-record rows are ignored.
            if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
            {
                await NavigationService.NavigateToAsync<DocumentDetailViewModel>(e.ItemData as FirebaseFileInfo);
            }
        }

        /// <summary>
        /// Stores the file for the document options panel. The open flag is toggled, so a second
        /// tap closes the panel. The panel height is 216 here, against 273 for layout options.
        /// </summary>
        void ShowDocumentOptions(object o)
        {
            SelectedFile = o as FirebaseFileInfo;
            IsOptionPanelOpened = !IsOptionPanelOpened;
            IsDocumentOptions = true;
            IsLayoutOptions = false;
            OptionHeight = 36 * 6;
        }

        void ShowLayoutOptions()
        {
            IsOptionPanelOpened = !IsOptionPanelOpened;
            IsDocumentOptions = false;
            IsLayoutOptions = true;
            OptionHeight = 273;
        }

        /// <summary>
        /// Closes the panel and re-sorts the current list using the newly saved sort mode, without
        /// fetching from the database.
        /// </summary>
        void LayoutChanged(LayoutOptionsViewModel vm)
        {
            IsOptionPanelOpened = false;
            AllFiles = new ObservableRangeCollection<FirebaseFileInfo>(SortFiles(AllFiles));
        }

        void FileRenamed(DocumentOptionsViewModel vm)
        {
            if (vm?.CurrentFile == null)
            {
                return;
            }

            //Update current list
            int fIdx = -1;
            for (int i = 0; i < AllFiles.Count; i++)
            {
                if (AllFiles[i].Id == vm.CurrentFile.Id)
                {
                    fIdx = i;
                    break;
                }
            }

            if (fIdx < 0)
            {
                return;
            }

            AllFiles[fIdx] = vm.CurrentFile;
            AllFiles = new ObservableRangeCollection<FirebaseFileInfo>(SortFiles(AllFiles));
        }

        /// <summary>
        /// Removes the deleted file, matched by Id, from the local list only. A null or unknown
        /// file is ignored.
        /// </summary>
        void FileDeleted(DocumentOptionsViewModel vm)
        {
            if (vm?.CurrentFile == null)
            {
                return;
            }

            //Update current list
            var file = AllFiles.FirstOrDefault(f => f.Id == vm.CurrentFile.Id);

            if (file == null)
            {
                return;
            }

            AllFiles.Remove(file);
            AllFiles = new ObservableRangeCollection<FirebaseFileInfo>(SortFiles(AllFiles));
        }

        /// <summary>
        /// Mode values follow the order of LayoutOptionsViewModel.SortOptions: 0 sorts by newest
        /// update first, 1 by name ascending and 2 by size ascending. Any other value keeps the
        /// input order. The result is a lazy query, so callers wrap it in a new collection, which
        /// enumerates it at once.
        /// </summary>
        IEnumerable<FirebaseFileInfo> SortFiles(IEnumerable<FirebaseFileInfo> lsFiles)
        {
            switch (AppSettings.DocumentSortMode)
            {
                case 0:
                    return lsFiles.OrderByDescending(p => p.UpdatedDate);
                case 1:
                    return lsFiles.OrderBy(p => p.FileName);
                case 2:
                    return lsFiles.OrderBy(p => p.FileSize);
            }

            return lsFiles;
        }
    }
}
