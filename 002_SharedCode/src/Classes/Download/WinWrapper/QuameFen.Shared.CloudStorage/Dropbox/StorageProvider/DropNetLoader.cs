using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Common.StorageProvider;

namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    public static class DropboxThumbnailSizeExtensions
    {
        #region Thumbnail Stuff
        public static global::Dropbox.Api.Files.ThumbnailSize ConvertToNative(this DropboxThumbnailSize eThumbnailSize)
        {
            global::Dropbox.Api.Files.ThumbnailSize eThumbnailSizePlatform = global::Dropbox.Api.Files.ThumbnailSize.W64h64.Instance;

            switch (eThumbnailSize)
            {
                case DropboxThumbnailSize.Small:
                    eThumbnailSizePlatform = global::Dropbox.Api.Files.ThumbnailSize.W32h32.Instance;
                    break;
                case DropboxThumbnailSize.Medium:
                    eThumbnailSizePlatform = global::Dropbox.Api.Files.ThumbnailSize.W64h64.Instance;
                    break;
                case DropboxThumbnailSize.Large:
                    eThumbnailSizePlatform = global::Dropbox.Api.Files.ThumbnailSize.W128h128.Instance;
                    break;
                case DropboxThumbnailSize.ExtraLarge:
                    eThumbnailSizePlatform = global::Dropbox.Api.Files.ThumbnailSize.W640h480.Instance;
                    break;
                case DropboxThumbnailSize.ExtraLarge2:
                    eThumbnailSizePlatform = global::Dropbox.Api.Files.ThumbnailSize.W1024h768.Instance;
                    break;
            }

            return eThumbnailSizePlatform;
        }
        #endregion
    }

    public class DropNetInitializer
    {
        private string m_sCompanyID = null;
        private string m_sSessionID = null;
        private string m_sMasterJobID = null;
        private string m_sJobId = null;
        private System.DateTime m_dDate = new System.DateTime();
        private string m_sSequence = null;
        private string m_sAbbreviation = null;
        private string m_sViolationID = null;
        private string m_sTemporaryID = null;
        private CloudFileName.CloudFileNameTypeEnum m_eFileType;
        private string m_sUserToken = null;
        private string m_sUserSecret = null;
        private string m_sScheme = null;

        public DropNetInitializer() { }

        /// <summary>
        /// Gets and sets the company id value
        /// </summary>
        public string CompanyID
        {
            get { return m_sCompanyID; }
            set { m_sCompanyID = value; }
        }

        /// <summary>
        /// Gets and sets the session id value
        /// </summary>
        public string SessionID
        {
            get { return m_sSessionID; }
            set { m_sSessionID = value; }
        }

        /// <summary>
        /// Gets and sets the master job id value
        /// </summary>
        public string MasterJobID
        {
            get { return m_sMasterJobID; }
            set { m_sMasterJobID = value; }
        }

        /// <summary>
        /// Gets and sets the job id value
        /// </summary>
        public string JobID
        {
            get { return m_sJobId; }
            set { m_sJobId = value; }
        }

        /// <summary>
        /// Gets and sets the date value
        /// </summary>
        public DateTime Date
        {
            get { return m_dDate; }
            set { m_dDate = value; }
        }

        /// <summary>
        /// Gets and sets the sequence value
        /// </summary>
        public string Sequence
        {
            get { return m_sSequence; }
            set { m_sSequence = value; }
        }

        /// <summary>
        /// Gets and sets the file abbreviation value
        /// </summary>
        public string Abbreviation
        {
            get { return m_sAbbreviation; }
            set { m_sAbbreviation = value; }
        }

        /// <summary>
        /// Gets and sets the violation id value
        /// </summary>
        public string ViolationID
        {
            get { return m_sViolationID; }
            set { m_sViolationID = value; }
        }

        /// <summary>
        /// Gets and sets the temporary id value
        /// </summary>
        public string TemporaryID
        {
            get { return m_sTemporaryID; }
            set { m_sTemporaryID = value; }
        }

        /// <summary>
        /// Gets and sets the file type enumeration value
        /// </summary>
        public CloudFileName.CloudFileNameTypeEnum FileType
        {
            get { return m_eFileType; }
            set { m_eFileType = value; }
        }

        /// <summary>
        /// Gets and sets the string value of the user tokem
        /// </summary>
        public string UserToken
        {
            get { return m_sUserToken; }
            set { m_sUserToken = value; }
        }

        /// <summary>
        /// Gets and sets the string value of the user secret
        /// </summary>
        public string UserSecret
        {
            get { return m_sUserSecret; }
            set { m_sUserSecret = value; }
        }

        /// <summary>
        /// Gets and sets the string value of the schema
        /// </summary>
        public string Scheme
        {
            get { return m_sScheme; }
            set { m_sScheme = value; }
        }
    } // End Class DropNetInitializer

    public class DropNetLoader
    {
        protected List<string> m_lDownloadFileList = new List<string>();
        protected string m_sImageFilePath = null;
        protected List<CloudFileName> m_oCloudFileListing = null;
        protected DropNetInitializer m_oDropBoxInitializer = null;
        protected List<byte[]> m_oThumbnailListing = null;
        protected List<byte[]> m_oDownloadThumbnailList = null;
        protected byte[] m_oThumbnail = null;

        #region Constructor and Destructor

        public DropNetLoader(DropNetInitializer oDropNetInitializer)
        {
            Logger.Trace("[DropNetLoader:DropNetLoader]");
            m_oDropBoxInitializer = oDropNetInitializer;
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// Returns a list of the schema URLs
        /// </summary>
        /// <returns>Returns a list of the schema URLs</returns>
        public async Task<List<string>> GetThumbnailSchemaURLs()
        {
            List<string> oSchemaList = new List<string>();

            Logger.Trace("[DropNetLoader:GetThumbnailSchemaURLs]");
            if (m_oDropBoxInitializer != null)
            {
                List<CloudFileName> oCloudFileList = await GetFileListFromDropbox(GenerateFileName(), false).ConfigureAwait(false);
                if (oCloudFileList != null)
                {
                    foreach (CloudFileName oFileName in oCloudFileList)
                    {
                        oSchemaList.Add(m_oDropBoxInitializer.Scheme + oFileName.getRemoteAbsolutePath().Substring(1));
                    }
                }
            }
            DumpURLs(oSchemaList, "GetThumbnailSchemaURLs SCHEMA ->");
            Logger.Trace("[DropNetLoader:GetThumbnailSchemaURLs] Done");
            return oSchemaList;
        }

        /// <summary>
        /// Returns a list of the shared URLs
        /// </summary>
        /// <returns>Returns a list of the shared URLs</returns>
        public async Task<List<string>> GetThumbnailShareURLs(bool bDirectDownload = true)
        {
            List<string> oShareList = new List<string>();

            Logger.Trace("[DropNetLoader:GetThumbnailShareURLs]");
            if (m_oDropBoxInitializer != null)
            {
                List<string> lURLs = await GetFileURLsFromDropbox(GenerateFileName(), false, bDirectDownload).ConfigureAwait(false);
                if (lURLs != null)
                {
                    oShareList = lURLs;
                }
            }
            DumpURLs(oShareList, "GetThumbnailShareURLs SHARE ->");
            Logger.Trace("[DropNetLoader:GetThumbnailShareURLs] Done");
            return oShareList;
        }

        protected void DumpURLs(List<string> oURLs, string sLabel)
        {
            if (oURLs != null)
            {
                if (oURLs.Count > 0)
                {
                    int iIndex = 0;
                    foreach (string sURL in oURLs)
                    {
                        Logger.Trace("[DropNetLoader:DumpURLs] " + sLabel + " sURLs(" + iIndex + "}=" + sURL);
                        iIndex++;
                    }
                    ;
                }
                else
                {
                    Logger.Trace("[DropNetLoader:DumpURLs] " + sLabel + " is EMPTY");
                }
            }
            else
            {
                Logger.Trace("[DropNetLoader:DumpURLs] " + sLabel + " is NULL");
            }
            return;
        }

        /// <summary>
        /// Gets the thumbnail list and returns them as a List object
        /// </summary>
        /// <returns>Returns a List object containing the set of thumbnails</returns>
        public async Task<List<byte[]>> GetThumbnailList()
        {
            Logger.Trace("[DropNetLoader:GetThumbnailList]");
            if (m_oDropBoxInitializer != null)
            {
                List<byte[]> oThumbnailList = await GetThumbnailsFromDropbox(GenerateFileName(), false).ConfigureAwait(false);
                m_oThumbnailListing = oThumbnailList;
            }
            return m_oThumbnailListing;
        }

        /// <summary>
        /// Getsthe thumbnail and returns it as a byte array
        /// </summary>
        /// <returns>Returns the thbumbnal from drop box as a byte array</returns>
        public async Task<byte[]> GetThumbnail(CloudFileName oCloudFileName, DropboxThumbnailSize eThumbnailSize)
        {
            Logger.Trace("[DropNetLoader:GetThumbnail]");
            if (m_oDropBoxInitializer != null)
            {
                byte[] oThumbnail = await GetThumbnailFromDropbox(oCloudFileName, eThumbnailSize, false).ConfigureAwait(false);
                m_oThumbnail = oThumbnail;
            }
            return m_oThumbnail;
        }

        /// <summary>
        /// Uploads the file to drop box
        /// </summary>
        /// <param name="oImage">The byte array containing the image</param>
        /// <returns>True if successful, false if not</returns>
        public async Task<bool> UploadImageToDropbox(byte[] oImage)
        {
            bool bSuccess = false;

            Logger.Trace("[DropNetLoader:UploadImageToDropbox]");
            if (oImage != null)
            {
                Logger.Trace("[DropNetLoader:UploadImageToDropbox] Image Upload");
                CloudFile cloudFile = new CloudFile(oImage);
                bSuccess = await UploadFileToDropbox(cloudFile, GenerateFileName()).ConfigureAwait(false);
            }
            else
            {
                Logger.Trace("[DropNetLoader:UploadImageToDropbox] No Image");
            }
            Logger.Trace("[DropNetLoader:UploadImageToDropbox] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Generates a cloud file name from the initialized drop box file settings
        /// </summary>
        /// <returns>Returns a CloudFileName value</returns>
        public CloudFileName GenerateFileName()
        {
            return new CloudFileName(m_oDropBoxInitializer.FileType, m_oDropBoxInitializer.CompanyID, m_oDropBoxInitializer.SessionID, m_oDropBoxInitializer.MasterJobID, m_oDropBoxInitializer.JobID, m_oDropBoxInitializer.Date, m_oDropBoxInitializer.Sequence, m_oDropBoxInitializer.Abbreviation, m_oDropBoxInitializer.ViolationID, m_oDropBoxInitializer.TemporaryID);
        }

        /// <summary>
        /// Generates the file name from the initialized drop box file settings
        /// </summary>
        /// <returns>Returns a string value representing the file name only</returns>
        public string GenerateFileNameOnly()
        {
            CloudFileName oFileName = null;

            oFileName = new CloudFileName(m_oDropBoxInitializer.FileType, m_oDropBoxInitializer.CompanyID, m_oDropBoxInitializer.SessionID, m_oDropBoxInitializer.MasterJobID, m_oDropBoxInitializer.JobID, m_oDropBoxInitializer.Date, m_oDropBoxInitializer.Sequence, m_oDropBoxInitializer.Abbreviation, m_oDropBoxInitializer.ViolationID, m_oDropBoxInitializer.TemporaryID);
            return oFileName.FileName.Substring(0, oFileName.FileName.LastIndexOf("."));
        }

        /// <summary>
        /// Gets and returns a dropbox storage provider class object
        /// </summary>
        /// <remarks>The dropbox storage provider object</remarks>
        public async Task<DropboxStorageProvider> GetDropboxProvider()
        {
            DropboxStorageProvider oDropboxProvider = new DropboxStorageProvider(m_oDropBoxInitializer.UserToken, m_oDropBoxInitializer.UserSecret);

            bool bSuccess = await oDropboxProvider.Login().ConfigureAwait(false);
            Logger.Trace("[DropNetLoader:GetDropboxProvider] bSuccess=" + bSuccess);

            return bSuccess ? oDropboxProvider : null;
        }

        /// <summary>
        /// Gets the file listing from the drop box server
        /// </summary>
        public async Task<List<CloudFileName>> GetFileListFromDropbox(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            List<CloudFileName> oCloudFileList = null;

            Logger.Trace("[DropNetLoader:GetFileListFromDropbox] oCloudFolderName=" + oCloudFolderName);

            // Get provider
            DropboxStorageProvider oDropboxProvider = await GetDropboxProvider().ConfigureAwait(false);
            if (oDropboxProvider != null)
            {
                // Get listing
                oCloudFileList = await oDropboxProvider.ListFiles(oCloudFolderName, bRecursive).ConfigureAwait(false);
            }
            Logger.Trace("[DropNetLoader:GetFileListFromDropbox] oCloudFileList=" + oCloudFileList);
            return oCloudFileList;
        }

        /// <summary>
        /// Gets the drop box file URLs
        /// </summary>
        /// <returns>Returns a list of the direct or shared URLs</returns>
        public async Task<List<string>> GetFileURLsFromDropbox(CloudFolderName oCloudFolderName, bool bRecursive, bool bDirectDownload = true)
        {
            List<string> lURLs = new List<string>();

            Logger.Trace("[DropNetLoader:GetFileListFromDropbox] oCloudFolderName=" + oCloudFolderName);

            // Get provider
            DropboxStorageProvider oDropboxProvider = await GetDropboxProvider().ConfigureAwait(false);
            if (oDropboxProvider != null)
            {
                // Get listing
                lURLs = await oDropboxProvider.ListShareURLs(oCloudFolderName, bRecursive, bDirectDownload).ConfigureAwait(false);
            }
            Logger.Trace("[DropNetLoader:GetFileURLFromDropbox] oURLs=" + lURLs);
            return lURLs;
        }

        /// <summary>
        /// Gets the file thumbnails from drop box
        /// </summary>
        public async Task<List<byte[]>> GetThumbnailsFromDropbox(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            List<byte[]> oThumbnails = new List<byte[]>();

            Logger.Trace("[DropNetLoader:GetFileListFromDropbox] oCloudFolderName=" + oCloudFolderName);

            // Get provider
            DropboxStorageProvider oDropboxProvider = await GetDropboxProvider().ConfigureAwait(false);
            if (oDropboxProvider != null)
            {
                // Get listing
                oThumbnails = await oDropboxProvider.ListFileThumbnails(oCloudFolderName, bRecursive).ConfigureAwait(false);
            }
            Logger.Trace("[DropNetLoader:GetFileURLFromDropbox] oThumbnails=" + oThumbnails);
            return oThumbnails;
        }

        /// <summary>
        /// Gets the file thumbnails from drop box
        /// </summary>
        /// <param name="eThumbnailSize">The DropboxThumbnailSize value that represents the desired size of the image</param>
        public async Task<byte[]> GetThumbnailFromDropbox(CloudFileName oCloudFileName, DropboxThumbnailSize eThumbnailSize, bool bRecursive)
        {
            byte[] bThumbnail = null;

            Logger.Trace("[DropNetLoader:GetThumbnailFromDropbox] oCloudFileName=" + oCloudFileName);

            // Get provider
            DropboxStorageProvider oDropboxProvider = await GetDropboxProvider().ConfigureAwait(false);
            if (oDropboxProvider != null)
            {
                // Get thumbnail
                bThumbnail = await oDropboxProvider.GetFileThumbnail(oCloudFileName, eThumbnailSize).ConfigureAwait(false);
            }
            Logger.Trace("[DropNetLoader:GetThumbnailFromDropbox] oThumbnails=" + bThumbnail);
            return bThumbnail;
        }

        /// <summary>
        /// Uploads the file to drop box
        /// </summary>
        /// <returns>True if successful, false otherwise </returns>
        protected async Task<bool> UploadFileToDropbox(CloudFile oFile, CloudFileName oCloudFileName)
        {
            bool bSuccess = false;

            Logger.Trace("[DropNetLoader:UploadFileToDropbox] oFile=" + oFile);
            Logger.Trace("[DropNetLoader:UploadFileToDropbox] oCloudFileName=" + oCloudFileName);

            // Get provider
            DropboxStorageProvider oDropboxProvider = await GetDropboxProvider().ConfigureAwait(false);
            if (oDropboxProvider != null)
            {
                // Put file
                StorageResultTypeEnum eResult = await oDropboxProvider.PutFile(oFile, oCloudFileName).ConfigureAwait(false);
                if (eResult == StorageResultTypeEnum.Success)
                {
                    bSuccess = true;
                }
                Logger.Trace("[DropNetLoader:UploadFileToDropbox] eResult=" + eResult);
            }
            Logger.Trace("[DropNetLoader:UploadFileToDropbox] bSuccess=" + bSuccess);

            return bSuccess;
        }
        #endregion
    }
}
