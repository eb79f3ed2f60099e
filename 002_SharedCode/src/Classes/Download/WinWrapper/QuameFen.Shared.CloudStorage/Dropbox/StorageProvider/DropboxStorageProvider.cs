using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Files;
using Dropbox.Api.Sharing;
using Dropbox.Api.Users;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.CloudStorage.Common.StorageProvider;

namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    public class DropboxStorageProvider : CloudStorageProvider
    {
        public const int CLOUD_STORAGE_PROVIDER_DROPBOX = 1;

        protected string m_sToken = null;
        protected string m_sSecret = null;
        protected DropboxClientConfig m_oDropboxClientConfig = null;

        #region Constructor

        /// <summary>
        /// Creates a Dropbox storage provider for the user's OAuth 2 access token.
        /// </summary>
        /// <param name="sToken">The user's access token</param>
        /// <param name="sSecret">The user's secret (not needed by OAuth 2, kept for the callers)</param>
        public DropboxStorageProvider(string sToken, string sSecret)
            : base(CLOUD_STORAGE_PROVIDER_DROPBOX)
        {
            Logger.Trace("[DropboxStorageProvider:DropboxStorageProvider]");
            m_sToken = sToken;
            m_sSecret = sSecret;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the configuration (e.g. the HttpClient) handed to every Dropbox client.
        /// </summary>
        public DropboxClientConfig DropboxClientConfig
        {
            set { m_oDropboxClientConfig = value; }
        }

        #endregion

        #region Login

        /// <summary>
        /// Logs in by reading the current account for the token.
        /// </summary>
        /// <returns>True if the token was accepted, false if not</returns>
        public async Task<bool> Login()
        {
            bool bSuccess = false;

            Logger.Trace("[DropboxStorageProvider:Login]");
            try
            {
                using (DropboxClient oClient = CreateClient())
                {
                    FullAccount oAccount = await oClient.Users.GetCurrentAccountAsync().ConfigureAwait(false);
                    if (oAccount != null)
                    {
                        Logger.Trace("[DropboxStorageProvider:Login] AccountId=" + oAccount.AccountId + " DisplayName=" + (oAccount.Name != null ? oAccount.Name.DisplayName : "NULL"));
                        bSuccess = true;
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:Login] EXCEPTION E=" + oException);
            }
            Logger.Trace("[DropboxStorageProvider:Login] bSuccess=" + bSuccess);

            return bSuccess;
        }

        #endregion

        #region File Methods

        /// <summary>
        /// List all files in the specified folder. The folder contents may be recursive if the optional bRecursive flag is TRUE.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <param name="bRecursive"></param>
        /// <returns>List<CloudFileName>, null on failure</returns>
        public override async Task<List<CloudFileName>> ListFiles(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            List<CloudFileName> oResult = null;

            Logger.Trace("[DropboxStorageProvider:ListFiles] oCloudFolderName=" + oCloudFolderName);
            try
            {
                List<FileMetadata> oFiles = await ListFolderFiles(oCloudFolderName, bRecursive).ConfigureAwait(false);
                oResult = new List<CloudFileName>();
                foreach (FileMetadata oFile in oFiles)
                {
                    oResult.Add(new CloudFileName(oFile.PathDisplay));
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:ListFiles] EXCEPTION E=" + oException);
            }
            Logger.Trace("[DropboxStorageProvider:ListFiles] Count=" + (oResult != null ? oResult.Count.ToString() : "NULL"));

            return oResult;
        }

        /// <summary>
        /// List thumbnail bytes for the files in the folder. The folder contents may be recursive if the optional bRecursive flag is TRUE.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <param name="bRecursive"></param>
        /// <returns>List<byte[]>, null on failure</returns>
        public override async Task<List<byte[]>> ListFileThumbnails(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            List<byte[]> oResult = null;

            Logger.Trace("[DropboxStorageProvider:ListFileThumbnails] oCloudFolderName=" + oCloudFolderName);
            List<CloudFileName> oFileNames = await ListFiles(oCloudFolderName, bRecursive).ConfigureAwait(false);
            if (oFileNames != null)
            {
                oResult = new List<byte[]>();
                foreach (CloudFileName oFileName in oFileNames)
                {
                    byte[] byThumbnail = await GetFileThumbnail(oFileName, DropboxThumbnailSize.Medium).ConfigureAwait(false);
                    if (byThumbnail != null)
                    {
                        oResult.Add(byThumbnail);
                    }
                }
            }
            Logger.Trace("[DropboxStorageProvider:ListFileThumbnails] Count=" + (oResult != null ? oResult.Count.ToString() : "NULL"));

            return oResult;
        }

        /// <summary>
        /// Get thumbnail bytes (jpeg) for the specified file.
        /// </summary>
        /// <param name="oCloudFileName"></param>
        /// <param name="eThumbnailSize">The DropboxThumbnailSize value that represents the desired size of the image</param>
        /// <returns>byte[], null on failure</returns>
        public async Task<byte[]> GetFileThumbnail(CloudFileName oCloudFileName, DropboxThumbnailSize eThumbnailSize)
        {
            byte[] byResult = null;

            Logger.Trace("[DropboxStorageProvider:GetFileThumbnail] oCloudFileName=" + oCloudFileName + " eThumbnailSize=" + eThumbnailSize);
            try
            {
                if (oCloudFileName != null)
                {
                    string sPath = oCloudFileName.getRemoteAbsolutePath();
                    using (DropboxClient oClient = CreateClient())
                    using (var oResponse = await oClient.Files.GetThumbnailAsync(sPath, ThumbnailFormat.Jpeg.Instance, eThumbnailSize.ConvertToNative()).ConfigureAwait(false))
                    {
                        byResult = await oResponse.GetContentAsByteArrayAsync().ConfigureAwait(false);
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:GetFileThumbnail] EXCEPTION E=" + oException);
            }
            Logger.Trace("[DropboxStorageProvider:GetFileThumbnail] Length=" + (byResult != null ? byResult.Length.ToString() : "NULL"));

            return byResult;
        }

        /// <summary>
        /// Send file to Dropbox, replacing a file of the same name.
        /// </summary>
        /// <param name="oFile"></param>
        /// <param name="oFileName"></param>
        /// <returns>StorageResultTypeEnum</returns>
        public override async Task<StorageResultTypeEnum> PutFile(CloudFile oFile, CloudFileName oFileName)
        {
            StorageResultTypeEnum eResult = StorageResultTypeEnum.ErrorGeneral;

            Logger.Trace("[DropboxStorageProvider:PutFile] oFileName=" + oFileName);
            if (oFile == null || oFile.Bytes == null || oFileName == null || !oFileName.isValid())
            {
                eResult = StorageResultTypeEnum.ErrorValidation;
            }
            else
            {
                try
                {
                    string sPath = oFileName.getRemoteAbsolutePath();
                    Logger.Trace("[DropboxStorageProvider:PutFile] sPath=" + sPath + " Length=" + oFile.Length);
                    using (DropboxClient oClient = CreateClient())
                    using (MemoryStream oStream = new MemoryStream(oFile.Bytes))
                    {
                        FileMetadata oMetadata = await oClient.Files.UploadAsync(sPath, WriteMode.Overwrite.Instance, false, body: oStream).ConfigureAwait(false);
                        Logger.Trace("[DropboxStorageProvider:PutFile] PathDisplay=" + oMetadata.PathDisplay + " Size=" + oMetadata.Size);
                        eResult = StorageResultTypeEnum.Success;
                    }
                }
                catch (AuthException oException)
                {
                    Logger.Trace("[DropboxStorageProvider:PutFile] AUTH EXCEPTION E=" + oException);
                    eResult = StorageResultTypeEnum.ErrorLogin;
                }
                catch (Exception oException)
                {
                    Logger.Trace("[DropboxStorageProvider:PutFile] EXCEPTION E=" + oException);
                }
            }
            Logger.Trace("[DropboxStorageProvider:PutFile] eResult=" + eResult);

            return eResult;
        }

        #endregion

        #region Share Methods

        /// <summary>
        /// Returns a shared link for each file in the folder, reusing a link that already exists.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <param name="bRecursive"></param>
        /// <param name="bDirect">True for direct download links (?dl=1), false for preview links (?dl=0)</param>
        /// <returns>List<string> of URLs</returns>
        public async Task<List<string>> ListShareURLs(CloudFolderName oCloudFolderName, bool bRecursive, bool bDirect)
        {
            List<string> oResult = new List<string>();

            Logger.Trace("[DropboxStorageProvider:ListShareURLs] oCloudFolderName=" + oCloudFolderName + " bDirect=" + bDirect);
            try
            {
                List<FileMetadata> oFiles = await ListFolderFiles(oCloudFolderName, bRecursive).ConfigureAwait(false);
                using (DropboxClient oClient = CreateClient())
                {
                    foreach (FileMetadata oFile in oFiles)
                    {
                        string sURL = null;
                        ListSharedLinksResult oLinks = await oClient.Sharing.ListSharedLinksAsync(oFile.PathLower, directOnly: true).ConfigureAwait(false);
                        if (oLinks.Links.Count > 0)
                        {
                            sURL = oLinks.Links[0].Url;
                        }
                        else
                        {
                            SharedLinkMetadata oLink = await oClient.Sharing.CreateSharedLinkWithSettingsAsync(oFile.PathLower).ConfigureAwait(false);
                            sURL = oLink.Url;
                        }

                        if (bDirect)
                        {
                            sURL = sURL.Replace("?dl=0", "?dl=1");
                        }
                        Logger.Trace("[DropboxStorageProvider:ListShareURLs] sURL=" + sURL);
                        oResult.Add(sURL);
                    }
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[DropboxStorageProvider:ListShareURLs] EXCEPTION E=" + oException);
            }
            Logger.Trace("[DropboxStorageProvider:ListShareURLs] Count=" + oResult.Count);

            return oResult;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Creates a Dropbox client for the token, with the configuration when one was set.
        /// </summary>
        protected DropboxClient CreateClient()
        {
            return m_oDropboxClientConfig != null ? new DropboxClient(m_sToken, m_oDropboxClientConfig) : new DropboxClient(m_sToken);
        }

        /// <summary>
        /// Lists the files (not folders) of a folder, following every page of the listing.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <param name="bRecursive"></param>
        /// <returns>List<FileMetadata></returns>
        protected async Task<List<FileMetadata>> ListFolderFiles(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            List<FileMetadata> oFiles = new List<FileMetadata>();

            // Dropbox wants the folder without a trailing '/' ("" is the root)
            string sPath = oCloudFolderName.getRemotePath().TrimEnd('/');
            Logger.Trace("[DropboxStorageProvider:ListFolderFiles] sPath=" + sPath + " bRecursive=" + bRecursive);

            using (DropboxClient oClient = CreateClient())
            {
                ListFolderResult oListing = await oClient.Files.ListFolderAsync(sPath, bRecursive).ConfigureAwait(false);
                while (true)
                {
                    foreach (Metadata oEntry in oListing.Entries)
                    {
                        if (oEntry.IsFile)
                        {
                            oFiles.Add(oEntry.AsFile);
                        }
                    }
                    if (!oListing.HasMore)
                    {
                        break;
                    }
                    oListing = await oClient.Files.ListFolderContinueAsync(oListing.Cursor).ConfigureAwait(false);
                }
            }
            Logger.Trace("[DropboxStorageProvider:ListFolderFiles] Count=" + oFiles.Count);

            return oFiles;
        }

        #endregion
    }
}
