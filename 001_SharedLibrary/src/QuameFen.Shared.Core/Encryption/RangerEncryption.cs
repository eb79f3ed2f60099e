using System;
using System.Security.Cryptography;
using System.Text;

namespace QuameFen.Shared.Core.Encryption
{
    /// <summary>
    /// Encrypts the secrets exchanged with the Ranger services (the login password, the cloud storage keys):
    /// AES with a key shared by the app and the services, a random IV before the cipher text, all in Base64.
    /// </summary>
    public class RangerEncryption
    {
        #region Constants

        private const string SHARED_KEY = "QuameFen.Ranger.SharedKey";
        #endregion

        #region (Public) Methods

        public string EncryptToString(string sPlainText)
        {
            using (Aes oAes = CreateAes())
            {
                byte[] oPlain = Encoding.UTF8.GetBytes(sPlainText ?? "");
                byte[] oCipher = oAes.EncryptCbc(oPlain, oAes.IV);
                byte[] oResult = new byte[oAes.IV.Length + oCipher.Length];
                oAes.IV.CopyTo(oResult, 0);
                oCipher.CopyTo(oResult, oAes.IV.Length);
                return (Convert.ToBase64String(oResult));
            }
        }


        public string DecryptFromString(string sCipherText)
        {
            using (Aes oAes = CreateAes())
            {
                byte[] oData = Convert.FromBase64String(sCipherText);
                byte[] oIV = oData.AsSpan(0, 16).ToArray();
                return (Encoding.UTF8.GetString(oAes.DecryptCbc(oData.AsSpan(16), oIV)));
            }
        }
        #endregion

        #region (Protected) Methods

        protected Aes CreateAes()
        {
            Aes oAes = Aes.Create();
            oAes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(SHARED_KEY));
            return (oAes);
        }
        #endregion
    }
}
