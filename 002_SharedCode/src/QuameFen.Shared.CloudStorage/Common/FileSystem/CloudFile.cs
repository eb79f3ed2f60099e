/*
 * Holds a file's contents as an in-memory byte array that can be filled from a caller's array,
 * read from a local path, or written back to a path. Arrays passed in are copied, so later changes
 * to the caller's array do not reach the stored bytes, while the getter hands out the stored array
 * itself. LoadFile and SaveFile report failure through their bool result and trace the exception
 * instead of throwing.
 */
using System;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;
using System.IO;

namespace QuameFen.Shared.CloudStorage.Common.FileSystem
{
    public class CloudFile
    {
        /// <summary>
        /// Stays null until bytes are set or a load succeeds; Length reports 0 for that case.
        /// </summary>
        protected byte[] m_byBytes;

        public byte[] Bytes
        {
            get 
            { 
                return m_byBytes; 
            }
            set 
            { 
                // A null value is ignored, so the previous contents stay in place rather than
                // being cleared.
                if (value != null)
                {
                    m_byBytes = new byte[value.Length];
                    // Copies into a fresh array, e.g. a 10-byte input gives a separate 10-byte
                    // buffer that the caller can no longer change.
                    System.Buffer.BlockCopy(value, 0, m_byBytes, 0, value.Length);
                }
            }
        }

        public int Length
        {
            get
            {
                if (m_byBytes == null)
                {
                    return 0;
                }
                return m_byBytes.Length;
            }
        }

        public CloudFile()
        {
            Logger.Trace("[CloudFile:CloudFile:1]");
        }

        public CloudFile(byte[] byBytes)
            : this()
        {
            Logger.Trace("[CloudFile:CloudFile:2]");
            if (byBytes != null)
            {
                m_byBytes = new byte[byBytes.Length];
                System.Buffer.BlockCopy(byBytes, 0, m_byBytes, 0, byBytes.Length);
            }
            Logger.Trace("[CloudFile:CloudFile:2] m_byBytes.Length=" + (m_byBytes != null ? m_byBytes.Length.ToString() : "NULL"));
        }

        public CloudFile(string sAbsoluteFileName)
            : this()
        {
            Logger.Trace("[CloudFile:CloudFile:3]");
            // The load result is discarded; on failure the object keeps no bytes, so callers can
            // check Length to see whether it loaded.
            LoadFile(sAbsoluteFileName);
        }

        public bool LoadFile(string sAbsoluteFileName)
        {
            bool bResult = false;
            Logger.Trace("[CloudFile:LoadFile]");
            if (sAbsoluteFileName != null)
            {
                try
                {
                    // Replaces the whole buffer; if reading throws, the earlier contents are kept.
                    m_byBytes = System.IO.File.ReadAllBytes(sAbsoluteFileName);
                    bResult = true;
                }
                catch (Exception e)
                {
                    Logger.Trace("[CloudFile:LoadFile] EXCEPTION E=" + e.ToString());
                }
            }
            if (m_byBytes != null)
            {
                Logger.Trace("[CloudFile:LoadFile] m_byBytes.Length=" + m_byBytes.Length);
            }
            return bResult;
        }

        public bool SaveFile(string sAbsoluteFileName)
        {
            bool bResult = false;
            Logger.Trace("[CloudFile:SaveFile]");
            if (sAbsoluteFileName != null)
            {
                try
                {
                    // FileMode.Create creates the file or truncates an existing one before
                    // writing.
                    System.IO.FileStream oFileStream = new System.IO.FileStream(sAbsoluteFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    // With no bytes loaded this throws, the catch traces it and false is returned.
                    oFileStream.Write(m_byBytes, 0, m_byBytes.Length);
                    oFileStream.Flush();
                    oFileStream.Close();
                    oFileStream.Dispose();
                    bResult = true;
                }
                catch (Exception e)
                {
                    Logger.Trace("[CloudFile:SaveFile] EXCEPTION E=" + e.ToString());
                }
            }
            if (m_byBytes != null)
            {
                Logger.Trace("[CloudFile:SaveFile] m_byBytes.Length=" + m_byBytes.Length);
            }
            return bResult;
        }
    }
}
