// Stand-in for the Dropbox SDK (Dropbox.Api) that keeps files in a local folder; only the members the project calls.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Dropbox.Api.Users
{
    public class Name
    {
        public string GivenName { get; internal set; }
        public string Surname { get; internal set; }
        public string FamiliarName { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public class FullAccount
    {
        public string AccountId { get; internal set; }
        public Name Name { get; internal set; }
        public string Email { get; internal set; }
        public string Locale { get; internal set; }
        public string ReferralLink { get; internal set; }
        public bool IsPaired { get; internal set; }
        public string Country { get; internal set; }
    }
}

namespace Dropbox.Api.Users.Routes
{
    public class UsersUserRoutes
    {
        private readonly string m_sToken;

        internal UsersUserRoutes(string sToken)
        {
            m_sToken = sToken;
        }

        /// <summary>users/get_current_account: one local account per token.</summary>
        public Task<FullAccount> GetCurrentAccountAsync()
        {
            LocalStore.CheckToken(m_sToken);
            string sId = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(m_sToken))).Substring(0, 24).ToLowerInvariant();
            // Every token gets the same fixed name, email, locale and country. Only AccountId
            // differs, taken from a hash of the token, and ReferralLink points at the local
            // folder.
            return Task.FromResult(new FullAccount()
            {
                AccountId = "dbid:" + sId,
                Name = new Name() { GivenName = "Local", Surname = "Dropbox", FamiliarName = "Local", DisplayName = "Local Dropbox" },
                Email = "local@dropbox.invalid",
                Locale = "en",
                ReferralLink = new Uri(LocalStore.Root).AbsoluteUri,
                IsPaired = false,
                Country = "US"
            });
        }
    }
}
