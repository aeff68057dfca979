/*
 * An ImageButton driven by two bindable properties: setting ImageName assigns the string to
 * Source, and setting ColorNormal copies the colour into BackgroundColor, each through a
 * property-changed callback.
 */
using Xamarin.Forms;

namespace AnyPDF.Controls
{
    /// <summary>
    /// Round action button showing the image named by ImageName on ColorNormal.
    /// </summary>
    public class FloatingActionButtonView : ImageButton
    {
        /// <summary>
        /// The callback fires only when the value changes, so with the null default Source keeps
        /// whatever was set elsewhere until ImageName is first given a value.
        /// </summary>
        public static readonly BindableProperty ImageNameProperty = BindableProperty.Create(
            nameof(ImageName), typeof(string), typeof(FloatingActionButtonView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FloatingActionButtonView)bindable).Source = (string)newValue);

        public static readonly BindableProperty ColorNormalProperty = BindableProperty.Create(
            nameof(ColorNormal), typeof(Color), typeof(FloatingActionButtonView), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((FloatingActionButtonView)bindable).BackgroundColor = (Color)newValue);

        public string ImageName
        {
            get => (string)GetValue(ImageNameProperty);
            set => SetValue(ImageNameProperty, value);
        }

        public Color ColorNormal
        {
            get => (Color)GetValue(ColorNormalProperty);
            set => SetValue(ColorNormalProperty, value);
        }

        /// <summary>
        /// ColorPressed and ColorRipple are plain CLR properties, not bindable, so XAML can give
        /// them literal values but not bindings.
        /// </summary>
        public Color ColorPressed { get; set; }

        public Color ColorRipple { get; set; }
    }
}
