/*
 * Holds the choices for how the document list is shown and ordered. The chosen view and sort modes
 * are saved in AppSettings as indexes into ViewOptions and SortOptions. Each tap on a record
 * broadcasts LayoutOptionSelected, and DocumentsViewModel responds by closing its panel and
 * re-sorting.
 */
using AnyPDF.Models;
using AnyPDF.Services;
using AnyPDF.Services.Navigation;
using AnyPDF.ViewModels.Base;
using MvvmHelpers;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace AnyPDF.ViewModels
{
    public class LayoutOptionsViewModel : ViewModelBase
    {
        private OptionModel _selectedViewOption;
        private OptionModel _selectedSortOption;

        public ObservableRangeCollection<OptionModel> ViewOptions { get; }
        public ObservableRangeCollection<OptionModel> SortOptions { get; }

        public OptionModel SelectedViewOption
        {
            get => _selectedViewOption;
            set
            {
                _selectedViewOption = value;
                OnPropertyChanged(nameof(SelectedViewOption));
            }
        }

        public OptionModel SelectedSortOption
        {
            get => _selectedSortOption;
            set
            {
                _selectedSortOption = value;
                OnPropertyChanged(nameof(SelectedSortOption));
            }
        }

        public ICommand ViewOptionTappedCommand => new Command<object>(ViewOptionTapped);
        public ICommand SortOptionTappedCommand => new Command<object>(SortOptionTapped);

        public LayoutOptionsViewModel()
        {
            // The order of these lists matters because the saved value is an index. Sort indexes
            // 0, 1 and 2 must stay date, name and size to match DocumentsViewModel.SortFiles.
            ViewOptions = new ObservableRangeCollection<OptionModel>
            {
                new OptionModel() { Name = OptionName.ViewAsGrid, Icon = "ic_view_module", IconColor = Color.Black, Title = "View as Grid" },
                new OptionModel() { Name = OptionName.ViewAsList, Icon = "ic_view_list", IconColor = Color.Black, Title = "View as List" }
            };

            SortOptions = new ObservableRangeCollection<OptionModel>
            {
                new OptionModel() { Name = OptionName.SortByDate, Icon = "ic_date_range", IconColor = Color.Black, Title = "Sort by Date" },
                new OptionModel() { Name = OptionName.SortByName, Icon = "ic_sort_by_alpha", IconColor = Color.Black, Title = "Sort by Name" },
                new OptionModel() { Name = OptionName.SortBySize, Icon = "ic_sd_storage", IconColor = Color.Black, Title = "Sort by Size" },
            };

            // Preselects from the saved settings. DocumentViewMode must be 0 or 1 and
            // DocumentSortMode 0 to 2, or the indexer throws.
            SelectedViewOption = ViewOptions[AppSettings.DocumentViewMode];
            SelectedSortOption = SortOptions[AppSettings.DocumentSortMode];
        }

       
        /// <summary>
        /// Ignores anything but a tapped record holding an OptionModel. IndexOf gives the saved
        /// position; for example, tapping View as List stores 1.
        /// </summary>
        void ViewOptionTapped(object o)
        {
            if (!(o is Syncfusion.ListView.XForms.ItemTappedEventArgs e))
            {
                return;
            }

            if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
            {
                if (!(e.ItemData is OptionModel model))
                {
                    return;
                }

                AppSettings.DocumentViewMode = ViewOptions.IndexOf(model);
                SelectedViewOption = ViewOptions.FirstOrDefault(s => s.Name == model.Name);

                MessagingCenter.Send(this, "LayoutOptionSelected");
            }
        }

        /// <summary>
        /// Works the same way for sorting: tapping Sort by Size stores 2, which SortFiles maps to
        /// ascending file size once the message arrives.
        /// </summary>
        void SortOptionTapped(object o)
        {
            if (!(o is Syncfusion.ListView.XForms.ItemTappedEventArgs e))
            {
                return;
            }

            if (e.ItemType == Syncfusion.ListView.XForms.ItemType.Record)
            {
                if (!(e.ItemData is OptionModel model))
                {
                    return;
                }

                AppSettings.DocumentSortMode = SortOptions.IndexOf(model);
                SelectedSortOption = SortOptions.FirstOrDefault(s => s.Name == model.Name);

                MessagingCenter.Send(this, "LayoutOptionSelected");
            }
        }
    }
}
