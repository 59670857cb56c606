// Stands in for Mono.Android's app model (Android.App, Android.Content and .PM/.Res, Android.OS,
// Android.Net, Android.Preferences, Android.Provider, Android.Database, Android.Runtime), the
// support libraries' AppCompatActivity and ContextCompat, and Java.Lang/Java.Util, with the members
// the app calls. Activities are created and driven by the device (SmartSchoolBus.Device.Activities).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SmartSchoolBus.Device;

namespace Java.Lang
{
    /// <summary>
    /// Dispose does nothing in this stub; in Mono.Android it releases the handle to the Java peer.
    /// </summary>
    public class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The phone's language setting, which here is the machine's culture, e.g. tr_TR.
        /// </summary>
        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentCulture;
                return new Locale(culture.Name.Length == 0 ? "en_US" : culture.Name.Replace('-', '_'));
            }
        }

        public override string ToString()
        {
            return name;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Resource ids are fixed at build time here; nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at P (API 28) in this stub; on Android it reports the API level of the device
            /// it runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public interface IBinder
    {
    }

    internal sealed class Binder : IBinder
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public ICollection<string> KeySet()
        {
            return Values.Keys.ToList();
        }

        public string GetString(string key)
        {
            return Values.TryGetValue(key, out var value) ? value : null;
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }
    }

    public sealed class ColorStateList : Java.Lang.Object
    {
        ColorStateList(Android.Graphics.Color color)
        {
            DefaultColor = color.ToArgb();
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList(color);
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    internal sealed class ListCursor : ICursor
    {
        readonly string[] columns;
        readonly List<string[]> rows;
        int position = -1;

        public ListCursor(string[] columns, List<string[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public bool MoveToFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        public bool MoveToNext()
        {
            position++;
            return position < rows.Count;
        }

        public int GetColumnIndex(string columnName)
        {
            return Array.IndexOf(columns, columnName);
        }

        public string GetString(int columnIndex)
        {
            return rows[position][columnIndex];
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class Contacts
        {
            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
            }
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public const string Number = "data1";

                public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data/phones");
            }
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                case LayoutInflaterService:
                    return new Android.Views.LayoutInflater();
                default:
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            Activities.Start(this, intent);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionView = "android.intent.action.VIEW";

        readonly Android.OS.Bundle extras = new Android.OS.Bundle();

        public Intent()
        {
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// Only the target type is kept and the context is ignored; Android builds a component name
        /// from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        internal Type ComponentType { get; }

        /// <summary>
        /// Null while the intent carries no extras, as on Android.
        /// </summary>
        public virtual Android.OS.Bundle Extras => extras.Values.Count == 0 ? null : extras;

        public virtual Intent PutExtra(string name, string value)
        {
            extras.Values[name] = value;
            return this;
        }
    }

    /// <summary>
    /// The contacts provider, answering from the device's phone book.
    /// </summary>
    public sealed class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Selection, its arguments and the sort order are ignored here, and any other URI
            // gives an empty cursor whose columns are the projection; Android's provider filters,
            // sorts and projects the rows it returns.
            if (uri.ToString() != Android.Provider.ContactsContract.CommonDataKinds.Phone.ContentUri.ToString())
            {
                return new Android.Database.ListCursor(projection, new List<string[]>());
            }
            // The phone rows always carry these three columns, whatever projection is asked for;
            // _id is the row's position plus one, so the first contact read gets 1.
            var columns = new[] { Android.Provider.ContactsContract.Contacts.InterfaceConsts.Id, Android.Provider.ContactsContract.Contacts.InterfaceConsts.DisplayName, Android.Provider.ContactsContract.CommonDataKinds.Phone.Number };
            var rows = DeviceState.Current.ReadContacts()
                .Select((cells, index) => new[] { (index + 1).ToString(CultureInfo.InvariantCulture), cells[0], cells[1] })
                .ToList();
            return new Android.Database.ListCursor(columns, rows);
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        void Apply();
    }

    /// <summary>
    /// The default preferences file, kept in the device's data folder.
    /// </summary>
    internal sealed class SharedPreferences : ISharedPreferences
    {
        public string GetString(string key, string defValue)
        {
            return DeviceState.Current.ReadPreferences().TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor();
        }

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly List<(string Key, string Value, bool Remove)> changes = new List<(string, string, bool)>();

            /// <summary>
            /// As on Android, a null value removes the key.
            /// </summary>
            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes.Add((key, value, value == null));
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                changes.Add((key, null, true));
                return this;
            }

            /// <summary>
            /// As on Android, removals in one edit are applied before its puts.
            /// </summary>
            public void Apply()
            {
                // The preferences are read and written back synchronously; Android's Apply changes
                // the in-memory values at once and writes the file in the background.
                var preferences = DeviceState.Current.ReadPreferences();
                foreach (var change in changes.Where(c => c.Remove))
                {
                    preferences.Remove(change.Key);
                }
                foreach (var change in changes.Where(c => !c.Remove))
                {
                    preferences[change.Key] = change.Value;
                }
                DeviceState.Current.WritePreferences(preferences);
                changes.Clear();
            }
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
        {
            return new Android.Content.SharedPreferences();
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public bool NoHistory { get; set; }
    }

    /// <summary>
    /// The app's process-wide context.
    /// </summary>
    public class Application : Android.Content.Context
    {
        internal static Application Instance { get; set; }

        public static Android.Content.Context Context => Instance;
    }

    public class Activity : Android.Content.Context
    {
        public virtual Android.Content.Intent Intent { get; set; }

        public virtual Android.Views.Window Window { get; } = new Android.Views.Window();

        /// <summary>
        /// The view that has the input focus: the Forms view focused last, if it is still focused.
        /// </summary>
        public virtual Android.Views.View CurrentFocus => Activities.FocusedView;

        internal bool IsResumed { get; private set; }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        internal void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            // Android throws if an activity's OnCreate does not call the base one; this stub makes
            // no such check, and its own OnCreate does nothing.
            OnCreate(savedInstanceState);
        }

        internal void PerformResume()
        {
            OnResume();
            IsResumed = true;
        }

        internal void PerformPause()
        {
            IsResumed = false;
            OnPause();
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Colour resources are not read back here: every colour is opaque black.
        /// </summary>
        public static int GetColor(Android.Content.Context context, int id)
        {
            return unchecked((int)0xFF000000);
        }
    }
}
