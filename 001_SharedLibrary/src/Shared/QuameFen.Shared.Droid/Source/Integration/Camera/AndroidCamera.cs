namespace QuameFen.Shared.Droid.Integration.Camera
{
    using Android.App;
    using Android.Content;
    using Android.Provider;

    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.Utilities;

    using QuameFen.Shared.CloudStorage.Common.FileSystem;
    using QuameFen.Shared.Core.FileSystem;
    using QuameFen.Shared.Core.Messenger;
    using QuameFen.Shared.Core.Models.Dropbox;

    using System.IO;

    using TinyIoC;

    /// <summary>
    /// Takes a picture with the camera app: the picture is written to the app's external files folder under its cloud file name,
    /// and once the capture succeeds it is moved to the upload folder for Dropbox.
    /// </summary>
    public class AndroidCamera
    {
        //
        // Constants...
        //

        public const int REQUEST_CODE_IMAGE_CAPTURE = 1001;

        //
        // Protected...
        //

        // The picture being taken (kept across instances: the camera is resolved where it is launched and again where the result arrives)
        protected static string c_sCaptureFilePath;

        //
        // Public...
        //

        public bool Launch(Activity oActivity, CloudFileName.CloudFileNameTypeEnum eFileType)
        {
            bool bSuccess = false;

            Logger.Trace("[AndroidCamera:Launch] eFileType=" + eFileType);

            DropboxBackgroundModel oDropboxModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
            string sFileName = oDropboxModel.GenerateFileName(eFileType);
            Logger.Trace("[AndroidCamera:Launch] sFileName=" + sFileName.ForceString());

            if (!string.IsNullOrEmpty(sFileName))
            {
                c_sCaptureFilePath = Path.Combine(oActivity.GetExternalFilesDir(null).AbsolutePath, sFileName);

                Intent oIntent = new Intent(MediaStore.ActionImageCapture);
                oIntent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(c_sCaptureFilePath)));
                oActivity.StartActivityForResult(oIntent, REQUEST_CODE_IMAGE_CAPTURE);

                bSuccess = true;
            }

            Logger.Trace("[AndroidCamera:Launch] bSuccess=" + bSuccess);

            return bSuccess;
        }

        public bool OnActivityResult(int iRequestCode, Result eResultCode, Intent oData)
        {
            bool bHandled = false;

            Logger.Trace("[AndroidCamera:OnActivityResult] iRequestCode=" + iRequestCode + " eResultCode=" + eResultCode);

            if (iRequestCode == REQUEST_CODE_IMAGE_CAPTURE && c_sCaptureFilePath != null)
            {
                if (eResultCode == Result.Ok && File.Exists(c_sCaptureFilePath))
                {
                    // Hand the picture to the uploader
                    string sUploadFolder = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;
                    File.Move(c_sCaptureFilePath, Path.Combine(sUploadFolder, Path.GetFileName(c_sCaptureFilePath)), true);
                    Logger.Trace("[AndroidCamera:OnActivityResult] Picture moved to " + sUploadFolder);

                    new CloudStorageEventMessage() { CloudStorageEvent = CloudStorageEvent.FileCreated }.Publish();
                    TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>().TickleUploader();

                    bHandled = true;
                }
                else if (File.Exists(c_sCaptureFilePath))
                {
                    File.Delete(c_sCaptureFilePath);
                }

                c_sCaptureFilePath = null;
            }

            Logger.Trace("[AndroidCamera:OnActivityResult] bHandled=" + bHandled);

            return bHandled;
        }
    }
}
