/*
 * Round-trips objects through Xamarin.Essentials Preferences as JSON strings.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace AnyPDF.Utils
{
    /// <summary>
    /// Stores objects in Preferences as JSON.
    /// </summary>
    public static class PreferencesHelpers
    {
        public static T Get<T>(string key, T defaultValue)
        {
            var json = Preferences.Get(key, (string)null);
            // A missing key returns defaultValue; otherwise the stored JSON is deserialized, so T
            // must match the type that Set wrote.
            return string.IsNullOrEmpty(json) ? defaultValue : JsonConvert.DeserializeObject<T>(json);
        }

        public static void Set<T>(string key, T value)
        {
            Preferences.Set(key, JsonConvert.SerializeObject(value));
        }
    }
}
