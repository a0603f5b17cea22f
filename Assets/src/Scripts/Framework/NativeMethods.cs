/*
 * Declares the Windows networking calls used to list servers and shares and to open or close
 * connections, along with the structures they fill. The Net functions return buffers that they
 * allocate themselves; ReadBuffer copies the entries into managed values and then frees the
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The Windows networking functions of netapi32 and mpr.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Passed as the preferred length so that the Net functions allocate a buffer large enough
        /// for every entry.
        /// </summary>
        internal const int MaxPreferredLength = -1;

        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int NetServerEnum(string serverName, int level, out IntPtr buffer, int preferredMaxLength, out int entriesRead, out int totalEntries, uint serverType, string domain, IntPtr resumeHandle);

        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int NetShareEnum(string serverName, int level, out IntPtr buffer, int preferredMaxLength, out int entriesRead, out int totalEntries, IntPtr resumeHandle);

        [DllImport("Netapi32.dll")]
        internal static extern int NetApiBufferFree(IntPtr buffer);

        /// <summary>
        /// NETRESOURCE is taken as a class, so it is marshalled by reference as the native pointer
        /// argument.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetUseConnectionW")]
        internal static extern int WNetUseConnection(IntPtr owner, NETRESOURCE netResource, string password, string userName, int flags, char[] accessName, ref int accessNameSize, out int result);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode, EntryPoint = "WNetCancelConnection2W")]
        internal static extern int WNetCancelConnection2(string name, int flags, bool force);

        /// <summary>
        /// Reads the count structures of a buffer that a Net function allocated, then frees it.
        /// </summary>
        internal static List<T> ReadBuffer<T>(IntPtr buffer, int count)
        {
            var items = new List<T>();
            for (int i = 0; i < count; i++)
            {
                // Entries lie back to back: in a 64-bit process a SERVER_INFO_100 takes 16 bytes,
                // so the entry at index 2 starts at buffer + 32.
                items.Add(Marshal.PtrToStructure<T>(buffer + i * Marshal.SizeOf<T>()));
            }
            // The buffer is freed only after every string has been copied into managed memory;
            // freeing it first would leave the structures reading released memory.
            NetApiBufferFree(buffer);
            return items;
        }

        /// <summary>
        /// The field order and types must match the native level-100 layout that NetServerEnum
        /// writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SERVER_INFO_100
        {
            public int sv100_platform_id;
            public string sv100_name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHARE_INFO_1
        {
            public string shi1_netname;
            public uint shi1_type;
            public string shi1_remark;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal class NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }
    }
}
