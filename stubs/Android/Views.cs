// Stand-in for Android.Views, Android.Widget and Android.Text: plain views that keep what is set on them.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }

        public Drawable Background { get; set; }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackground(Drawable background) => Background = background;
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
    }

    /// <summary>An activity's window; keeps its status bar colour.</summary>
    public class Window
    {
        public Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
}

namespace Android.Widget
{
    public class TextView : Views.View
    {
        public TextView(Context context) : base(context) { }

        public PaintFlags PaintFlags { get; set; }
    }
}

namespace Android.Text
{
    public class SpannableString { }
}

namespace Android.Text.Style
{
    public class UnderlineSpan { }
}
