// Stand-in for Xamarin.Controls SignaturePad (Android view signaturepad.SignaturePadView): holds the strokes drawn on it and renders them as a PNG bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Xamarin.Controls
{
    /// <summary>The strokes (lines through points, in a Width x Height pad) are what was signed; GetImage draws them black on white.</summary>
    public class SignaturePadView : RelativeLayout
    {
        public SignaturePadView(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public int Width { get; set; } = 400;

        public int Height { get; set; } = 200;

        public float StrokeWidth { get; set; } = 2;

        public List<PointF[]> Strokes { get; } = new List<PointF[]>();

        public bool IsBlank => !Strokes.Any(s => s.Length > 0);

        public Android.Graphics.Bitmap GetImage(bool invertColors = false, bool replaceAlphaWithColor = false)
        {
            var oPixels = new byte[Height, Width];
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    oPixels[y, x] = 255;
                }
            }
            foreach (PointF[] oStroke in Strokes)
            {
                for (int i = 0; i < oStroke.Length; i++)
                {
                    PointF oFrom = oStroke[Math.Max(i - 1, 0)], oTo = oStroke[i];
                    int iSteps = (int)Math.Max(Math.Abs(oTo.X - oFrom.X), Math.Abs(oTo.Y - oFrom.Y)) + 1;
                    for (int s = 0; s <= iSteps; s++)
                    {
                        Dot(oPixels, oFrom.X + (oTo.X - oFrom.X) * s / iSteps, oFrom.Y + (oTo.Y - oFrom.Y) * s / iSteps);
                    }
                }
            }
            return new Android.Graphics.Bitmap(EncodePng(oPixels), Width, Height);
        }

        private void Dot(byte[,] pixels, float x, float y)
        {
            int iRadius = (int)(StrokeWidth / 2);
            for (int py = (int)y - iRadius; py <= (int)y + iRadius; py++)
            {
                for (int px = (int)x - iRadius; px <= (int)x + iRadius; px++)
                {
                    if (py >= 0 && py < Height && px >= 0 && px < Width)
                    {
                        pixels[py, px] = 0;
                    }
                }
            }
        }

        /// <summary>An 8-bit greyscale PNG: signature, IHDR, one zlib IDAT of unfiltered rows, IEND.</summary>
        private static byte[] EncodePng(byte[,] pixels)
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
    }
}
