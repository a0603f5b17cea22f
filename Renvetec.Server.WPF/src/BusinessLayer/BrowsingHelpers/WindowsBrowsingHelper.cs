/*
 * Answers the browsing requests from the Windows network and local disks, and reports failures as
 * ErrorCode values rather than exceptions. GetFolders chooses its route by the shape of the path.
 * Share paths go through Connect, which holds a NetworkShareAccesser only while its work runs, and
 * local paths are listed directly. Answer wraps both routes and turns Win32 and missing-directory
 * errors into codes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Assets.Scripts.Framework;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;

namespace Renvetec.BusinessLayer.BrowsingHelpers
{
    /// <summary>
    /// Browses the server's network through Windows networking. Share paths (\\host\share\folder) are
    /// reached through a connection under the given account.
    /// </summary>
    public class WindowsBrowsingHelper : IBrowsingHelper
    {
        /// <summary>
        /// Win32 error that Answer treats as a refused login.
        /// </summary>
        private const int ErrorLogonFailure = 1326;

        /// <summary>
        /// No path: the devices the network shows. A device's path (\\host): its shares and, where the device
        /// is this server, its drives. Any other path: its subfolders.
        /// </summary>
        public FoldersResult GetFolders(string path, string user, string cryptedPassword)
        {
            // Each device gets a \\host path, so passing that path back takes the device branch
            // below.
            if (string.IsNullOrEmpty(path))
            {
                return new FoldersResult { Folders = DirectoryHelper.EnumerablesComputers().Select(computer => FolderInfo.Create(computer, @"\\" + computer, FolderInfoType.DEVICE, BrowseStorageMethod.None)).ToArray() };
            }

            // \\server leaves server, which is a device path; \\server\Movies keeps a backslash
            // and goes on to Browse.
            string device = path.TrimStart('\\');
            if (path.StartsWith(@"\\") && device.Contains('\\') == false)
            {
                SharedFoldersResult shares = GetSharedFolders(path, user, cryptedPassword);
                string[] drives = string.Equals(device, Environment.MachineName, StringComparison.OrdinalIgnoreCase) ? DirectoryHelper.GetDrives() : new string[0];
                // If Connect caught an error before the shares were listed, shares.Folders is
                // null, and so is Folders here, drives included.
                return new FoldersResult
                       {
                           ErrorCode = shares.ErrorCode,
                           Folders = shares.Folders?.Concat(drives.Select(drive => FolderInfo.Create(drive, drive, FolderInfoType.DRIVE, BrowseStorageMethod.None))).ToArray()
                       };
            }

            // The callback sets Folders only on success, so after a caught error Folders stays
            // null.
            var result = new FoldersResult();
            result.ErrorCode = Browse(path, user, cryptedPassword, Directory.GetDirectories,
                                      folders => result.Folders = folders.Select(folder => FolderInfo.Create(Path.GetFileName(folder), folder, FolderInfoType.FOLDER, BrowseStorageMethod.None)).ToArray());
            return result;
        }

        public FilesResult GetFiles(string path, string[] extensions)
        {
            // Credentials are null here. Extensions must include the dot and are matched ignoring
            // case: Film.MKV matches ".mkv" but not "mkv".
            var result = new FilesResult();
            result.ErrorCode = Browse(path, null, null, Directory.GetFiles,
                                      files => result.Files = files.Where(file => extensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase))
                                                                   .Select(file => new FileResult { Uri = file }).ToArray());
            return result;
        }

        /// <summary>
        /// The device's disk shares whose names don't end in "$".
        /// </summary>
        public SharedFoldersResult GetSharedFolders(string path, string user, string cryptedPassword)
        {
            var result = new SharedFoldersResult();
            // Connect gets the device name without its leading backslashes, while GetShares gets
            // the path as given.
            result.ErrorCode = Connect(path.TrimStart('\\'), user, cryptedPassword, connection =>
            {
                // A null from GetShares becomes DirectoryNotFoundException, so that Answer reports
                // PathNotFound.
                ShareCollection shares = ShareCollection.GetShares(path) ?? throw new DirectoryNotFoundException(path);
                result.Folders = shares.Where(share => share.ShareType == ShareCollection.STYPE.STYPE_DISKTREE && share.NetName.EndsWith("$") == false)
                                       .Select(share => FolderInfo.Create(share.NetName, path + @"\" + share.NetName, FolderInfoType.SMB_FOLDER, BrowseStorageMethod.None))
                                       .ToArray();
                // The shares found are kept even when access isn't Granted.
                return shares.GetResultat() == ShareCollection.ShareAccess.Granted ? ErrorCode.NoError : ErrorCode.NeedLogin;
            });
            return result;
        }

        public TestCredentialResult TestCredential(string deviceName, string user, string cryptedPassword)
        {
            // IsValid is true only when opening the connection raises nothing that Answer catches;
            // ErrorCode stays NoError.
            return new TestCredentialResult { IsValid = Connect(deviceName, user, cryptedPassword, connection => ErrorCode.NoError) == ErrorCode.NoError };
        }

        /// <summary>
        /// Lists the entries of a local folder or, through a connection, of a share path, naming them by
        /// their share paths.
        /// </summary>
        private static ErrorCode Browse(string path, string user, string cryptedPassword, Func<string, string[]> list, Action<string[]> onEntries)
        {
            // Local paths are listed without a connection, and the credentials are ignored.
            if (path.StartsWith(@"\\") == false)
            {
                return Answer(() =>
                {
                    onEntries(list(path));
                    return ErrorCode.NoError;
                });
            }

            return Connect(path, user, cryptedPassword, connection =>
            {
                // Entries are renamed under the caller's path: for \\server\Movies, Film.mkv
                // becomes \\server\Movies\Film.mkv, which later calls can use.
                onEntries(list(connection.AccessName).Select(entry => path + @"\" + Path.GetFileName(entry)).ToArray());
                return ErrorCode.NoError;
            });
        }

        private static ErrorCode Connect(string host, string user, string cryptedPassword, Func<NetworkShareAccesser, ErrorCode> work)
        {
            return Answer(() =>
            {
                // The connection is disposed when work returns or throws; an error while opening
                // it also reaches Answer.
                using (NetworkShareAccesser connection = NetworkShareAccesser.AccessByIpOrHostname(host, user, cryptedPassword))
                {
                    return work(connection);
                }
            });
        }

        /// <summary>
        /// A refused login gives NeedLogin; a path or device that can't be reached gives PathNotFound.
        /// </summary>
        private static ErrorCode Answer(Func<ErrorCode> work)
        {
            try
            {
                return work();
            }
            catch (Win32Exception ex)
            {
                return ex.NativeErrorCode == ErrorLogonFailure ? ErrorCode.NeedLogin : ErrorCode.PathNotFound;
            }
            catch (DirectoryNotFoundException)
            {
                return ErrorCode.PathNotFound;
            }
        }
    }
}
