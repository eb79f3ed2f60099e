// Stand-in for the Dropbox SDK (Dropbox.Api) that keeps files in a local folder; only the members the project calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Dropbox.Api.Sharing
{
    public class SharedLinkMetadata
    {
        public string Url { get; internal set; }
        public string Name { get; internal set; }
        public string PathLower { get; internal set; }
    }

    public class ListSharedLinksResult
    {
        public IList<SharedLinkMetadata> Links { get; internal set; }
    }
}

namespace Dropbox.Api.Sharing.Routes
{
    public class SharingUserRoutes
    {
        // Links created so far, by lower-case path (they live as long as the process)
        private static readonly ConcurrentDictionary<string, SharedLinkMetadata> c_oLinks = new ConcurrentDictionary<string, SharedLinkMetadata>();

        private readonly string m_sToken;

        internal SharingUserRoutes(string sToken)
        {
            m_sToken = sToken;
        }

        /// <summary>sharing/create_shared_link_with_settings: a file:// URL of the stored file ending in ?dl=0.</summary>
        public Task<SharedLinkMetadata> CreateSharedLinkWithSettingsAsync(string path)
        {
            LocalStore.CheckToken(m_sToken);
            string sLocal = LocalStore.Resolve(path);
            if (!File.Exists(sLocal) && !Directory.Exists(sLocal))
            {
                throw new DropboxException("path/not_found/");
            }
            string sPathLower = LocalStore.ToDropboxPath(sLocal).ToLowerInvariant();
            if (c_oLinks.ContainsKey(sPathLower))
            {
                throw new DropboxException("shared_link_already_exists/");
            }
            SharedLinkMetadata oLink = new SharedLinkMetadata() { Url = new Uri(sLocal).AbsoluteUri + "?dl=0", Name = Path.GetFileName(sLocal), PathLower = sPathLower };
            return Task.FromResult(c_oLinks.GetOrAdd(sPathLower, oLink));
        }

        /// <summary>sharing/list_shared_links: the links made for the path (all links when no path).</summary>
        public Task<ListSharedLinksResult> ListSharedLinksAsync(string path = null, string cursor = null, bool? directOnly = null)
        {
            LocalStore.CheckToken(m_sToken);
            string sPathLower = path == null ? null : LocalStore.ToDropboxPath(LocalStore.Resolve(path)).ToLowerInvariant();
            List<SharedLinkMetadata> oLinks = c_oLinks.Values.Where(o => sPathLower == null || o.PathLower == sPathLower).ToList();
            return Task.FromResult(new ListSharedLinksResult() { Links = oLinks });
        }
    }
}
