// Stand-in for Android.Graphics and Android.Media of Xamarin.Android: a bitmap holds its encoded bytes and size; sound and EXIF are plain.
using System;
using System.IO;

namespace Android.Graphics
{
    /// <summary>An image kept as its encoded bytes (PNG or JPEG) and its size.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(byte[] bytes, int width, int height)
        {
            Bytes = bytes ?? new byte[0];
            Width = width;
            Height = height;
        }

        public byte[] Bytes { get; }

        public int Width { get; }

        public int Height { get; }

        public int ByteCount => Bytes.Length;

        /// <summary>A bitmap of encoded image bytes; the size is read from a PNG header, else 0.</summary>
        public static Bitmap FromBytes(byte[] bytes)
        {
            bool bPng = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            return new Bitmap(bytes, bPng ? ReadInt(bytes, 16) : 0, bPng ? ReadInt(bytes, 20) : 0);
        }

        private static int ReadInt(byte[] bytes, int offset) =>
            (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap(source.Bytes, width, height);

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        public void Recycle()
        {
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Rgb565 = new Config();
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
            {
                return null;
            }
            Bitmap oBitmap = Bitmap.FromBytes(File.ReadAllBytes(pathName));
            opts.OutWidth = oBitmap.Width;
            opts.OutHeight = oBitmap.Height;
            return opts.InJustDecodeBounds ? null : oBitmap;
        }
    }

    public struct Color
    {
        public static Color Transparent => new Color();
    }

    public class Matrix : Java.Lang.Object
    {
        public bool PreRotate(float degrees) => true;
    }

    public class Rect : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public enum RingerMode
    {
        Silent,
        Vibrate,
        Normal,
    }

    public enum Orientation
    {
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8,
    }

    public enum Stream
    {
        Notification = 5,
    }

    public enum RingtoneType
    {
        Notification = 2,
    }

    public class AudioManager : Java.Lang.Object
    {
        public static AudioManager FromContext(Content.Context context) => new AudioManager();

        public RingerMode RingerMode => RingerMode.Normal;
    }

    public static class RingtoneManager
    {
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/notification_sound");
    }

    /// <summary>Plays nothing: completes as soon as it starts.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public event EventHandler Completion;

        public void SetDataSource(Content.Context context, Net.Uri uri)
        {
        }

        public void SetAudioStreamType(Stream streamtype)
        {
        }

        public void Prepare()
        {
        }

        public void Start() => Completion?.Invoke(this, EventArgs.Empty);

        public void Release()
        {
        }
    }

    /// <summary>No EXIF data is read: every attribute has its default.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        public ExifInterface(string filename)
        {
        }

        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }
}
