/*
 * Only holds state: no logic here reacts to IsSelected, so the selected colours show only through
 * code that reads these properties.
 */
using Xamarin.Forms;

namespace AnyPDF.Renderers.ListView
{
    /// <summary>
    /// View cell whose platform renderer recolours it while IsSelected is true.
    /// </summary>
    public class MenuItemViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to false, so a cell appears unselected until a binding or a setter changes it.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(MenuItemViewCell), false);

        /// <summary>
        /// Both colours default to Color.Default, the Xamarin.Forms value meaning no colour has
        /// been set.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(MenuItemViewCell), Color.Default);

        public static readonly BindableProperty SelectedForcegroundColorProperty =
            BindableProperty.Create(nameof(SelectedForcegroundColor), typeof(Color), typeof(MenuItemViewCell), Color.Default);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }

        /// <summary>
        /// The property keeps the spelling SelectedForcegroundColor, and XAML that sets it must use
        /// that exact name.
        /// </summary>
        public Color SelectedForcegroundColor
        {
            get => (Color)GetValue(SelectedForcegroundColorProperty);
            set => SetValue(SelectedForcegroundColorProperty, value);
        }
    }
}
