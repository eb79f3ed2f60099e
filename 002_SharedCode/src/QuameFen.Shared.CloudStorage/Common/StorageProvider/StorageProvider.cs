using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.FileSystem;

namespace QuameFen.Shared.CloudStorage.Common.StorageProvider
{
    public class StorageProvider
    {
        protected StorageProvider()
        {
            Logger.Trace("[StorageProvider:StorageProvider]");
        }

        /// <summary>
        /// Request login to the cloud storage provider.
        /// </summary>
        /// <returns>LoginResultTypeEnum</returns>
        public virtual LoginResultTypeEnum RequestLogin(bool bForceAuthentication)
        {
            return LoginResultTypeEnum.NotImplemented;
        }

        /// <summary>
        /// Rename an existing folder.
        /// </summary>
        /// <returns>StorageResultTypeEnum</returns>
        public virtual StorageResultTypeEnum RenameFolder(string sNewFolderName, string sCurrentFolderName)
        {
            return StorageResultTypeEnum.NotImplemented;
        }
        /// <summary>
        /// Create new folder, if it does not already exist. 
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <returns>StorageResultTypeEnum</returns>
        public virtual async Task<StorageResultTypeEnum> CreateFolder(CloudFolderName oCloudFolderName)
        {
            return StorageResultTypeEnum.NotImplemented;
        }

        /// <summary>
        /// Delete folder and all files within the folder.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <returns>StorageResultTypeEnum</returns>
        public virtual async Task<StorageResultTypeEnum> DeleteFolder(CloudFolderName oCloudFolderName)
        {
            return StorageResultTypeEnum.NotImplemented;
        }

        /// <summary>
        /// Delete all files in folder, but do not delete the folder.
        /// </summary>
        /// <param name="oFolderName"></param>
        /// <returns>StorageResultTypeEnum</returns>
        public async Task<StorageResultTypeEnum> emptyFolder(CloudFileName oFolderName)
        {
            StorageResultTypeEnum eResult = StorageResultTypeEnum.Success;
            int iNumDeleted = 0;
            if (oFolderName != null)
            {
                List<CloudFileName> oFileName = await ListFiles((CloudFolderName)oFolderName).ConfigureAwait(false);
                if (oFileName != null)
                {
                    for (int i = 0; i < oFileName.Count; i++)
                    {
                        if (StorageResultTypeEnum.Success == await DeleteFile(oFileName[i]).ConfigureAwait(false))
                        {
                            iNumDeleted++;
                        }
                        else
                        {
                            eResult = StorageResultTypeEnum.ErrorGeneral;
                        }
                    }
                }
            }
            else
            {
                eResult = StorageResultTypeEnum.ErrorValidation;
            }
            Logger.Trace("[StorageProvider:emptyFolder] iNumDeleted=" + iNumDeleted);
            Logger.Trace("[StorageProvider:emptyFolder] eResult=" + eResult);

            return eResult;
        }

        /// <summary>
        /// List all files in the specified folder. The folder contents will not be recursive.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <returns>List<CloudFileName></returns>
		public virtual async Task<List<CloudFileName>> ListFiles(CloudFolderName oCloudFolderName)
        {
            return null;
        }

        /// <summary>
        /// List all files in the specified folder. The folder contents may be recursive if the optional bRecursive flag is TRUE.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <param name="bRecursive"></param>
        /// <returns>List<CloudFileName></returns>
		public virtual async Task<List<CloudFileName>> ListFiles(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            return null;
        }

        /// <summary>
        /// Get thumbnail bytes for the specified file.
        /// </summary>
        /// <param name="oCloudFileName"></param>
        /// <returns>byte[]</returns>
        public virtual async Task<byte[]> GetFileThumbnail(CloudFileName oCloudFileName)
        {
            return null;
        }

        /// <summary>
        /// List thumbnail bytes for the files in the folder. The folder contents may be recursive if the optional bRecursive flag is TRUE.
        /// </summary>
        /// <param name="oCloudFolderName"></param>
        /// <param name="bRecursive"></param>
        /// <returns>List<byte[]></byte[]></returns>
        public virtual async Task<List<byte[]>> ListFileThumbnails(CloudFolderName oCloudFolderName, bool bRecursive)
        {
            return null;
        }

		/// <summary>
        /// Delete file from the cloud storage provider.
        /// </summary>
        /// <param name="oFilename"></param>
        /// <returns>StorageResultTypeEnum</returns>
        public virtual async Task<StorageResultTypeEnum> DeleteFile(CloudFileName oFilename)
        {
            return StorageResultTypeEnum.NotImplemented;
        }

        /// <summary>
        /// Send file to the cloud storage provider.
        /// </summary>
        /// <param name="oFile"></param>
        /// <param name="oFileName"></param>
        /// <returns>StorageResultTypeEnum</returns>
        public virtual async Task<StorageResultTypeEnum> PutFile(CloudFile oFile, CloudFileName oFileName)
        {
            return StorageResultTypeEnum.NotImplemented;
        }

        /// <summary>
        /// Retrieve file from the cloud storage provider.
        /// </summary>
        /// <param name="oFileName"></param>
        /// <returns>GetFileResult</returns>
        public virtual async Task<GetFileResult> GetFile(CloudFileName oFileName)
        {
            GetFileResult oResult = new GetFileResult();
            oResult.Result = StorageResultTypeEnum.NotImplemented;
            oResult.File = null;
            return oResult;
        }

        /// <summary>
        /// Get storage quota (space usage) for the current cloud storage provider.
        /// </summary>
        /// <returns>GetSpaceUsageResult</returns>
        public virtual async Task<GetSpaceUsageResult> GetSpaceUsage()
        {
            return new GetSpaceUsageResult();
        }
    }
}
