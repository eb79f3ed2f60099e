/*
 * Gives the paths of the app's folders under its private files folder and writes bitmaps into the
 * upload folder. Every read of a folder property calls GetFolder, which creates the folder when it
 * is missing and returns its full path. Callers can therefore write into it at once.
 */
namespace QuameFen.Shared.Droid.FileSystem
{
    using Android.App;
    using Android.Graphics;

    using BririDex.Shared.Core.Diagnostics;

    using QuameFen.Shared.Core.FileSystem;

    using System;
    using System.IO;

    /// <summary>
    /// The app's folders, under its private files folder; each is created when first asked for.
    /// </summary>
    public class AndroidLocalFileSystem : ILocalFileSystem
    {
        //
        // ILocalFileSystem...
        //

        public string UploadFolderName => GetFolder("UploadToDropBox");

        public string DownloadFolderName => GetFolder("DownloadFromDropBox");

        public string LogFolderName => GetFolder("Logs");

        public string LprAssistantFolderName => GetFolder("LprAssistant");

        /// <summary>
        /// Writes the bitmap to the upload folder: PNG for a .png file name, JPEG otherwise.
        /// </summary>
        public bool CreateImageFile(string sFileName, Bitmap oBitmap)
        {
            bool bSuccess = false;

            Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] sFileName=" + sFileName);

            // A null file name or a failed write is logged and gives false.
            try
            {
                var eFormat = sFileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg;
                using (FileStream oStream = File.Create(Path.Combine(UploadFolderName, sFileName)))
                {
                    // File.Create has already replaced any file of that name. Compress's own
                    // success flag becomes the result.
                    bSuccess = oBitmap.Compress(eFormat, 100, oStream);
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] EXCEPTION E=" + e);
            }

            Logger.Trace("[AndroidLocalFileSystem:CreateImageFile] bSuccess=" + bSuccess);

            return bSuccess;
        }

        //
        // Protected...
        //

        protected string GetFolder(string sName)
        {
            // CreateDirectory does nothing for a folder that already exists, so repeated reads do
            // not fail.
            return Directory.CreateDirectory(Path.Combine(Application.Context.FilesDir.AbsolutePath, sName)).FullName;
        }
    }
}
