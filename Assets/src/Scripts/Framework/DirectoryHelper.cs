/*
 * Lists the computers that are visible on the network and the logical drives of this machine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Framework
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Every bit is set, so NetServerEnum filters out no server type.
        /// </summary>
        private const uint AllServerTypes = 0xFFFFFFFF;

        /// <summary>
        /// The computers the network shows.
        /// </summary>
        public static IEnumerable<string> EnumerablesComputers()
        {
            // A null server name queries the local computer; a non-zero status is thrown as a
            // Win32Exception that carries that code.
            int result = NativeMethods.NetServerEnum(null, 100, out IntPtr buffer, NativeMethods.MaxPreferredLength, out int entriesRead, out int totalEntries, AllServerTypes, null, IntPtr.Zero);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }

            // ReadBuffer builds its list at once, so the buffer is freed before the returned names
            // are enumerated.
            return NativeMethods.ReadBuffer<NativeMethods.SERVER_INFO_100>(buffer, entriesRead).Select(info => info.sv100_name);
        }

        public static string[] GetDrives()
        {
            return Directory.GetLogicalDrives();
        }
    }
}
