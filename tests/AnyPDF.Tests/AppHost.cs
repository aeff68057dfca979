/*
 * Runs the app for tests. Each host points XDG_DATA_HOME at a new temp folder, captures console
 * output into a buffer the tests search, and feeds console input from queued lines. Launch drives
 * the activity through create, start and resume; Dispose pauses and stops it and restores console
 * output. Environment variables and the console are process-wide, so the assembly attribute turns
 * off parallel tests. Static helpers poll until a value is non-default or a timeout passes, search
 * the element tree and fire taps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using AnyPDF.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AnyPDF.Tests
{
    /// <summary>
    /// Launches the app through MainActivity on the Android stand-in, as the host does, with a fresh
    /// data folder, the console captured and standard input answered from the test's lines.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        readonly Instrumentation _instrumentation = new Instrumentation();
        readonly StringWriter _output = new StringWriter();
        readonly TextWriter _console = Console.Out;

        public AppHost()
        {
            // On Linux, .NET resolves LocalApplicationData from XDG_DATA_HOME, so preferences, the
            // cache and other per-user data all start empty in this new folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("anypdf-").FullName);
            // Synchronized because app code may write from other threads while a test reads
            // Output.
            Console.SetOut(TextWriter.Synchronized(_output));
            // With empty input, a read made before any Answer gets end of input instead of waiting
            // on the real standard input.
            Console.SetIn(new StringReader(""));
        }

        public MainActivity Activity { get; } = new MainActivity();

        public string Output => _output.ToString();

        public AppHost Launch()
        {
            _instrumentation.CallActivityOnCreate(Activity, null);
            _instrumentation.CallActivityOnStart(Activity);
            _instrumentation.CallActivityOnResume(Activity);
            return this;
        }

        /// <summary>The lines the next dialogs and the file picker read.</summary>
        public void Answer(params string[] lines)
        {
            // The trailing newline makes the last answer a complete line, just like the others.
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        }

        /// <summary>The innermost page on screen.</summary>
        public static Page CurrentPage => Platform.CurrentPage;

        public static T WaitFor<T>(Func<T> probe, int timeoutMs = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                var value = probe();
                // Returns the first non-default value, or whatever the last probe gave once the
                // deadline passes, so a false or null result means a timeout and the caller must
                // check it. Probes run about every 20 ms, for 10 s by default.
                if (!EqualityComparer<T>.Default.Equals(value, default) || DateTime.UtcNow > deadline)
                    return value;
                Thread.Sleep(20);
            }
        }

        public static TPage WaitForPage<TPage>() where TPage : Page
        {
            // A timeout here names the page that was on screen instead, so a failure shows where
            // the app ended up.
            return WaitFor(() => CurrentPage as TPage) ?? throw new TimeoutException($"{typeof(TPage).Name} not shown; on screen: {CurrentPage}");
        }

        public bool WaitForOutput(string text) => WaitFor(() => Output.Contains(text));

        public static IEnumerable<T> Find<T>(Element root) where T : Element => root.Descendants().OfType<T>();

        public static T Find<T>(Element root, Func<T, bool> predicate) where T : Element => Find<T>(root).First(predicate);

        /// <summary>
        /// Fires only the first tap recognizer; First throws if the view has none.
        /// </summary>
        public static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        public void Dispose()
        {
            _instrumentation.CallActivityOnPause(Activity);
            _instrumentation.CallActivityOnStop(Activity);
            // Console output goes back to the writer saved at construction, so later tests and the
            // test runner print normally.
            Console.SetOut(_console);
        }
    }
}
