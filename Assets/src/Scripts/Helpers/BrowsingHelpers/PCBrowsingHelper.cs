/*
 * Provides desktop browsing. The root shows two entries, share drives and local drives. GetDevices
 * lists the computers found on the network plus this machine as UNC paths. GetFolders reads the
 * type of the last entry in the path list and chooses a lister for drives, a share-device lookup,
 * a computer's SMB shares, a mounted share or a local folder. Blocking network work runs in
 * ThreadedMethod threads while the coroutine waits frame by frame, and failures go into
 * BrowsingErrorMessage. TestCredential stores User and CryptedPassword on success, and
 * GetFoldersFromDevice later sends them when it opens network access.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.FolderMobile;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.PathHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;
using static Assets.Scripts.Framework.ShareCollection;
using static Assets.Scripts.Helpers.BrowsingHelpers.AbstractBrowsingHelper;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public class PCBrowsingHelper : AbstractBrowsingHelper
    {
        private void Start()
        {
            // Start is a Unity message that runs once before the first frame, so this notification
            // appears when the component starts.
            NotifierHelper.Show("Messages.NetworkDiscovery", NotificationType.Information);
        }

        public override IEnumerator GetLocalDevices(Action<FoldersResult> onGetDevicesCompleted)
        {
            List<FolderInfo> result = new List<FolderInfo>();
            // In GetFolders, a SHARE_DRIVE entry leads to the share-device lookup and a
            // SHARE_DEVICE entry leads to GetDrives.
            result.Add(FolderInfo.Create(FolderSelectComponent.RenvetecShareDrives, "", FolderInfoType.SHARE_DRIVE, BrowseStorageMethod.None));
            result.Add(FolderInfo.Create(FolderSelectComponent.LocalDrives, "", FolderInfoType.SHARE_DEVICE, BrowseStorageMethod.None));

            onGetDevicesCompleted(new FoldersResult
                                  {
                                      ErrorCode = ErrorCode.NoError,
                                      Folders = result.ToArray()
                                  });
            // The callback has already run by the first MoveNext, so this coroutine finishes in a
            // single step.
            yield break;
        }

        public override IEnumerator GetDevices(Action<FoldersResult> onGetDevicesCompleted)
        {
            // Filled only by the worker thread; it is read after WaitThreadOver returns, and stays
            // null if discovery throws.
            List<string> computers = null;

            ThreadedMethod threadedMethod = new ThreadedMethod(() =>
                                                               {
                                                                   computers = new List<string>(DirectoryHelper.EnumerablesComputers());
                                                               });

            // The worker thread's assignment to computers is read only after this wait ends.
            yield return StartCoroutine(threadedMethod.WaitThreadOver());

            // When discovery throws, the list is empty, and the machine name is still added below,
            // so the result always holds at least one computer.
            computers = computers ?? new List<string>();

            // List.Contains compares exactly and is case-sensitive.
            if (computers.Contains(Environment.MachineName) == false)
            {
                computers.Add(Environment.MachineName);
            }

            List<FolderInfo> folderInfos = new List<FolderInfo>();

            //Répondre en fonction des ordinateurs trouvés
            foreach (string computer in computers)
            {
                // "PC1" becomes the path \\PC1. GetFoldersFromDevice hands that UNC form to
                // GetSharedFolders.
                folderInfos.Add(new FolderInfo
                                {
                                    BrowseStorageMethod = BrowseStorageMethod.None,
                                    FolderInfoType = FolderInfoType.DEVICE,
                                    Name = computer,
                                    Path = @"\\" + computer
                                });
            }

            onGetDevicesCompleted(new FoldersResult
                                  {
                                      ErrorCode = ErrorCode.NoError,
                                      Folders = folderInfos.ToArray()
                                  });
        }

        public override IEnumerator GetFolders(List<FolderInfo> pathList, Action<FoldersResult> onRefreshCompleted)
        {
            FoldersResult resultFolder = null;

            // An empty path list, or a last entry of a type that no case matches, leaves
            // resultFolder null, and the callback then receives null.
            FolderInfo lastFolder = pathList.LastOrDefault();

            if(lastFolder != null)
            {
                switch (lastFolder.FolderInfoType)
                {
                    case FolderInfoType.SHARE_DEVICE:
                        resultFolder = new FoldersResult();
                        // Drives are listed synchronously, without yielding a frame.
                        resultFolder.Folders = GetDrives();
                        resultFolder.ErrorCode = ErrorCode.NoError;
                        break;
                    case FolderInfoType.SHARE_DRIVE:
                        yield return StartCoroutine(GetRenvetecShareDevices((result) => resultFolder = result));
                        break;
                    case FolderInfoType.DEVICE:
                        yield return StartCoroutine(GetFoldersFromDevice(lastFolder, (r) => resultFolder = r));
                        break;
                    case FolderInfoType.SMB_FOLDER:
                        yield return StartCoroutine(GetFoldersFromShare(pathList, (r) => resultFolder = r));
                        break;
                    case FolderInfoType.FOLDER:
                    case FolderInfoType.DRIVE:
                        yield return StartCoroutine(GetFoldersFromFolder(lastFolder, (r) => resultFolder = r));
                        break;
                }
            }

            onRefreshCompleted(resultFolder);
        }

        private IEnumerator GetFoldersFromFolder(FolderInfo path, Action<FoldersResult> onCompleted)
        {
            // Waits one frame, then lists the directory on the main thread.
            yield return null;

            var result = new FoldersResult
                         {
                             ErrorCode = ErrorCode.NoError,
                             Folders = GetLocalFolders(path.Path).ToArray()
                         };

            if (onCompleted != null)
            {
                onCompleted(result);
            }
        }

        private IEnumerator GetFoldersFromShare(List<FolderInfo> pathList, Action<FoldersResult> onCompleted)
        {
            using (MountResult mountResult = new MountResult())
            {
                AbstractPathHelper pathHelper = PathHelperFactory.Create();

                Folder folder = GetFolderFromCurrentPath(pathList);

                // A using variable is read-only in C#, so the lambda copies the mount result into
                // it instead of replacing it.
                yield return StartCoroutine(pathHelper.Mount(folder, (result) =>
                {
                    mountResult.CopyFrom(result);
                }));


                if (mountResult.MountErrorCode == MountErrorCode.Mounted)
                {
                    var result = new FoldersResult
                    {
                        ErrorCode = ErrorCode.NoError,
                        Folders = GetLocalFolders(mountResult.MountedPath).ToArray()
                    };

                    // Remplacer les chemins locaux (Z:\Movie) par le chemin distant (\\Serveur\Disque\Movie)
                    if (result.Folders != null)
                    {
                        foreach (FolderInfo item in result.Folders)
                        {
                            item.Path = item.Path.Replace(mountResult.MountedPath, folder.Path);
                        }
                    }

                    if (onCompleted != null)
                    {
                        onCompleted(result);
                    }
                }
            }
        }

        private IEnumerator GetFoldersFromDevice(FolderInfo path, Action<FoldersResult> onCompleted)
        {
            List<FolderInfo> result = new List<FolderInfo>();
            // Starts as NeedLogin, so if the worker thread throws before GetSharedFolders sets it,
            // the whole result reports NeedLogin.
            ShareAccess shareAccess = ShareAccess.NeedLogin;

            ThreadedMethod threadedMethod = new ThreadedMethod(() => 
            {
                // The network access scope, opened with the stored User and CryptedPassword, stays
                // open only while the shares are enumerated.
                using (NetworkShareAccesser.AccessByIpOrHostname(path.Name, User, CryptedPassword))
                {
                    result.AddRange(GetSharedFolders(path.Path, out shareAccess));
                }
            });
            IEnumerator enumerator = threadedMethod.WaitThreadOver();
            // Steps the wait by hand, yielding one frame per step until the thread is over.
            while (enumerator.MoveNext())
            {
                yield return null;
            }

            // When the thread succeeded, Exception is null and nothing is added.
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(threadedMethod.Exception);

            //Check if shared drive is present instead of shared folder
            if (RenvetecBusiness.Instance.Configuration.Credentials != null)
            {
                RenvetecBusiness.Instance.Configuration.Credentials.TryGetValue(path.Name, out Credential credential);

                // Adds a configured shared folder that enumeration missed. With path \\PC1 and
                // SharedFolder "Media", the entry is "Media" at \\PC1\Media, typed SMB_FOLDER.
                if (credential != null &&
                    string.IsNullOrEmpty(credential.SharedFolder) == false && 
                    result.All(folder => folder.Name != credential.SharedFolder))
                {
                    result.AddRange(new FolderInfo[1] { FolderInfo.Create(credential.SharedFolder, 
                                                                          path.Path + "\\" + credential.SharedFolder, 
                                                                          FolderInfoType.SMB_FOLDER, 
                                                                          BrowseStorageMethod.None) });
                }
            }

            //Renvetec Cloud
            if (RenvetecBusiness.Instance.IsRenvetecCloud == false)
            {
                // Outside cloud mode, the device's folders are also requested from the client, and
                // only DRIVE entries from the reply are kept.
                yield return StartCoroutine(RenvetecClient.GetFolderRequest(path.Path,
                                                                           User,
                                                                           path.Name,
                                                                           path.Workgroup,
                                                                           CryptedPassword,
                                                                           (k) =>
                                                                           {
                                                                               if (k != null && k.Folders != null)
                                                                               {
                                                                                   result.AddRange(k.Folders.Where(folder => folder.FolderInfoType == FolderInfoType.DRIVE));
                                                                               }
                                                                           }));
            }

            FoldersResult resultFolders;

            // NeedLogin drops every folder gathered above, including the configured and
            // client-supplied entries.
            if (shareAccess == ShareAccess.NeedLogin)
            {
                resultFolders = new FoldersResult
                {
                    ErrorCode = ErrorCode.NeedLogin
                };
            }
            else
            {
                resultFolders = new FoldersResult
                {
                    ErrorCode = ErrorCode.NoError,
                    Folders = result.ToArray()
                };
            }

            if (onCompleted != null)
            {
                onCompleted(resultFolders);
            }
        }

        public override IEnumerator GetFiles(List<FolderInfo> pathList, string[] extensions, Action<FilesResult> onRefreshCompleted)
        {
            FolderInfo path = pathList.LastOrDefault();

            // Files are read through the business object for the last path entry, filtered by the
            // given extensions.
            FilesResult resultFiles = RenvetecBusiness.Instance.GetFilesFromUnity(path.Path, extensions);
            if (onRefreshCompleted != null) { onRefreshCompleted(resultFiles); }
            yield break;
        }

        protected override IEnumerator GetSmbShares(string path, string username, string password, string workgroup, Action<FolderInfo[]> onResult)
        {
            FolderInfo[] array = GetSharedFolders(path, out ShareAccess error);

            if (onResult != null) { onResult(array); }

            yield break;
        }

        public override IEnumerator TestCredential(FolderInfo path, string username, string cryptedPassword, Action<bool> onResult)
        {
            if (onResult == null)
            {
                yield break;
            }

            bool result = false;
            ThreadedMethod threadedMethod = new ThreadedMethod(() => 
            {
                // User and CryptedPassword are set, and result becomes true, only when opening
                // access does not throw. A throw leaves result false and the error in
                // threadedMethod.Exception.
                using (NetworkShareAccesser.AccessByIpOrHostname(path.Name, username, cryptedPassword))
                {
                    User = username;
                    CryptedPassword = cryptedPassword;
                    result = true;
                }
            });
            IEnumerator enumerator = threadedMethod.WaitThreadOver();
            while (enumerator.MoveNext())
            {
                yield return null;
            }

            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(threadedMethod.Exception);

            onResult(result);
            yield break;
        }

        public override string GetNetbiosName()
        {
            return Environment.MachineName;
        }

        public override string GetLabelIfAny(string path, ref bool reloadVolumeLabel)
        {
            return null;
        }

        /// <summary>
        /// Cuts each drive string down to its first segment and removes duplicates. Any exception
        /// is logged and gives an empty array.
        /// </summary>
        private FolderInfo[] GetDrives()
        {
            try
            {
                string[] unityDrives = DirectoryHelper.GetDrives();

                List<string> drives = new List<string>();
                for (int i = 0; i < unityDrives.Length; i++)
                {
                    if (unityDrives[i] != null)
                    {
                        drives.Add(SplitAndTrim(unityDrives[i]));
                    }
                }

                return drives.Distinct().Select(k => FolderInfo.Create(k, k, FolderInfoType.DRIVE, BrowseStorageMethod.None, null))
                                        .ToArray();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                return new FolderInfo[0];
            }
        }

        private FolderInfo[] GetLocalFolders(string path)
        {
            List<FolderInfo> result = new List<FolderInfo>();

            // On Windows, "C:" means the current directory of drive C, so a separator is added to
            // make it "C:\", the drive root.
            if (path.EndsWith(":"))
            {
                path = path + Path.DirectorySeparatorChar;
            }

            string[] directories = new string[0];
            try
            {
                // Only UnauthorizedAccessException is caught here. Other I/O errors propagate to
                // the caller.
                directories = Directory.GetDirectories(path);
            }
            catch (UnauthorizedAccessException ex)
            {
                // An access-denied folder is listed empty and its error is shown with the other browsing errors.
                BrowsingErrorMessage.PrepareErrorMessageIfNeeded(ex);
            }

            foreach (string directory in directories)
            {
                FileAttributes flags = File.GetAttributes(directory);
                string folderName = Path.GetFileName(directory);

                // Skips names starting with "." or "$", and any directory with the Hidden
                // attribute.
                if (folderName.StartsWith(".") || folderName.StartsWith("$") || (flags & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    continue;
                }

                DirectoryInfo di = new DirectoryInfo(directory);
                result.Add(FolderInfo.Create(di.Name, directory, FolderInfoType.FOLDER, BrowseStorageMethod.None, null));
            }

            return result.ToArray();
        }

        /// <summary>
        /// For an IP address, Dns.GetHostEntry does a reverse lookup. Any failure returns null.
        /// </summary>
        public static string GetHostName(string ipAddress)
        {
            try
            {
                IPHostEntry entry = Dns.GetHostEntry(ipAddress);
                if (entry != null)
                {
                    return entry.HostName;
                }
            }
            catch (Exception)
            {
                //Not possible to get hostname
            }

            return null;
        }

        private static FolderInfo[] GetSharedFolders(string computerName, out ShareAccess error)
        {
            // The separator follows the input: "\\PC1" yields "\\PC1\Movies", while "host" yields
            // "host/Movies".
            string separator = "/";

            if (computerName.Contains('\\'))
            {
                separator = "\\";
            }

            // Stays NeedLogin when GetShares returns null.
            error = ShareAccess.NeedLogin;

            PcPathHelper pathHelper = new PcPathHelper();
            // An IP in the path is converted to a hostname first, and the share paths are built on
            // that converted name.
            computerName = pathHelper.ConvertPathWithIpToPathWithHostname(computerName);

            var shareCollection = ShareCollection.GetShares(computerName);
            if (shareCollection != null)
            {
                // Keeps only disk shares. Names ending in "$", the Windows hidden shares, are left
                // out.
                string[] strArray = shareCollection.Cast<Share>()
                                                   .Where(k => k.ShareType == STYPE.STYPE_DISKTREE && k.NetName.EndsWith("$") == false)
                                                   .Select(k => k.NetName)
                                                   .ToArray();

                // The access status comes from the collection, not from whether any shares were
                // found.
                error = shareCollection.GetResultat();

                return strArray.Select(folder => FolderInfo.Create(folder, computerName + separator + folder, FolderInfoType.SMB_FOLDER, BrowseStorageMethod.None)).ToArray();
            }

            return new FolderInfo[0];
        }

        /// <summary>
        /// With more than one segment, the text is cut just after its first segment: "C:\foo" gives
        /// "C:" and "/mnt/data" gives "/mnt". A single segment leaves the text unchanged, so "C:\"
        /// stays "C:\".
        /// </summary>
        private string SplitAndTrim(string text)
        {
            if (text == null)
            {
                return null;
            }

            String[] parts = text.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 1)
            {
                var index = text.IndexOf(parts[0], StringComparison.Ordinal);
                return text.Substring(0, index + parts[0].Length);
            }

            return text;
        }

        public override bool IsPlayerSharedFolderAvailable(string playerName)
        {
            string[] playerArray = { "Renvetec 4K HDR",
                                     "Renvetec Player Neo",
                                     "Renvetec Player Reference",
                                     "Renvetec Player Signature" };

            // Exact, case-sensitive match against the four fixed player names.
            return playerArray.Contains(playerName);
        }
    }
}
