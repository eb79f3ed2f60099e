// Stand-in for Android.Preferences of Xamarin.Android: the default shared preferences (kept in the app's files folder) and a preference screen built from the project's xml/*.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => SharedPreferences.Default;

        /// <summary>Stores each android:defaultValue of the preference XML whose key has no value yet.</summary>
        public static void SetDefaultValues(Context context, int resId, bool readAgain)
        {
            // The readAgain flag is ignored, so missing keys are filled on every call. A default
            // that parses as true or false is stored as a boolean and any other as a string,
            // whatever the preference type, where Android uses each preference's own type.
            ISharedPreferencesEditor oEditor = SharedPreferences.Default.Edit();
            foreach (XElement oItem in ResourceTable.Xml("xml", ResourceTable.Name("Xml", resId)).Descendants())
            {
                string sKey = LayoutInflater.Attribute(oItem, "key");
                string sDefault = LayoutInflater.Attribute(oItem, "defaultValue");
                if (sKey != null && sDefault != null && !SharedPreferences.Default.All.ContainsKey(sKey))
                {
                    if (bool.TryParse(sDefault, out bool bValue))
                    {
                        oEditor.PutBoolean(sKey, bValue);
                    }
                    else
                    {
                        oEditor.PutString(sKey, sDefault);
                    }
                }
            }
            oEditor.Commit();
        }
    }

    public class Preference : Java.Lang.Object
    {
        internal Preference(XElement element)
        {
            Key = LayoutInflater.Attribute(element, "key");
            Summary = LayoutInflater.ResolveText(LayoutInflater.Attribute(element, "summary"));
        }

        public string Key { get; }

        public string Summary { get; set; }

        public ISharedPreferences SharedPreferences => Content.SharedPreferences.Default;

        /// <summary>The view that shows and changes the value on the preference screen, named by the key (its content description); none for a plain preference.</summary>
        internal virtual View CreateView(Context context) => null;

        internal static Preference Create(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "PreferenceScreen": return new PreferenceScreen(element);
                case "PreferenceCategory": return new PreferenceCategory(element);
                case "ListPreference": return new ListPreference(element);
                case "EditTextPreference": return new EditTextPreference(element);
                // Other elements, such as CheckBoxPreference, become a plain Preference with only
                // a key and summary and no view on the screen.
                default: return new Preference(element);
            }
        }
    }

    public class PreferenceGroup : Preference
    {
        private readonly List<Preference> m_oPreferences;

        internal PreferenceGroup(XElement element) : base(element)
        {
            m_oPreferences = element.Elements().Select(Create).ToList();
        }

        public int PreferenceCount => m_oPreferences.Count;

        public Preference GetPreference(int index) => m_oPreferences[index];

        internal List<View> Views(Context context) =>
            m_oPreferences.SelectMany(p => p is PreferenceGroup oGroup ? oGroup.Views(context) : new List<View> { p.CreateView(context) }).Where(v => v != null).ToList();

        internal Preference Find(string key) =>
            m_oPreferences.FirstOrDefault(p => p.Key == key) ?? m_oPreferences.OfType<PreferenceGroup>().Select(g => g.Find(key)).FirstOrDefault(p => p != null);
    }

    public class PreferenceScreen : PreferenceGroup
    {
        internal PreferenceScreen(XElement element) : base(element)
        {
        }
    }

    public class PreferenceCategory : PreferenceGroup
    {
        internal PreferenceCategory(XElement element) : base(element)
        {
        }
    }

    /// <summary>Its entry is the android:entries text of the stored android:entryValues value; on the screen a spinner of the entries (as a drop-down preference) stores the value chosen.</summary>
    public class ListPreference : Preference
    {
        private readonly string[] m_sEntries;
        private readonly string[] m_sValues;

        internal ListPreference(XElement element) : base(element)
        {
            m_sEntries = ResourceTable.Array(LayoutInflater.Attribute(element, "entries"));
            m_sValues = ResourceTable.Array(LayoutInflater.Attribute(element, "entryValues"));
        }

        public string Entry => Array.IndexOf(m_sValues, SharedPreferences.GetString(Key, null)) is int i && i >= 0 ? m_sEntries[i] : null;

        internal override View CreateView(Context context)
        {
            var oSpinner = new Spinner(context) { ContentDescription = Key };
            oSpinner.Adapter = new SimpleAdapter(context, m_sEntries.Select(s => (IDictionary<string, object>)new Dictionary<string, object> { { "entry", s } }).ToList(),
                Android.Resource.Layout.SimpleSpinnerDropDownItem, new[] { "entry" }, new[] { Android.Resource.Id.Text1 });
            oSpinner.SetSelection(Math.Max(0, Array.IndexOf(m_sValues, SharedPreferences.GetString(Key, null))));
            oSpinner.ItemSelected += (sender, e) => SharedPreferences.Edit().PutString(Key, m_sValues[e.Position]).Commit();
            return oSpinner;
        }
    }

    public class EditTextPreference : Preference
    {
        private static readonly Dictionary<string, InputTypes> s_oInputTypes = new Dictionary<string, InputTypes>
        {
            { "textPassword", InputTypes.ClassText | InputTypes.TextVariationPassword },
            { "textWebPassword", InputTypes.ClassText | InputTypes.TextVariationWebPassword },
            { "numberPassword", InputTypes.ClassNumber | InputTypes.NumberVariationPassword },
            { "number", InputTypes.ClassNumber },
        };

        internal EditTextPreference(XElement element) : base(element)
        {
            // Only these four inputType names map to a type; any other gives 0.
            s_oInputTypes.TryGetValue(LayoutInflater.Attribute(element, "inputType") ?? "", out InputTypes eInputType);
            EditText = new EditText(Android.App.ActivityHost.Application) { InputType = eInputType };
        }

        public string Text => SharedPreferences.GetString(Key, null);

        public EditText EditText { get; }
    }

    /// <summary>Shows the preferences of an xml resource (PreferenceScreen), each by its view; their values are the default shared preferences.</summary>
    public class PreferenceActivity : Android.App.Activity
    {
        public PreferenceScreen PreferenceScreen { get; private set; }

        public void AddPreferencesFromResource(int preferencesResId)
        {
            // Replaces any earlier screen rather than adding to it as Android does.
            PreferenceScreen = new PreferenceScreen(ResourceTable.Xml("xml", ResourceTable.Name("Xml", preferencesResId)));
            var oList = new LinearLayout(this);
            PreferenceScreen.Views(this).ForEach(oList.AddView);
            SetContentView(oList);
        }

        public Preference FindPreference(string key) => PreferenceScreen?.Find(key);
    }
}
