using System;
using System.ComponentModel;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// A connection to a computer or to a share path under an account, closed on Dispose.
    /// </summary>
    public class NetworkShareAccesser : IDisposable
    {
        private const int MaxPath = 260;

        private readonly string _remoteName;

        private NetworkShareAccesser(string remoteName, string user, string password)
        {
            _remoteName = remoteName;
            var accessName = new char[MaxPath];
            int accessNameSize = accessName.Length;
            int result = NativeMethods.WNetUseConnection(IntPtr.Zero, new NativeMethods.NETRESOURCE { dwType = 1, lpRemoteName = remoteName }, password, user, 0, accessName, ref accessNameSize, out int connectResult);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }
            AccessName = new string(accessName).TrimEnd('\0');
        }

        /// <summary>
        /// The local name through which the connected path is reached.
        /// </summary>
        public string AccessName { get; }

        /// <summary>
        /// Connects to a computer (by its IP or host name) or to a share path (\\host\share\folder) with
        /// the crypted password; throws a Win32Exception when the connection is refused.
        /// </summary>
        public static NetworkShareAccesser AccessByIpOrHostname(string host, string user, string cryptedPassword)
        {
            string remoteName = host.StartsWith(@"\\") ? host : @"\\" + host + @"\IPC$";
            return new NetworkShareAccesser(remoteName, user, PasswordCrypter.Decrypt(cryptedPassword));
        }

        public void Dispose()
        {
            NativeMethods.WNetCancelConnection2(_remoteName, 0, true);
        }
    }
}
