/*
 * Base storage provider that stores a numeric provider id and gives default answers for everything
 * else: no authentication details, not enabled, and a NotImplemented result for both putting and
 * getting a file. Derived providers pass their id through the protected constructor and override
 * the virtual members they support.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.FileSystem;

namespace QuameFen.Shared.CloudStorage.Common.StorageProvider
{
    public class CloudStorageProvider : StorageProvider
    {
        public const int CLOUD_STORAGE_PROVIDER_NONE = 0;

        public const int COMMUNICATION_MODE_NORMAL = 0;
        public const int COMMUNICATION_MODE_WIFI_PREFERRED = 1;

        protected int m_iProviderId;

        /// <summary>
        /// Only derived classes can construct a provider; the id is stored once here and read back
        /// through getProviderId.
        /// </summary>
        protected CloudStorageProvider(int iProviderId)
        {
            m_iProviderId = iProviderId;
            Logger.Trace("[CloudStorageProvider:CloudStorageProvider] m_iProviderId=" + m_iProviderId);
        }

        public virtual List<string> getAuthenticationDetails()
        {
            return null;
        }

        public int getProviderId()
        {
            return m_iProviderId;
        }

        /// <summary>
        /// This method is not virtual, so it reports false even when it is called on a derived
        /// provider.
        /// </summary>
        public bool isEnabled()
        {
            return false;
        }


        public virtual void onResume() { }

        #region File Methods 
        public override async Task<StorageResultTypeEnum> PutFile(CloudFile oFile, CloudFileName oFileName)
        {
            return StorageResultTypeEnum.NotImplemented;
        }

        /// <summary>
        /// Retreives a specified file. 
        /// </summary>
        /// <returns>GetFileResult</returns>
        /// <param name="oFileName">CloudFileName with path.</param>
        public override async Task<GetFileResult> GetFile(CloudFileName oFileName)
        {
            return new GetFileResult()
            {
                Result = StorageResultTypeEnum.NotImplemented,
                File = null
            };
        }
        #endregion
    }
}
