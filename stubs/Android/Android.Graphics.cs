// Stand-in for Android.Graphics and Android.Media of Xamarin.Android: a bitmap holds its encoded bytes and size; sound and EXIF are plain.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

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

        /// <summary>
        /// The length of the encoded bytes, whereas Android reports the memory that the decoded
        /// pixels take.
        /// </summary>
        public int ByteCount => Bytes.Length;

        /// <summary>A bitmap of encoded image bytes; the size is read from a PNG header, else 0.</summary>
        public static Bitmap FromBytes(byte[] bytes)
        {
            bool bPng = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            return new Bitmap(bytes, bPng ? ReadInt(bytes, 16) : 0, bPng ? ReadInt(bytes, 20) : 0);
        }

        private static int ReadInt(byte[] bytes, int offset) =>
            (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];

        /// <summary>
        /// Ignores x, y, the matrix and filter and keeps the source's encoded bytes, so the result
        /// is neither cropped nor rotated as it would be in Android.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap(source.Bytes, width, height);

        /// <summary>A blank (white) bitmap of that size.</summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // The config is ignored and every pixel starts white. Android's new bitmap starts with
            // all pixels zero.
            var oPixels = new byte[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    oPixels[y, x] = 255;
                }
            }
            return new Bitmap(EncodePng(oPixels), width, height);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored and the stored bytes are written as they are. Android
            // encodes the pixels anew.
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        public void Recycle()
        {
        }

        /// <summary>An 8-bit greyscale PNG: signature, IHDR, one zlib IDAT of unfiltered rows, IEND.</summary>
        internal static byte[] EncodePng(byte[,] pixels)
        {
            int iHeight = pixels.GetLength(0), iWidth = pixels.GetLength(1);
            var oRows = new MemoryStream();
            using (var oZlib = new ZLibStream(oRows, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < iHeight; y++)
                {
                    oZlib.WriteByte(0);
                    for (int x = 0; x < iWidth; x++)
                    {
                        oZlib.WriteByte(pixels[y, x]);
                    }
                }
            }
            var oPng = new MemoryStream();
            oPng.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(oPng, "IHDR", BigEndian(iWidth).Concat(BigEndian(iHeight)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
            WriteChunk(oPng, "IDAT", oRows.ToArray());
            WriteChunk(oPng, "IEND", new byte[0]);
            return oPng.ToArray();
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] oTyped = type.Select(c => (byte)c).Concat(data).ToArray();
            stream.Write(BigEndian(data.Length), 0, 4);
            stream.Write(oTyped, 0, oTyped.Length);
            stream.Write(BigEndian((int)Crc32(oTyped)), 0, 4);
        }

        private static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static uint Crc32(byte[] data)
        {
            uint iCrc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                iCrc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    iCrc = (iCrc & 1) != 0 ? (iCrc >> 1) ^ 0xEDB88320 : iCrc >> 1;
                }
            }
            return ~iCrc;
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
            // InSampleSize is ignored and a non-PNG file such as a JPEG reports size 0. A null
            // opts throws here, while Android accepts it.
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

        /// <summary>
        /// Raises Completion at once on the caller's thread without playing anything. Android plays
        /// the sound and signals completion later.
        /// </summary>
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
