// Stand-in for Syncfusion.Licensing: there is no licence server, so every key is refused and the controls run unlicensed.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static bool _told;

        /// <summary>Refuses the key, saying so on the console the first time; never throws.</summary>
        public static void RegisterLicense(string key)
        {
            if (_told) return;
            _told = true;
            Console.WriteLine("Syncfusion: licence key refused (no licence server); the controls run unlicensed.");
        }
    }
}
