/*
 * Stores app settings in Xamarin.Essentials Preferences under each property's own name, reading
 * with a default when the key is absent.
 */
using Xamarin.Essentials;
using AnyPDF.Models;
using AnyPDF.Utils;

namespace AnyPDF
{
    public static class AppSettings
    {
        /// <summary>
        /// Reads 1 until a value is first set.
        /// </summary>
        public static int DocumentViewMode
        {
            get
            { return Preferences.Get(nameof(DocumentViewMode), 1); }
            set
            { Preferences.Set(nameof(DocumentViewMode), value); }
        }

        public static int DocumentSortMode
        {
            get
            { return Preferences.Get(nameof(DocumentSortMode), 0); }
            set
            { Preferences.Set(nameof(DocumentSortMode), value); }
        }

        /// <summary>
        /// Stored through PreferencesHelpers, with null as the read default.
        /// </summary>
        public static User User
        {
            get
            { return PreferencesHelpers.Get<User>(nameof(User), null); }
            set
            { PreferencesHelpers.Set(nameof(User), value); }
        }

        /// <summary>
        /// Removes only the User key, so view and sort modes are kept.
        /// </summary>
        public static void RemoveUserData()
        {
            Preferences.Remove(nameof(User));
        }
    }
}
