// Stand-in for Xamarin.Essentials: a device stand-in (preferences in a JSON file, connectivity from the machine's network interfaces, share and email printed).
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        /// <summary>
        /// Values are kept in a JSON file under local application data, where Xamarin.Essentials
        /// uses the platform's own preferences store.
        /// </summary>
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Xamarin.Essentials", "preferences.json");

        static JObject Load() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        static void Save(Action<JObject> change)
        {
            var values = Load();
            change(values);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, values.ToString());
        }

        public static int Get(string key, int defaultValue) => Load()[key]?.ToObject<int>() ?? defaultValue;

        public static string Get(string key, string defaultValue) => Load()[key]?.ToObject<string>() ?? defaultValue;

        public static void Set(string key, int value) => Save(v => v[key] = value);

        public static void Set(string key, string value) => Save(v => v[key] = value);

        public static void Remove(string key) => Save(v => v.Remove(key));
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static NetworkAccess? _simulated;
        static NetworkAccess _last;

        static Connectivity()
        {
            _last = NetworkAccess;
            NetworkChange.NetworkAddressChanged += (s, e) => Raise(false);
        }

        public static NetworkAccess NetworkAccess => _simulated ?? FromInterfaces();

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>Test hook: a non-null access overrides what the interfaces say, null goes back to them; raises ConnectivityChanged either way.</summary>
        public static void SimulateNetworkAccess(NetworkAccess? access)
        {
            _simulated = access;
            Raise(true);
        }

        /// <summary>
        /// Any up interface other than loopback counts as Internet, with no reachability check, and
        /// ConstrainedInternet is never returned, unlike Xamarin.Essentials, which asks the
        /// platform.
        /// </summary>
        static NetworkAccess FromInterfaces()
        {
            var all = NetworkInterface.GetAllNetworkInterfaces();
            if (all.Any(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                return NetworkAccess.Internet;
            return all.Any(i => i.NetworkInterfaceType == NetworkInterfaceType.Loopback) ? NetworkAccess.Local : NetworkAccess.None;
        }

        static void Raise(bool always)
        {
            var access = NetworkAccess;
            if (access == _last && !always)
                return;
            _last = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public static class AppInfo
    {
        static Assembly App(Assembly caller) => Assembly.GetEntryAssembly() ?? caller;

        public static string Name
        {
            get
            {
                var app = App(Assembly.GetCallingAssembly());
                return app.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? app.GetName().Name;
            }
        }

        public static string PackageName => App(Assembly.GetCallingAssembly()).GetName().Name;

        public static string VersionString
        {
            get
            {
                var v = App(Assembly.GetCallingAssembly()).GetName().Version;
                return $"{v.Major}.{v.Minor}.{v.Build}";
            }
        }
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            // The request is only printed, whereas Xamarin.Essentials opens the platform share
            // sheet.
            Console.WriteLine($"Share: {request.Title} {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public enum EmailBodyFormat { PlainText, Html }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public EmailBodyFormat BodyFormat { get; set; }
    }

    public class FeatureNotSupportedException : Exception
    {
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            // The message is only printed and this never throws, whereas Xamarin.Essentials throws
            // FeatureNotSupportedException where email is unavailable.
            Console.WriteLine($"Email: {message.Subject} {message.Body}");
            return Task.CompletedTask;
        }
    }
}
