// Stand-in for the Dropbox SDK (Dropbox.Api) that keeps files in a local folder; only the members the project calls.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace Dropbox.Api
{
    /// <summary>Settings for a client; the HTTP client is accepted and not used, since no request leaves the machine.</summary>
    public class DropboxClientConfig
    {
        public HttpClient HttpClient { get; set; }
    }

    /// <summary>An error answered by the (local) Dropbox service, e.g. "path/not_found/".</summary>
    public class DropboxException : Exception
    {
        public DropboxException(string sMessage) : base(sMessage) { }
    }

    /// <summary>The access token was refused.</summary>
    public class AuthException : DropboxException
    {
        public AuthException(string sMessage) : base(sMessage) { }
    }

    public sealed class DropboxClient : IDisposable
    {
        public DropboxClient(string oauth2AccessToken) : this(oauth2AccessToken, null) { }

        public DropboxClient(string oauth2AccessToken, DropboxClientConfig config)
        {
            Users = new Users.Routes.UsersUserRoutes(oauth2AccessToken);
            Files = new Files.Routes.FilesUserRoutes(oauth2AccessToken);
            Sharing = new Sharing.Routes.SharingUserRoutes(oauth2AccessToken);
        }

        public Users.Routes.UsersUserRoutes Users { get; }
        public Files.Routes.FilesUserRoutes Files { get; }
        public Sharing.Routes.SharingUserRoutes Sharing { get; }

        public void Dispose() { }
    }

    /// <summary>Maps Dropbox paths ("" or "/A/b.jpg", case-insensitive) onto the local folder.</summary>
    internal static class LocalStore
    {
        public static string Root
        {
            get
            {
                string sRoot = Environment.GetEnvironmentVariable("DROPBOX_ROOT");
                if (string.IsNullOrWhiteSpace(sRoot))
                {
                    sRoot = Path.Combine(Path.GetTempPath(), "dropbox");
                }
                Directory.CreateDirectory(sRoot);
                return Path.GetFullPath(sRoot);
            }
        }

        public static void CheckToken(string sToken)
        {
            if (string.IsNullOrWhiteSpace(sToken))
            {
                throw new AuthException("invalid_access_token/");
            }
        }

        /// <summary>Resolves each segment against the existing entries ignoring case; missing segments keep the caller's spelling.</summary>
        public static string Resolve(string sPath)
        {
            sPath = sPath ?? "";
            if (sPath.Length > 0 && (!sPath.StartsWith("/") || sPath == "/" || sPath.EndsWith("/")))
            {
                throw new DropboxException("path/malformed_path/ '" + sPath + "'");
            }

            string sLocal = Root;
            foreach (string sSegment in sPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sMatch = Directory.Exists(sLocal)
                    ? Directory.EnumerateFileSystemEntries(sLocal).FirstOrDefault(s => string.Equals(Path.GetFileName(s), sSegment, StringComparison.OrdinalIgnoreCase))
                    : null;
                sLocal = sMatch ?? Path.Combine(sLocal, sSegment);
            }
            return sLocal;
        }

        public static string ToDropboxPath(string sLocal)
        {
            string sRelative = Path.GetRelativePath(Root, sLocal);
            return sRelative == "." ? "" : "/" + sRelative.Replace(Path.DirectorySeparatorChar, '/');
        }
    }
}
