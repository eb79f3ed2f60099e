// Stand-in for the Java types of Xamarin.Android (Java.Lang, Java.IO, Java.Math, Java.Text, Java.Net, Java.Util): plain .NET underneath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Lang
{
    /// <summary>Base of the platform's objects; nothing to release here.</summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        /// <summary>
        /// The handle and ownership are ignored in this stub; in Xamarin.Android this constructor
        /// wraps the given Java object reference.
        /// </summary>
        public Object(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// Does nothing in this stub; in Xamarin.Android, Dispose releases the object's Java peer
        /// reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string message = null) : base(message)
        {
        }
    }

    public interface ICharSequence
    {
    }

    /// <summary>Text handed around as a char sequence (spanned or editable text).</summary>
    internal class CharSequence : Object, ICharSequence, global::Android.Text.IEditable
    {
        private readonly string m_sText;

        public CharSequence(string text)
        {
            m_sText = text ?? "";
        }

        public override string ToString() => m_sText;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child))
        {
        }

        public string AbsolutePath { get; }
    }

    public class FileOutputStream : Java.Lang.Object
    {
        private readonly System.IO.FileStream m_oStream;

        public FileOutputStream(File file)
        {
            m_oStream = System.IO.File.Create(file.AbsolutePath);
        }

        public void Write(byte[] buffer) => m_oStream.Write(buffer, 0, buffer.Length);

        public void Flush() => m_oStream.Flush();

        public void Close() => m_oStream.Dispose();
    }

    public class IOException : Java.Lang.Exception
    {
    }
}

namespace Java.Math
{
    public class BigDecimal : Java.Lang.Object
    {
        public BigDecimal(string value)
        {
            // Parses into a .NET decimal, so precision is capped at about 28 digits and larger
            // magnitudes throw OverflowException, unlike Java's arbitrary-precision BigDecimal.
            Value = decimal.Parse(value, CultureInfo.InvariantCulture);
        }

        internal decimal Value { get; }
    }

    public sealed class RoundingMode : Java.Lang.Object
    {
        public static readonly RoundingMode Down = new RoundingMode();
    }
}

namespace Java.Text
{
    /// <summary>Formats with a Java pattern such as "#,###.00" (grouping, fixed decimals, a trailing point).</summary>
    public class DecimalFormat : Java.Lang.Object
    {
        private readonly string m_sPattern;
        private readonly CultureInfo m_oCulture;

        public DecimalFormat(string pattern, DecimalFormatSymbols symbols)
        {
            m_sPattern = pattern;
            m_oCulture = symbols.Culture;
        }

        public Java.Math.RoundingMode RoundingMode { get; set; }

        public string Format(Java.Math.BigDecimal number)
        {
            int iPoint = m_sPattern.IndexOf('.');
            string sInteger = iPoint < 0 ? m_sPattern : m_sPattern.Substring(0, iPoint);
            int iDecimals = iPoint < 0 ? 0 : m_sPattern.Length - iPoint - 1;
            decimal dScale = (decimal)System.Math.Pow(10, iDecimals);
            decimal dValue = RoundingMode == Java.Math.RoundingMode.Down
                ? decimal.Truncate(number.Value * dScale) / dScale
                : decimal.Round(number.Value, iDecimals);
            // Forces the last integer digit and every decimal digit to show, so "#,###.00" turns
            // 0.5 into "0.50" where Java gives ".50", and "#.##" turns 1.5 into "1.50" where Java
            // gives "1.5".
            string sFormat = sInteger.Substring(0, sInteger.Length - 1) + "0" + (iDecimals > 0 ? "." + new string('0', iDecimals) : "");
            return dValue.ToString(sFormat, m_oCulture) + (iPoint >= 0 && iDecimals == 0 ? m_oCulture.NumberFormat.NumberDecimalSeparator : "");
        }
    }

    /// <summary>The separators of a locale.</summary>
    public class DecimalFormatSymbols : Java.Lang.Object
    {
        public DecimalFormatSymbols(Java.Util.Locale locale)
        {
            Culture = locale.Culture;
        }

        internal CultureInfo Culture { get; }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public static readonly Locale Us = new Locale(CultureInfo.GetCultureInfo("en-US"));

        private Locale(CultureInfo oCulture)
        {
            Culture = oCulture;
        }

        internal CultureInfo Culture { get; }
    }

    public interface IEnumeration
    {
        bool HasMoreElements { get; }

        Java.Lang.Object NextElement();
    }

    internal class Enumeration : Java.Lang.Object, IEnumeration
    {
        private readonly Queue<Java.Lang.Object> m_oItems;

        public Enumeration(IEnumerable<Java.Lang.Object> items)
        {
            m_oItems = new Queue<Java.Lang.Object>(items);
        }

        public bool HasMoreElements => m_oItems.Count > 0;

        public Java.Lang.Object NextElement() => m_oItems.Dequeue();
    }
}

namespace Java.Net
{
    /// <summary>The machine's network interfaces, as .NET sees them.</summary>
    public class NetworkInterface : Java.Lang.Object
    {
        private readonly System.Net.NetworkInformation.NetworkInterface m_oInterface;

        private NetworkInterface(System.Net.NetworkInformation.NetworkInterface oInterface)
        {
            m_oInterface = oInterface;
        }

        public static Java.Util.IEnumeration NetworkInterfaces =>
            new Java.Util.Enumeration(System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Select(i => new NetworkInterface(i)));

        public Java.Util.IEnumeration InetAddresses =>
            new Java.Util.Enumeration(m_oInterface.GetIPProperties().UnicastAddresses.Select(a => new InetAddress(a.Address)));

        public override string ToString() => m_oInterface.Name;
    }

    public class InetAddress : Java.Lang.Object
    {
        private readonly System.Net.IPAddress m_oAddress;

        internal InetAddress(System.Net.IPAddress oAddress)
        {
            m_oAddress = oAddress;
        }

        public string HostAddress => m_oAddress.ToString();

        public bool IsLoopbackAddress => System.Net.IPAddress.IsLoopback(m_oAddress);

        public override string ToString() => HostAddress;
    }
}
