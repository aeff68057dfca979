/*
 * A list item view exposing a bindable option command; when constructed, it shows its linear or
 * grid layout according to the stored document view mode.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views.Templates
{
    /// <summary>
    /// リストアイテム用テンプレート
    /// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentListItemTemplate : ContentView
    {
        #region プロパティ

        /// <summary>
        /// オプション実行コマンド
        /// </summary>
        public ICommand OptionCommand
        {
            get
            {
                return (ICommand)GetValue(OptionCommandProperty);
            }
            set
            {
                SetValue(OptionCommandProperty, value);
            }
        }
        /// <summary>
        /// Defaults to null and binds one way, from the binding source into this view.
        /// </summary>
        public static readonly BindableProperty OptionCommandProperty = BindableProperty.Create(
            nameof(OptionCommand),
            typeof(ICommand),
            typeof(DocumentListItemTemplate),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DocumentListItemTemplate()
        {
            InitializeComponent();

            //リスト表示モードを切り替え
            linearTemplate.IsVisible = AppSettings.DocumentViewMode == 1;
            // The mode is read only once, so later changes affect only new items; values other
            // than 0 or 1 hide both layouts.
            gridTemplate.IsVisible = AppSettings.DocumentViewMode == 0;
        }
    }
}
