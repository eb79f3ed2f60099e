// Stand-in for Xamarin.Controls SignaturePad (Android view signaturepad.SignaturePadView): holds the strokes drawn on it and renders them as a PNG bitmap.
// A tap on the pad (the device's "tap <id>") signs: it draws one plain stroke across it.
using System;
using System.Collections.Generic;
using System.Drawing;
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

        public override bool PerformClick()
        {
            Strokes.Add(new[] { new PointF(Width / 10, Height * 3 / 4), new PointF(Width / 2, Height / 4), new PointF(Width * 9 / 10, Height * 3 / 4) });
            return base.PerformClick();
        }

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
            return new Android.Graphics.Bitmap(Android.Graphics.Bitmap.EncodePng(oPixels), Width, Height);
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
    }
}
