/*
 * Lists a computer's shares through NetShareEnum at level 1 and records whether the listing was
 * allowed; callers read that through GetResultat.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The shares of one computer.
    /// </summary>
    public class ShareCollection : List<ShareCollection.Share>
    {
        private const int ErrorAccessDenied = 5;

        private ShareAccess _resultat;

        /// <summary>
        /// Null when the computer's shares can't be listed; a refused listing gives an empty collection
        /// whose result is NeedLogin.
        /// </summary>
        public static ShareCollection GetShares(string computer)
        {
            int result = NativeMethods.NetShareEnum(computer, 1, out IntPtr buffer, NativeMethods.MaxPreferredLength, out int entriesRead, out int totalEntries, IntPtr.Zero);
            // Access denied (5) is kept apart because the computer answered but wants an account;
            // any other failure gives null.
            if (result != 0 && result != ErrorAccessDenied)
            {
                return null;
            }

            // On NeedLogin the buffer is not read and the collection stays empty.
            var shares = new ShareCollection { _resultat = result == 0 ? ShareAccess.Granted : ShareAccess.NeedLogin };
            if (result == 0)
            {
                // Share types are cast from the raw value, so any type other than 0 becomes an
                // unnamed STYPE value.
                shares.AddRange(NativeMethods.ReadBuffer<NativeMethods.SHARE_INFO_1>(buffer, entriesRead)
                                             .Select(info => new Share { NetName = info.shi1_netname, ShareType = (STYPE)info.shi1_type }));
            }
            return shares;
        }

        public ShareAccess GetResultat()
        {
            return _resultat;
        }

        public class Share
        {
            public string NetName { get; set; }

            public STYPE ShareType { get; set; }
        }

        public enum STYPE : uint
        {
            STYPE_DISKTREE = 0
        }

        public enum ShareAccess
        {
            Granted,
            NeedLogin
        }
    }
}
