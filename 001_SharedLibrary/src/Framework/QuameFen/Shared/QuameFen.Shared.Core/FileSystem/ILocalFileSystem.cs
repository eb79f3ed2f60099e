/*
 * Names the upload, download, log and LprAssistant folders, and writes an Android Bitmap to an
 * image file, returning success as a bool.
 */
namespace QuameFen.Shared.Core.FileSystem
{
    public interface ILocalFileSystem
    {
        string UploadFolderName { get; }
        string DownloadFolderName { get; }
        string LogFolderName { get; }
        string LprAssistantFolderName { get; }
        bool CreateImageFile(string sFileName, Android.Graphics.Bitmap oBitmap);
    }
}
