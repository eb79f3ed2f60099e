// Stand-in for Android.OS, Android.Runtime, Android.Net, Android.Util and Android.Text of Xamarin.Android: plain values and the host's UI thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IParcelable
    {
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Posts to the host's UI thread (the only looper there is).</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            // The looper given to the constructor is ignored. Every action goes to the host's UI
            // thread and true is returned.
            App.ActivityHost.Post(action);
            return true;
        }
    }

    public static class Build
    {
        /// <summary>
        /// Fixed values that callers may set, unlike Android's read-only fields taken from the
        /// device.
        /// </summary>
        public static string Manufacturer { get; set; } = "QuameFen";

        public static string Model { get; set; } = "Device";

        public static class VERSION
        {
            public static string Release { get; set; } = "10";
        }
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds)
        {
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class JavaList<T> : List<T>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class JavaDictionary<K, V> : Dictionary<K, V>
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, OS.IParcelable
    {
        private readonly string m_sUri;

        private Uri(string uri)
        {
            m_sUri = uri;
        }

        public static Uri Parse(string uri) => new Uri(uri);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => m_sUri;
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        ClassNumber = 0x2,
        NumberVariationPassword = 0x10,
        TextVariationPassword = 0x80,
        TextVariationWebPassword = 0xe0,
        MaskVariation = 0xff0,
        NumberFlagDecimal = 0x2000,
    }

    public interface IEditable : Java.Lang.ICharSequence
    {
    }

    public interface ITextWatcher
    {
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);

        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);

        void AfterTextChanged(IEditable s);
    }

    public interface IInputFilter
    {
    }

    public interface INoCopySpan
    {
    }

    public static class Html
    {
        /// <summary>The text of the markup: line breaks for br and p, tags dropped, entities decoded.</summary>
        public static Java.Lang.ICharSequence FromHtml(string source)
        {
            // Only br and closing p become line breaks, and no styling or link spans are kept,
            // unlike Android's Spanned result.
            string sText = Regex.Replace(source ?? "", @"<\s*(br|/p)\s*/?>", "\n", RegexOptions.IgnoreCase);
            return new Java.Lang.CharSequence(WebUtility.HtmlDecode(Regex.Replace(sText, "<[^>]*>", "")));
        }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
