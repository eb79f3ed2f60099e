// Stand-in for Android.Content (Context, Intent, shared preferences), Android.Content.Res and Android.Content.PM of Xamarin.Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string InputMethodService = "input_method";
        public const string VibratorService = "vibrator";

        public Res.Resources Resources => Res.Resources.Instance;

        public PM.PackageManager PackageManager => PM.PackageManager.Instance;

        public string PackageName => App.ActivityHost.PackageName;

        public Context ApplicationContext => App.ActivityHost.Application;

        /// <summary>The app's private files folder (ActivityHost.FilesDir).</summary>
        public Java.IO.File FilesDir => new Java.IO.File(Directory.CreateDirectory(App.ActivityHost.FilesDir).FullName);

        /// <summary>
        /// type is ignored, so every type maps to the same external folder; Android returns a
        /// separate subfolder for each type and can return null when storage is unavailable.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type) =>
            new Java.IO.File(Directory.CreateDirectory(Path.Combine(App.ActivityHost.FilesDir, "external")).FullName);

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService: return new App.ActivityManager();
                case InputMethodService: return new Views.InputMethods.InputMethodManager();
                case VibratorService: return new OS.Vibrator();
                default: return null;
            }
        }

        public void StartActivity(Intent intent) => App.ActivityHost.StartActivity(this, intent, -1);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    /// <summary>An activity type to start, or an action on a URI for another app; extras by name.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        /// <summary>
        /// packageContext is ignored here, while Android takes the component's package name from
        /// it.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Type ActivityType { get; }

        public string Action { get; }

        public Net.Uri Data { get; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        /// <summary>Who started it for a result, and the request code (-1 when no result is wanted).</summary>
        internal Context Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtra(string name, OS.IParcelable value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.TryGetValue(name, out object o) && o is bool b ? b : defaultValue;

        public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out object o) && o is int i ? i : defaultValue;

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        /// <summary>
        /// The text format differs from Android, which writes "Intent { act=... }".
        /// </summary>
        public override string ToString() =>
            ActivityType?.Name ?? (Action + " " + Data + (Type != null ? " type=" + Type : "") + (Package != null ? " package=" + Package : "")) +
            string.Concat(Extras.Select(e => $" {e.Key}={(e.Value is string[] a ? string.Join(",", a) : e.Value)}"));
    }

    public class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// cls is dropped, so no class name is kept; Android's ComponentName keeps it and exposes
        /// it as ClassName.
        /// </summary>
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
        }

        public string PackageName { get; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }

        ISharedPreferencesEditor Edit();

        bool GetBoolean(string key, bool defValue);

        int GetInt(string key, int defValue);

        string GetString(string key, string defValue);

        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);

        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutString(string key, string value);

        void Apply();

        bool Commit();
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    /// <summary>
    /// Preferences kept in a file of the app's files folder, as Android keeps them (shared_prefs/&lt;package&gt;_preferences.xml, a map of string, int and boolean entries),
    /// so they outlast a restart; an editor's changes land on Apply or Commit, are written, and are announced to the listeners.
    /// </summary>
    internal class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Lazy<SharedPreferences> s_oDefault = new Lazy<SharedPreferences>(() =>
            new SharedPreferences(Path.Combine(App.ActivityHost.FilesDir, "shared_prefs", App.ActivityHost.PackageName + "_preferences.xml")));

        private readonly string m_sFile;
        private readonly Dictionary<string, object> m_oValues = new Dictionary<string, object>();
        private readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> m_oListeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        private SharedPreferences(string file)
        {
            m_sFile = file;
            foreach (XElement oEntry in File.Exists(file) ? XDocument.Load(file).Root.Elements() : Enumerable.Empty<XElement>())
            {
                string sValue = (string)oEntry.Attribute("value");
                // Any entry that is not int or boolean is read as a string, while Android also
                // stores long, float and string-set entries.
                m_oValues[(string)oEntry.Attribute("name")] = oEntry.Name.LocalName == "int" ? int.Parse(sValue) : oEntry.Name.LocalName == "boolean" ? bool.Parse(sValue) : (object)oEntry.Value;
            }
        }

        public static SharedPreferences Default => s_oDefault.Value;

        public IDictionary<string, object> All
        {
            get { lock (m_oValues) return new Dictionary<string, object>(m_oValues); }
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public string GetString(string key, string defValue) => Get(key, defValue);

        private T Get<T>(string key, T defValue)
        {
            lock (m_oValues)
            {
                return m_oValues.TryGetValue(key, out object o) ? (T)o : defValue;
            }
        }

        /// <summary>
        /// The listener is held by a strong reference and can be added more than once; Android
        /// holds listeners weakly, and a listener registered twice is stored only once.
        /// </summary>
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => m_oListeners.Add(listener);

        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => m_oListeners.Remove(listener);

        private class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences m_oOwner;
            private readonly Dictionary<string, object> m_oChanges = new Dictionary<string, object>();

            public Editor(SharedPreferences owner)
            {
                m_oOwner = owner;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            private ISharedPreferencesEditor Put(string key, object value)
            {
                m_oChanges[key] = value;
                return this;
            }

            /// <summary>
            /// The write is synchronous here, while Android's Apply updates memory at once and
            /// writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();

            public bool Commit()
            {
                lock (m_oOwner.m_oValues)
                {
                    foreach (var oChange in m_oChanges)
                    {
                        m_oOwner.m_oValues[oChange.Key] = oChange.Value;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(m_oOwner.m_sFile));
                    new XElement("map", m_oOwner.m_oValues.Select(p => p.Value is int || p.Value is bool
                        ? new XElement(p.Value is int ? "int" : "boolean", new XAttribute("name", p.Key), new XAttribute("value", p.Value.ToString().ToLowerInvariant()))
                        : new XElement("string", new XAttribute("name", p.Key), (string)p.Value))).Save(m_oOwner.m_sFile);
                }
                // A listener is called for every key that was put, even when its value did not
                // change; Android reports only keys whose value changed, and it reports them on
                // the main thread.
                foreach (string sKey in m_oChanges.Keys)
                {
                    m_oOwner.m_oListeners.ToList().ForEach(l => l.OnSharedPreferenceChanged(m_oOwner, sKey));
                }
                m_oChanges.Clear();
                return true;
            }
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>Strings and booleans from the project's values/*.xml, by their Shared.Droid.Resource id.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static Resources Instance { get; } = new Resources();

        /// <summary>
        /// An unknown id gives null here, while Android throws Resources.NotFoundException.
        /// </summary>
        public string GetString(int id) => ResourceTable.Value("string", ResourceTable.Name("String", id));

        /// <summary>
        /// An unknown id makes bool.Parse throw ArgumentNullException, while Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public bool GetBoolean(int id) => bool.Parse(ResourceTable.Value("bool", ResourceTable.Name("Boolean", id)));
    }

    /// <summary>
    /// The project's resources: ids by name from the nested classes of Shared.Droid.Resource (found by reflection),
    /// and the XML embedded in that assembly under its folder name (layout/x.xml, menu/x.xml, values/strings.xml).
    /// </summary>
    internal static class ResourceTable
    {
        private static Dictionary<string, Dictionary<string, int>> s_oIds;
        private static Dictionary<string, string> s_oFiles;
        private static Assembly s_oAssembly;
        private static Dictionary<string, string> s_oValues;

        private static void Load()
        {
            lock (typeof(ResourceTable))
            {
                if (s_oIds != null)
                {
                    return;
                }
                Type oResource = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Shared.Droid.Resource")).FirstOrDefault(t => t != null)
                    ?? throw new InvalidOperationException("No loaded assembly defines Shared.Droid.Resource");
                s_oAssembly = oResource.Assembly;
                s_oFiles = s_oAssembly.GetManifestResourceNames().ToDictionary(n => n.Replace('\\', '/'), n => n);
                s_oValues = s_oFiles.Keys.Where(n => n.StartsWith("values/")).SelectMany(n => Xml(n).Elements())
                    .GroupBy(e => e.Name.LocalName + "/" + (string)e.Attribute("name")).ToDictionary(g => g.Key, g => Unescape(g.First().Value));
                s_oIds = oResource.GetNestedTypes().ToDictionary(t => t.Name, t => t.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int))
                    .ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue()));
            }
        }

        public static string Name(string kind, int id)
        {
            Load();
            return s_oIds.TryGetValue(kind, out var oIds) ? oIds.FirstOrDefault(p => p.Value == id).Key : null;
        }

        public static int Id(string kind, string name)
        {
            Load();
            return s_oIds.TryGetValue(kind, out var oIds) && oIds.TryGetValue(name, out int iId) ? iId : Views.View.NoId;
        }

        /// <summary>The root element of folder/name.xml (e.g. "layout", "ranger_login_fragment").</summary>
        public static XElement Xml(string folder, string name)
        {
            Load();
            return name == null ? null : Xml(folder + "/" + name + ".xml");
        }

        private static XElement Xml(string file)
        {
            if (!s_oFiles.TryGetValue(file, out string sResource))
            {
                throw new FileNotFoundException("No embedded resource " + file + " in " + s_oAssembly.GetName().Name);
            }
            using (Stream oStream = s_oAssembly.GetManifestResourceStream(sResource))
            {
                return XDocument.Load(oStream).Root;
            }
        }

        /// <summary>A values entry ("string", "bool", "color") by name, or null.</summary>
        public static string Value(string type, string name)
        {
            Load();
            return name != null && s_oValues.TryGetValue(type + "/" + name, out string sValue) ? sValue : null;
        }

        /// <summary>The items of a string-array in values, by reference (@array/x).</summary>
        public static string[] Array(string reference)
        {
            Load();
            string sName = reference?.Substring(reference.IndexOf('/') + 1);
            return s_oFiles.Keys.Where(n => n.StartsWith("values/")).SelectMany(n => Xml(n).Elements("string-array"))
                .Where(e => (string)e.Attribute("name") == sName).SelectMany(e => e.Elements("item")).Select(e => Unescape(e.Value)).ToArray();
        }

        /// <summary>Android's string unescaping: surrounding quotes dropped, \n, \' and \" resolved.</summary>
        private static string Unescape(string value)
        {
            string sText = value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\"") ? value.Substring(1, value.Length - 2) : value.Trim();
            return Regex.Replace(sText, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1,
    }

    public enum LaunchMode
    {
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string Label { get; set; } = "Ranger";
    }

    public class PackageInfo : Java.Lang.Object
    {
        /// <summary>
        /// The version is a fixed default here, while Android reads versionName from the manifest.
        /// </summary>
        public string VersionName { get; set; } = "1.0";

        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();
    }

    /// <summary>Knows one package, the app's: ActivityHost.PackageInfo.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static PackageManager Instance { get; } = new PackageManager();

        /// <summary>
        /// packageName and flags are ignored, so any name gives the app's package; Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => App.ActivityHost.PackageInfo;

        public string GetApplicationLabel(ApplicationInfo info) => info.Label;
    }
}
