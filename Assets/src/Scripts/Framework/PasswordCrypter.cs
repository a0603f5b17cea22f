using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The crypted form in which the client and the server exchange a password: AES under the
    /// protocol's key, in Base64.
    /// </summary>
    public static class PasswordCrypter
    {
        private static readonly byte[] ProtocolKey = Encoding.ASCII.GetBytes("Renvetec browsing password key!!");

        public static string Encrypt(string password)
        {
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(password), true));
        }

        /// <summary>
        /// A null crypted password gives null.
        /// </summary>
        public static string Decrypt(string cryptedPassword)
        {
            return cryptedPassword == null ? null : Encoding.UTF8.GetString(Transform(Convert.FromBase64String(cryptedPassword), false));
        }

        private static byte[] Transform(byte[] data, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = ProtocolKey;
                aes.IV = new byte[16];
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
