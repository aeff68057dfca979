// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init and a plain platform that shows pages, creates renderers and attaches effects.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using Context = Android.Content.Context;
using ViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        /// <summary>Installs the platform services and registers the [ExportRenderer], [ExportEffect] and [Dependency] of the loaded assemblies.</summary>
        public static void Init(Context activity, Android.OS.Bundle bundle)
        {
            // This stub always reports a phone, unlike Xamarin.Forms, which picks the idiom from
            // the device's screen size.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// The theme is always Light here, whatever the device's night mode, unlike
            /// Xamarin.Forms, which reads it from the UI mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// The action runs at once on the calling thread, unlike Xamarin.Forms, which posts it
            /// to the Android main looper. Together with IsInvokeRequired being false, nothing here
            /// ever switches threads.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new FrameTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Only local files are read, through the URI's LocalPath, unlike Xamarin.Forms, which
            /// downloads the stream over HTTP.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));
            /// <summary>
            /// Isolated storage is not available in this stub, which throws, unlike Xamarin.Forms,
            /// which returns the application's store.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            /// <summary>
            /// The URI is only printed, unlike Xamarin.Forms, which starts an Android activity to
            /// view it.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine($"Open: {uri}");
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Body: case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            /// <summary>Runs the callback on a pool thread after each interval while it answers true.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                Task.Run(async () => { do await Task.Delay(interval); while (callback()); });
        }

        class FrameTicker : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(16), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    /// <summary>A renderer: a container view for one element; View is its native control.</summary>
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TElement, TNativeView> : ViewGroup, IVisualElementRenderer
        where TElement : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        /// <summary>
        /// The native control is returned when one is set, falling back to the container, unlike
        /// Xamarin.Forms, whose renderer is itself the view.
        /// </summary>
        AView IVisualElementRenderer.View => (AView)Control ?? this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    /// <summary>The renderer of an element no renderer is registered for: a TextView for a Label, else a plain view.</summary>
    class DefaultRenderer : ViewGroup, IVisualElementRenderer
    {
        public DefaultRenderer(Context context) : base(context) { }

        public VisualElement Element { get; private set; }

        public AView View { get; private set; }

        public void SetElement(VisualElement element)
        {
            Element = element;
            View = element is Label ? new global::Android.Widget.TextView(Context) : new AView(Context);
        }
    }

    public class ViewCellRenderer : IRegisterable
    {
        Cell _cell;

        /// <summary>Builds the cell's view and routes the cell's property changes to OnCellPropertyChanged.</summary>
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            if (_cell != null) _cell.PropertyChanged -= CellPropertyChanged;
            _cell = item;
            var view = GetCellCore(item, convertView, parent, context);
            item.PropertyChanged += CellPropertyChanged;
            return view;
        }

        void CellPropertyChanged(object sender, PropertyChangedEventArgs e) => OnCellPropertyChanged(sender, e);

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context) => new ViewGroup(context);

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView> { }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application _app;
        bool _started, _paused;

        /// <summary>Shows the application's pages on this activity and ties its lifecycle to the activity's.</summary>
        protected void LoadApplication(Application application)
        {
            _app = application;
            Platform.Load(application, this);
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (!_started) _app?.SendStart();
            _started = true;
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (_paused) _app?.SendResume();
            _paused = false;
        }

        protected internal override void OnPause()
        {
            base.OnPause();
            _paused = true;
            _app?.SendSleep();
        }
    }

    /// <summary>
    /// The platform: the page on screen is MainPage followed through each NavigationPage's and TabbedPage's current page.
    /// Each change sends Disappearing/Appearing, prints "Screen: Type "Title"", and gives every element a renderer.
    /// </summary>
    public static class Platform
    {
        static readonly ConditionalWeakTable<Element, object> _renderers = new ConditionalWeakTable<Element, object>();
        static readonly MethodInfo _sendAttached = typeof(Effect).GetMethod("SendAttached", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly FieldInfo _inner = typeof(RoutingEffect).GetField("Inner", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly object _lock = new object();
        static Application _app;
        static Context _context;
        static List<Page> _shown = new List<Page>();

        /// <summary>The innermost page on screen.</summary>
        public static Page CurrentPage { get; private set; }

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) =>
            _renderers.TryGetValue(bindable, out var renderer) ? renderer as IVisualElementRenderer : null;

        internal static void Load(Application app, Context context)
        {
            _app = app;
            _context = context;
            _shown = new List<Page>();
            CurrentPage = null;
            app.PropertyChanged += (s, e) => { if (s == _app && e.PropertyName == nameof(Application.MainPage)) Refresh(); };
            Refresh();
        }

        static void Refresh()
        {
            List<Page> old, chain = new List<Page>();
            lock (_lock)
            {
                for (var page = _app.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage) chain.Add(page);
                old = _shown;
                _shown = chain;
                if (chain.Count > 0) AttachTree(chain[0]);
                var top = chain.LastOrDefault();
                if (top != CurrentPage && top != null) Console.WriteLine($"Screen: {top.GetType().Name} \"{top.Title}\"");
                CurrentPage = top;
            }
            // A page shown here may navigate at once; what is sent follows what is on screen by then.
            foreach (var page in Enumerable.Reverse(old)) if (!_shown.Contains(page)) page.SendDisappearing();
            foreach (var page in chain) if (_shown.Contains(page) && !old.Contains(page)) page.SendAppearing();
        }

        static void AttachTree(Element element)
        {
            lock (_lock)
            {
                Attach(element);
                foreach (var child in element.Descendants()) Attach(child);
            }
        }

        static void Attach(Element element)
        {
            if (!(element is VisualElement visual) || _renderers.TryGetValue(element, out _)) return;
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, _context) ?? new DefaultRenderer(_context);
            _renderers.Add(element, renderer);
            renderer.SetElement(visual);
            element.ChildAdded += (s, e) => AttachTree(e.Element);
            if (element is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) => Refresh();
                navigation.Popped += (s, e) => Refresh();
                navigation.PoppedToRoot += (s, e) => Refresh();
            }
            if (element is MultiPage<Page> tabs) tabs.CurrentPageChanged += (s, e) => Refresh();
            element.EffectControlProvider = new EffectControlProvider(renderer);
        }

        class EffectControlProvider : IEffectControlProvider
        {
            readonly IVisualElementRenderer _renderer;

            public EffectControlProvider(IVisualElementRenderer renderer) { _renderer = renderer; }

            /// <summary>Gives a platform effect the renderer's control and container, then attaches it.</summary>
            public void RegisterEffect(Effect effect)
            {
                if (effect is RoutingEffect routing) effect = (Effect)_inner.GetValue(routing);
                if (!(effect is PlatformEffect platformEffect)) return;
                platformEffect.SetContainer((ViewGroup)_renderer);
                platformEffect.SetControl(_renderer.View);
                if (!platformEffect.IsAttached) _sendAttached.Invoke(platformEffect, null);
            }
        }
    }
}
