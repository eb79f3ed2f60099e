using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core.Listener;
using Com.Nostra13.Universalimageloader.Core.Assist;

namespace QuameFen.Shared.Droid.UI.Common.Pictures.UIL
{
    /// <summary>
    /// When images load this class will tell Android to perform garbage collection
    /// </summary>
    public abstract class RangerGarbageCollectedSimpleImageLoadingListener : SimpleImageLoadingListener
    {
		protected const int    GABAGE_COLLECTION_THRESHOLD = 15;
		protected static int   c_iImagesLoadedCounter = 0;

        public override void OnLoadingComplete(String imageUri, View view, Bitmap loadedImage) 
		{
			// Every 15 images we'll perform a manual garbage collection
			// this will prevent our app from crashing with a Java.Lang.OutOfMemoryError
			c_iImagesLoadedCounter++;
			if(c_iImagesLoadedCounter % GABAGE_COLLECTION_THRESHOLD == 0)
			{
				Console.WriteLine($"[RangerGarbageCollectedSimpleImageLoadingListener:OnLoadingComplete] GARBAGE COLLECTION");
				System.GC.Collect();
			}
			else
			{
				Console.WriteLine($"[RangerGarbageCollectedSimpleImageLoadingListener:OnLoadingComplete] Nothing to do.  c_iImagesLoadedCounter={c_iImagesLoadedCounter}");
			}
		}
    }
}
