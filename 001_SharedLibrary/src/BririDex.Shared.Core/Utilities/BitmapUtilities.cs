/*
 * Loads an image file into a Bitmap, optionally downsampled to about a requested size, then
 * rotates it upright from its EXIF orientation tag. Decoding takes two passes when a size is
 * given: the first pass reads only the bounds, and the second decodes at a power-of-two sample
 * size. If rotation creates a new bitmap, the unrotated one is recycled.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Content.PM;

using BririDex.Shared.Core.Diagnostics;

namespace Shared.Core.BririDex.Shared.Core.Utilities
{
	public class BitmapUtilities
	{
		static public Bitmap LoadAndRotateBitmap(string filePath)
		{
			// Passing 0 for both sizes skips downsampling, because DecodeSampledBitmapFromFile
			// only samples when both are positive.
			return LoadAndRotateAndResampleBitmap(filePath, 0, 0);
		}

		static public Bitmap LoadAndRotateAndResampleBitmap(string filePath, int requiredWidth, int requiredHeight)
		{
			Bitmap bitmap = null;

			try
			{
				Bitmap photoBitmap = DecodeSampledBitmapFromFile(filePath, requiredWidth, requiredHeight);
				
				bitmap = ExifRotateBitmap(filePath, photoBitmap);

				// If the rotation is 0, the same object comes back, so it is recycled only when a
				// rotated copy was created.
				if(bitmap != photoBitmap)
				{
					photoBitmap?.Recycle();
				}
			}
			catch(Java.Lang.Exception e)
			{
				// Only Java exceptions are caught, and in that case the method returns null.
				Logger.Trace(string.Format("[BitmapUtilities:LoadAndRotateAndResampleBitmap] EXCEPTION E={0}", e));
			}

			Logger.Trace(string.Format("[BitmapUtilities:LoadAndRotateAndResampleBitmap] bitmap.ByteCount={0}", bitmap?.ByteCount));

			return bitmap;
		}


		static private Bitmap ExifRotateBitmap(string filePath, Bitmap bitmap)
		{
			if(bitmap == null)
			{
				return null;
			}

			var exif = new ExifInterface(filePath);
			// If the tag is missing, it defaults to 1, which maps to 0 degrees, and the bitmap is
			// returned unchanged.
			var orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 1);

			var rotationInDegrees = ExifToDegrees(orientation);

			if(rotationInDegrees == 0) 
			{
				return bitmap;
			}

			using(var matrix = new Matrix())
			{
				matrix.PreRotate(rotationInDegrees);

				return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
			}
		}


		private static int ExifToDegrees(int exifOrientation) 
		{
			if(exifOrientation == (int)Android.Media.Orientation.Rotate90) 
			{ 
				return 90; 
			}
			else if (exifOrientation == (int)Android.Media.Orientation.Rotate180)
			{ 
				return 180; 
			}
			else if(exifOrientation == (int)Android.Media.Orientation.Rotate270)
			{ 
				return 270; 
			}

			// Every other orientation value, including the mirrored ones, maps to no rotation.
			return 0;
		}


		static private Bitmap DecodeSampledBitmapFromFile(string filePath, int reqWidth, int reqHeight)
		{
			var options = new BitmapFactory.Options();

			if ((reqWidth > 0) && (reqHeight > 0)) 
			{
				// With InJustDecodeBounds set, DecodeFile only fills OutWidth and OutHeight and
				// does not allocate pixels.
				options.InJustDecodeBounds = true;

				BitmapFactory.DecodeFile(filePath, options);

				options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

				options.InJustDecodeBounds = false;
			}
			
			return BitmapFactory.DecodeFile(filePath, options);
		}


		private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight) 
		{
			int height = options.OutHeight;
			int width  = options.OutWidth;

			int inSampleSize = 1;

			if (height > reqHeight || width > reqWidth) 
			{
				int halfHeight = height / 2;
				int halfWidth  = width  / 2;

				// Calculate the largest inSampleSize value that is a power of 2 and keeps both height and width larger than the requested height and width.
				while ((halfHeight / inSampleSize) >= reqHeight && (halfWidth / inSampleSize) >= reqWidth) 
				{
					// For a 4000x3000 image and a request of 800x600, the halves are 2000x1500.
					// The sample size goes 1 to 2 to 4, stops because 1500/4 < 600, and decodes at
					// about 1000x750.
					inSampleSize *= 2;
				}
			}

			return inSampleSize;
		}
	}
}
