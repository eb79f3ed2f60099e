/*
 * Connects to Dropbox with a literal access token and writes the current account's name, email,
 * country, locale, name parts and referral link to the console. It then prints the entries of one
 * folder listing. The client is disposed when the using block ends, so the listing is awaited
 * inside that block.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Users;

namespace QuameFen.Shared.CloudStorage.Common.Test
{
    public class Testv2
    {
        public async Task Test1()
        {
            // Authorize the client using a generated OAuth 2 access token.
            // Get current account info
            using (var dbx = new DropboxClient("YOUR_DROPBOX_ACCESS_TOKEN"))
            {
                var full = await dbx.Users.GetCurrentAccountAsync().ConfigureAwait(false);
                Console.WriteLine("===================================================");

                Console.WriteLine("{0} - {1}", full.Name.DisplayName, full.Email);
                Console.WriteLine("Account id    : {0}", full.AccountId);
                Console.WriteLine("Country       : {0}", full.Country);
                Console.WriteLine("Email         : {0}", full.Email);
                Console.WriteLine("Is paired     : {0}", (full.IsPaired ? "Yes" : "No"));
                Console.WriteLine("Locale        : {0}", full.Locale);
                Console.WriteLine("Name");
                Console.WriteLine("  Display  : {0}", full.Name.DisplayName);
                Console.WriteLine("  Familiar : {0}", full.Name.FamiliarName);
                Console.WriteLine("  Given    : {0}", full.Name.GivenName);
                Console.WriteLine("  Surname  : {0}", full.Name.Surname);
                Console.WriteLine("Referral link : {0}", full.ReferralLink);

                await ListRootFolder(dbx).ConfigureAwait(false);
            }
        }

  

        

        /// <summary>
        /// Prints only the entries returned by this single ListFolderAsync call. All folders come
        /// first, each with a trailing slash, and then all files.
        /// </summary>
        private async Task ListRootFolder(DropboxClient dbx)
        {
            var list = await dbx.Files.ListFolderAsync(string.Empty).ConfigureAwait(false);

            foreach (var entry in list.Entries.Where(i => i.IsFolder))
            {
                Console.WriteLine("D  {0}/", entry.Name);
            }

            foreach (var entry in list.Entries.Where(i => i.IsFile))
            {
                // AsFile is used only on entries already filtered by IsFile. The {0,8} format
                // right-aligns the size in eight columns, so a size of 1234 prints as F, then four
                // spaces, then 1234.
                Console.WriteLine("F{0,8} {1}", entry.AsFile.Size, entry.Name);
            }

        }
    }
}
