// Stand-in for Syncfusion SfNavigationDrawer: a StackLayout holding the content and the drawer, shown while IsOpen.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public enum Position { Left, Right, Top, Bottom }

    public class SfNavigationDrawer : StackLayout
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool),
            typeof(SfNavigationDrawer), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).ShowDrawer());

        public static readonly BindableProperty DrawerHeightProperty = BindableProperty.Create(nameof(DrawerHeight), typeof(double),
            typeof(SfNavigationDrawer), 0d);

        View _content, _drawer;

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public double DrawerHeight { get => (double)GetValue(DrawerHeightProperty); set => SetValue(DrawerHeightProperty, value); }
        /// <summary>
        /// DrawerHeight, DrawerHeaderHeight, DrawerFooterHeight, EnableSwipeGesture and Position
        /// are only stored; the drawer is just made visible after the content, unlike Syncfusion's
        /// drawer, which slides in from Position.
        /// </summary>
        public double DrawerHeaderHeight { get; set; }
        public double DrawerFooterHeight { get; set; }
        public bool EnableSwipeGesture { get; set; } = true;
        public Position Position { get; set; }

        /// <summary>The main content, always the first child.</summary>
        public View ContentView
        {
            get => _content;
            set
            {
                if (_content != null) Children.Remove(_content);
                _content = value;
                if (value != null) Children.Insert(0, value);
            }
        }

        /// <summary>The drawer content, the last child; visible while IsOpen.</summary>
        public View DrawerContentView
        {
            get => _drawer;
            set
            {
                if (_drawer != null) Children.Remove(_drawer);
                _drawer = value;
                if (value != null) Children.Add(value);
                ShowDrawer();
            }
        }

        void ShowDrawer()
        {
            if (_drawer != null) _drawer.IsVisible = IsOpen;
        }
    }
}
