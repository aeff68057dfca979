// Stand-in for Syncfusion SfListView: a StackLayout with one row per item, built from the templates.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }

    public enum ItemType { Record, Header }

    public class ItemTappedEventArgs
    {
        public ItemTappedEventArgs(ItemType itemType, object itemData)
        {
            ItemType = itemType;
            ItemData = itemData;
        }

        public ItemType ItemType { get; }
        public object ItemData { get; }
    }

    public abstract class LayoutBase { }

    public class LinearLayout : LayoutBase { }

    public class GridLayout : LayoutBase
    {
        public int SpanCount { get; set; }
    }

    /// <summary>Rows are the Children: the header first, then one per item with the item as BindingContext.</summary>
    public class SfListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem),
            typeof(object), typeof(SfListView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfListView)b).Rebuild());

        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand),
            typeof(ICommand), typeof(SfListView));

        DataTemplate _itemTemplate, _selectedItemTemplate, _headerTemplate;
        LayoutBase _layoutManager = new LinearLayout();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

        public DataTemplate ItemTemplate { get => _itemTemplate; set { _itemTemplate = value; Rebuild(); } }
        public DataTemplate SelectedItemTemplate { get => _selectedItemTemplate; set { _selectedItemTemplate = value; Rebuild(); } }
        public DataTemplate HeaderTemplate { get => _headerTemplate; set { _headerTemplate = value; Rebuild(); } }
        public LayoutBase LayoutManager { get => _layoutManager; set { _layoutManager = value; Rebuild(); } }

        /// <summary>
        /// ItemSize, ItemSpacing, SelectionMode and SelectionBackgroundColor are stored but never
        /// read, and a GridLayout still stacks rows in one column, unlike Syncfusion's list, which
        /// sizes, spaces and arranges items by them.
        /// </summary>
        public double ItemSize { get; set; }
        public Thickness ItemSpacing { get; set; }
        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public Color SelectionBackgroundColor { get; set; }

        static void OnItemsSourceChanged(BindableObject b, object oldValue, object newValue)
        {
            var list = (SfListView)b;
            if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= list.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged n) n.CollectionChanged += list.OnCollectionChanged;
            list.Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            Children.Clear();
            if (HeaderTemplate != null) Children.Add(Create(HeaderTemplate));
            if (ItemsSource == null) return;
            foreach (var item in ItemsSource)
            {
                var template = SelectedItemTemplate != null && Equals(item, SelectedItem) ? SelectedItemTemplate : ItemTemplate;
                if (template == null) continue;
                var row = Create(template);
                row.BindingContext = item;
                var tap = new TapGestureRecognizer();
                // A tap only runs TapCommand and never sets SelectedItem, unlike Syncfusion's
                // list, which selects the tapped item in Single mode.
                tap.Tapped += (s, e) =>
                {
                    var args = new ItemTappedEventArgs(ItemType.Record, item);
                    if (TapCommand?.CanExecute(args) == true) TapCommand.Execute(args);
                };
                row.GestureRecognizers.Add(tap);
                Children.Add(row);
            }
        }

        static View Create(DataTemplate template)
        {
            var content = template.CreateContent();
            return content is ViewCell cell ? cell.View : (View)content;
        }
    }
}
