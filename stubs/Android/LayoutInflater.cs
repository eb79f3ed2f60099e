// Stand-in for Android.Views.LayoutInflater of Xamarin.Android: builds a view tree from the project's layout XML (embedded in the assembly that defines Shared.Droid.Resource).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.App;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Inflates layout/name.xml: an element names a view class (TextView, or a full name such as signaturepad.SignaturePadView),
    /// include brings in another layout, fragment creates that fragment in the inflater's fragment manager.
    /// Attributes read: android:id, text, hint, visibility, checked.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, Type> s_oTypes = new Dictionary<string, Type>();

        private readonly Context m_oContext;
        private readonly FragmentManager m_oFragments;

        internal LayoutInflater(Context context, FragmentManager fragments)
        {
            m_oContext = context;
            m_oFragments = fragments;
        }

        public static LayoutInflater From(Context context) => context is App.Activity oActivity ? oActivity.LayoutInflater : new LayoutInflater(context, null);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // When not attaching, this stub ignores root entirely. Android still uses it to build
            // layout parameters for the inflated view.
            ViewGroup oParent = attachToRoot ? root : null;
            View oView;
            if (resource == Android.Resource.Layout.SimpleListItem1 || resource == Android.Resource.Layout.SimpleSpinnerDropDownItem)
            {
                oView = new TextView(m_oContext) { Id = Android.Resource.Id.Text1 };
                oParent?.AddView(oView);
            }
            else
            {
                string sName = ResourceTable.Name("Layout", resource) ?? throw new ArgumentException("No layout has id " + resource);
                oView = Create(ResourceTable.Xml("layout", sName), oParent);
            }
            return oParent ?? oView;
        }

        /// <summary>Creates the view of an element, adds it to the parent, then creates its children.</summary>
        private View Create(XElement element, ViewGroup parent)
        {
            switch (element.Name.LocalName)
            {
                case "include":
                    string sLayout = ((string)element.Attribute("layout")).Substring("@layout/".Length);
                    View oIncluded = Create(ResourceTable.Xml("layout", sLayout), parent);
                    Apply(oIncluded, element);
                    return oIncluded;
                case "fragment":
                    var oFragment = (Fragment)Activator.CreateInstance(FindType(Attribute(element, "name") ?? (string)element.Attribute("class"), typeof(Fragment)));
                    int iId = ResolveId(Attribute(element, "id"));
                    View oFragmentView = (m_oFragments ?? throw new InvalidOperationException("A <fragment> needs a FragmentActivity")).Attach(oFragment, iId, parent);
                    oFragmentView.Id = oFragmentView.Id == View.NoId ? iId : oFragmentView.Id;
                    return oFragmentView;
            }
            // A merge element has no case here, so its name is looked up as a view class named
            // merge. Android adds the children of a merge root straight to the parent, with no
            // view of its own.
            View oView = NewView(FindType(element.Name.LocalName, typeof(View)));
            Apply(oView, element);
            parent?.AddView(oView);
            foreach (XElement oChild in element.Elements())
            {
                Create(oChild, (ViewGroup)oView);
            }
            return oView;
        }

        private View NewView(Type type)
        {
            var oWithAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            // The attribute set passed is always null. A view that reads its attributes in its
            // constructor gets none, unlike Android, which passes the parsed XML attributes.
            return (View)(oWithAttributes != null ? oWithAttributes.Invoke(new object[] { m_oContext, null }) : Activator.CreateInstance(type, m_oContext));
        }

        private static void Apply(View view, XElement element)
        {
            string sValue;
            if ((sValue = Attribute(element, "id")) != null)
            {
                view.Id = ResolveId(sValue);
            }
            if ((sValue = Attribute(element, "visibility")) != null)
            {
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), sValue, true);
            }
            if (view is TextView oText && (sValue = Attribute(element, "text")) != null)
            {
                oText.Text = ResolveText(sValue);
            }
            if (view is TextView oHinted && (sValue = Attribute(element, "hint")) != null)
            {
                oHinted.Hint = ResolveText(sValue);
            }
            if (view is CompoundButton oButton && (sValue = Attribute(element, "checked")) != null)
            {
                oButton.Checked = bool.Parse(sValue);
            }
        }

        /// <summary>A view or fragment class: Android.Widget/Android.Views by simple name, else by full name (any case) or class name in the loaded assemblies.</summary>
        private static Type FindType(string name, Type baseType)
        {
            lock (s_oTypes)
            {
                if (!s_oTypes.TryGetValue(name, out Type oType))
                {
                    Assembly oOwn = typeof(View).Assembly;
                    oType = name.Contains('.') ? Search(name, baseType) : oOwn.GetType("Android.Widget." + name) ?? oOwn.GetType("Android.Views." + name);
                    s_oTypes[name] = oType ?? throw new InvalidOperationException("No class for <" + name + ">");
                }
                return oType;
            }
        }

        private static Type Search(string name, Type baseType)
        {
            var oTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract).ToList();
            // Android needs the exact fully qualified class name. This stub accepts a
            // case-insensitive full-name match, or else the first non-abstract class whose simple
            // name equals the last dotted segment.
            return oTypes.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)) ?? oTypes.FirstOrDefault(t => t.Name == name.Split('.').Last());
        }

        internal static string Attribute(XElement element, string name) => (string)element.Attribute(AndroidNs + name);

        /// <summary>@+id/x and @id/x are Shared.Droid.Resource.Id.x; @android:id/x is Android.Resource.Id.X.</summary>
        internal static int ResolveId(string value)
        {
            if (value == null)
            {
                return View.NoId;
            }
            string sName = value.Substring(value.IndexOf('/') + 1);
            if (value.StartsWith("@android:"))
            {
                var oField = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, sName.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                return oField != null ? (int)oField.GetRawConstantValue() : View.NoId;
            }
            return ResourceTable.Id("Id", sName);
        }

        /// <summary>@string/x from values, else the literal text.</summary>
        internal static string ResolveText(string value) =>
            value != null && value.StartsWith("@string/") ? ResourceTable.Value("string", value.Substring("@string/".Length)) : value;
    }
}
