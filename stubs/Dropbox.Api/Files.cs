// Stand-in for the Dropbox SDK (Dropbox.Api) that keeps files in a local folder; only the members the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dropbox.Api.Stone;

namespace Dropbox.Api.Stone
{
    public interface IDownloadResponse<TResponse> : IDisposable
    {
        Task<byte[]> GetContentAsByteArrayAsync();
    }
}

namespace Dropbox.Api.Files
{
    public abstract class Metadata
    {
        public string Name { get; internal set; }
        public string PathLower { get; internal set; }
        public string PathDisplay { get; internal set; }
        public bool IsFile { get { return this is FileMetadata; } }
        public bool IsFolder { get { return this is FolderMetadata; } }
        public FileMetadata AsFile { get { return this as FileMetadata; } }

        internal static Metadata FromLocal(string sLocal)
        {
            Metadata oMetadata = File.Exists(sLocal)
                ? new FileMetadata() { Size = (ulong)new FileInfo(sLocal).Length, ServerModified = File.GetLastWriteTimeUtc(sLocal) }
                : new FolderMetadata();
            oMetadata.Name = Path.GetFileName(sLocal);
            oMetadata.PathDisplay = LocalStore.ToDropboxPath(sLocal);
            oMetadata.PathLower = oMetadata.PathDisplay.ToLowerInvariant();
            return oMetadata;
        }
    }

    public class FileMetadata : Metadata
    {
        public ulong Size { get; internal set; }
        public DateTime ServerModified { get; internal set; }
    }

    public class FolderMetadata : Metadata { }

    public class ListFolderResult
    {
        public IList<Metadata> Entries { get; internal set; }
        public string Cursor { get; internal set; }
        public bool HasMore { get; internal set; }
    }

    public class WriteMode
    {
        public sealed class Add : WriteMode { public static readonly Add Instance = new Add(); }
        public sealed class Overwrite : WriteMode { public static readonly Overwrite Instance = new Overwrite(); }
    }

    public class ThumbnailFormat
    {
        public sealed class Jpeg : ThumbnailFormat { public static readonly Jpeg Instance = new Jpeg(); }
    }

    public class ThumbnailSize
    {
        public sealed class W32h32 : ThumbnailSize { public static readonly W32h32 Instance = new W32h32(); }
        public sealed class W64h64 : ThumbnailSize { public static readonly W64h64 Instance = new W64h64(); }
        public sealed class W128h128 : ThumbnailSize { public static readonly W128h128 Instance = new W128h128(); }
        public sealed class W640h480 : ThumbnailSize { public static readonly W640h480 Instance = new W640h480(); }
        public sealed class W1024h768 : ThumbnailSize { public static readonly W1024h768 Instance = new W1024h768(); }
    }

    internal sealed class LocalDownloadResponse : IDownloadResponse<FileMetadata>
    {
        private readonly byte[] m_byContent;

        public LocalDownloadResponse(byte[] byContent)
        {
            m_byContent = byContent;
        }

        public Task<byte[]> GetContentAsByteArrayAsync()
        {
            return Task.FromResult(m_byContent);
        }

        public void Dispose() { }
    }
}

namespace Dropbox.Api.Files.Routes
{
    public class FilesUserRoutes
    {
        private readonly string m_sToken;

        internal FilesUserRoutes(string sToken)
        {
            m_sToken = sToken;
        }

        /// <summary>files/list_folder: the folder's entries (all descendants when recursive); a missing folder lists empty.</summary>
        public Task<ListFolderResult> ListFolderAsync(string path, bool recursive = false)
        {
            // Only a null or blank token is refused here, and any other string passes, whereas the
            // Dropbox service itself decides whether a token is valid.
            LocalStore.CheckToken(m_sToken);
            string sLocal = LocalStore.Resolve(path);
            if (File.Exists(sLocal))
            {
                // Errors here are a plain DropboxException whose message is the error path, where
                // the SDK throws an ApiException that carries a typed error.
                throw new DropboxException("path/not_folder/");
            }

            List<Metadata> oEntries = new List<Metadata>();
            // A missing folder lists as empty here, where Dropbox answers with a path/not_found
            // error.
            if (Directory.Exists(sLocal))
            {
                SearchOption eOption = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                oEntries = Directory.EnumerateFileSystemEntries(sLocal, "*", eOption).OrderBy(s => s, StringComparer.Ordinal).Select(Metadata.FromLocal).ToList();
            }
            // The whole listing comes back as one page with an empty cursor, where Dropbox may
            // split a long listing and set HasMore.
            return Task.FromResult(new ListFolderResult() { Entries = oEntries, Cursor = "", HasMore = false });
        }

        /// <summary>files/list_folder/continue: every listing is answered in one page.</summary>
        public Task<ListFolderResult> ListFolderContinueAsync(string cursor)
        {
            LocalStore.CheckToken(m_sToken);
            return Task.FromResult(new ListFolderResult() { Entries = new List<Metadata>(), Cursor = cursor, HasMore = false });
        }

        /// <summary>files/upload: stores the body, creating parent folders; Add conflicts (or autorenames) on an existing file.</summary>
        public async Task<FileMetadata> UploadAsync(string path, WriteMode mode = null, bool autorename = false, DateTime? clientModified = null, bool mute = false, Stream body = null)
        {
            LocalStore.CheckToken(m_sToken);
            string sLocal = LocalStore.Resolve(path);
            if (Directory.Exists(sLocal) || path.Length == 0)
            {
                throw new DropboxException("path/conflict/folder/");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(sLocal));

            if (File.Exists(sLocal) && !(mode is WriteMode.Overwrite))
            {
                if (!autorename)
                {
                    throw new DropboxException("path/conflict/file/");
                }
                string sBase = Path.Combine(Path.GetDirectoryName(sLocal), Path.GetFileNameWithoutExtension(sLocal));
                int iCopy = 1;
                while (File.Exists(sBase + " (" + iCopy + ")" + Path.GetExtension(sLocal)))
                {
                    iCopy++;
                }
                sLocal = sBase + " (" + iCopy + ")" + Path.GetExtension(sLocal);
            }

            // clientModified and mute are ignored, and the stored file's own write time becomes
            // ServerModified.
            using (FileStream oStream = new FileStream(sLocal, FileMode.Create, FileAccess.Write))
            {
                if (body != null)
                {
                    await body.CopyToAsync(oStream).ConfigureAwait(false);
                }
            }
            return (FileMetadata)Metadata.FromLocal(sLocal);
        }

        /// <summary>files/get_thumbnail: the stored image's bytes, not scaled.</summary>
        public Task<IDownloadResponse<FileMetadata>> GetThumbnailAsync(string path, ThumbnailFormat format = null, ThumbnailSize size = null)
        {
            LocalStore.CheckToken(m_sToken);
            string sLocal = LocalStore.Resolve(path);
            if (!File.Exists(sLocal))
            {
                throw new DropboxException("path/not_found/");
            }
            // Returns the stored bytes of any file as they are, ignoring format and size, where
            // Dropbox sends a scaled thumbnail of an image.
            return Task.FromResult<IDownloadResponse<FileMetadata>>(new LocalDownloadResponse(File.ReadAllBytes(sLocal)));
        }
    }
}
