/*
 * Carries the outcome of a file download and a snapshot of storage usage. The usage percentages
 * are computed on demand from Used and Allocated, and they are null when Allocated is zero.
 */
using System;

using QuameFen.Shared.CloudStorage.Common.FileSystem;

namespace QuameFen.Shared.CloudStorage.Common.StorageProvider
{
    public class GetFileResult
    {
        public StorageResultTypeEnum Result;
        public CloudFile File;
    }
    public class GetSpaceUsageResult
    {
        public ulong Used;
        public ulong Allocated;
        /// <summary>
        /// This is an unsigned subtraction, so when Used exceeds Allocated the value wraps around
        /// to a very large number instead of going negative.
        /// </summary>
        public ulong Available
        {
            get
            {
                return Allocated - Used;
            }
        }
        public double? PercentUsed
        {
            get
            {
                double? d = null;
                if (IsValid())
                {
                    // For example, Used 25 and Allocated 200 gives 12.5.
                    d = ((double)Used / (double)Allocated) * 100;
                }
                return (d);
            }
        }
        public double? PercentAvailable
        {
            get
            {
                double? d = null;
                if (IsValid())
                {
                    d = ((double)Available / (double)Allocated) * 100;
                }
                return (d);
            }
        }
        public Boolean IsValid()
        {
            Boolean b = false;
            if (Allocated != 0)
            {
                b = true;
            }
            return (b);
        }
    }
}
