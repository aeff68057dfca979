// Stand-in for Android's app, content and OS types, Java.IO files and Plugin.CurrentActivity: a plain host with a density of 2.
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Content
{
    public class Context
    {
        public Resources Resources { get; } = new Resources();
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density => 2;
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum ParcelFileMode { ReadOnly }

    /// <summary>A plain file opened by path.</summary>
    public class ParcelFileDescriptor
    {
        internal string Path;

        /// <summary>
        /// Open ignores the mode and never touches the file in this stub, so a missing file still
        /// gives a descriptor; Android opens the file and throws FileNotFoundException when it
        /// cannot.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode) => new ParcelFileDescriptor { Path = file.Path };
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Nothing to do: resource ids are constants here.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
    }

    /// <summary>Drives an activity through its lifecycle, as the system would.</summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);
        public void CallActivityOnStart(Activity activity) => activity.OnStart();
        public void CallActivityOnResume(Activity activity) => activity.OnResume();
        public void CallActivityOnPause(Activity activity) => activity.OnPause();
        public void CallActivityOnStop(Activity activity) => activity.OnStop();
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Android.App.Activity Activity { get; set; }

        public Context AppContext => Android.App.Application.Context;

        public void Init(Android.App.Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Java.IO
{
    public class File
    {
        File(string path) { Path = path; }

        public string Path { get; }

        /// <summary>Creates an empty file in the app's cache folder under LocalApplicationData.</summary>
        public static File CreateTempFile(string prefix, string suffix)
        {
            // No argument checks in this stub: Java throws IllegalArgumentException for a prefix
            // shorter than three characters and uses .tmp for a null suffix, and neither happens
            // here.
            var dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cache");
            Directory.CreateDirectory(dir);
            var path = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N") + suffix);
            System.IO.File.WriteAllBytes(path, Array.Empty<byte>());
            return new File(path);
        }

        public bool Delete()
        {
            var exists = System.IO.File.Exists(Path);
            System.IO.File.Delete(Path);
            return exists;
        }
    }

    /// <summary>Truncates the file when opened and keeps it open until Close; each Write goes straight to the file.</summary>
    public class FileOutputStream
    {
        readonly FileStream _stream;

        public FileOutputStream(File file) => _stream = new FileStream(file.Path, FileMode.Create);

        public void Write(byte[] buffer)
        {
            _stream.Write(buffer, 0, buffer.Length);
            _stream.Flush();
        }

        public void Close() => _stream.Dispose();
    }
}
