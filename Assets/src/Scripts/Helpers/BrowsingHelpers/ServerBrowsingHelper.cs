/*
 * Browses through a remote server by sending client requests instead of reading the local file
 * system. Each override starts a request coroutine, captures the reply in a local variable through
 * a lambda and passes it to the caller's callback once the request is done. Local devices are
 * always an empty list, so the device list comes from the server alone. TestCredential stores User
 * and CryptedPassword only when the server finds them valid. Device and folder requests then send
 * those stored values.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components.FolderMobile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;
using static Assets.Scripts.Helpers.BrowsingHelpers.AbstractBrowsingHelper;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public class ServerBrowsingHelper : AbstractBrowsingHelper
    {
        public override IEnumerator GetLocalDevices(Action<FoldersResult> onGetDevicesCompleted)
        {
            // An empty list with NoError means the root shows only what GetDevices returns.
            if(onGetDevicesCompleted != null) { onGetDevicesCompleted(new FoldersResult { ErrorCode = ErrorCode.NoError, Folders = new FolderInfo[0] }); }
            yield break;
        }

        public override IEnumerator GetDevices(Action<FoldersResult> onGetDevicesCompleted)
        {
            FoldersResult resultFolder = null;

            // Null path, device and workgroup ask for the top-level device list. resultFolder
            // stays null unless the request calls back.
            yield return StartCoroutine(RenvetecClient.GetFolderRequest(null,
                                                                       User,
                                                                       null,
                                                                       null,
                                                                       CryptedPassword,
                                                                       (k) => resultFolder = k));

            onGetDevicesCompleted(resultFolder);
        }

        public override IEnumerator GetFolders(List<FolderInfo> pathList, Action<FoldersResult> onRefreshCompleted)
        {
            FoldersResult resultFolder = null;

            FolderInfo lastFolder = pathList.LastOrDefault();
            // The first DEVICE entry gives the device name. For [DEVICE "NAS", SMB_FOLDER
            // "Movies"], the request goes to "NAS" with the path of "Movies". The name is null
            // when the list has no DEVICE entry.
            string deviceName = pathList.Where(k => k.FolderInfoType == FolderInfoType.DEVICE).Select(k => k.Name).FirstOrDefault();

            yield return StartCoroutine(RenvetecClient.GetFolderRequest(lastFolder.Path, User, deviceName, null, CryptedPassword, (k) => resultFolder = k));
            if (onRefreshCompleted != null) { onRefreshCompleted(resultFolder); }
        }

        public override IEnumerator GetFiles(List<FolderInfo> pathList, string[] extensions, Action<FilesResult> onRefreshCompleted)
        {
            FilesResult resultFile = null;

            FolderInfo lastFolder = pathList.LastOrDefault();

            // The filter sent to the server is ScanConst.VideoExtension.
            yield return StartCoroutine(RenvetecClient.GetFilesRequest(lastFolder.Path, ScanConst.VideoExtension.ToArray(), (k) => resultFile = k));
            if (onRefreshCompleted != null) { onRefreshCompleted(resultFile); }
        }

        protected override IEnumerator GetSmbShares(string path, string username, string cryptedPassword, string workgroup, Action<FolderInfo[]> onResult)
        {
            if (onResult == null)
            {
                yield break;
            }

            SharedFoldersResult result = null;

            yield return StartCoroutine(RenvetecClient.GetSharedFolders(path, username, cryptedPassword, null, (requestResult) => result = requestResult));

            // A missing reply or an error code gives null, not an empty array, so callers can tell
            // a failure apart from a server with no shares.
            if (result == null || result.ErrorCode != ErrorCode.NoError)
            {
                onResult(null);
                yield break;
            }

            onResult(result.Folders);
            yield break;
        }

        public override IEnumerator TestCredential(FolderInfo path, string username, string cryptedPassword, Action<bool> onResult)
        {
            if (onResult == null)
            {
                yield break;
            }

            TestCredentialResult result = null;

            // Credentials are stored only when the server answers without error and finds them
            // valid; IsValid alone then decides the result.
            yield return StartCoroutine(RenvetecClient.TestCredentialRequest(path, username, cryptedPassword, (requestResult) => result = requestResult));

            if (result == null || result.ErrorCode != ErrorCode.NoError)
            {
                onResult(false);
                yield break;
            }

            if (result.IsValid)
            {
                User = username;
                CryptedPassword = cryptedPassword;
            }

            onResult(result.IsValid);
        }

        public override string GetNetbiosName()
        {
            // Always throws. Server mode has no local NetBIOS name to return.
            throw new Exception("THERE IS NO NETBIOS NAME IN SERVER BROWING MODE");
        }

        public override string GetLabelIfAny(string path, ref bool reloadVolumeLabel)
        {
            return null;
        }

        public override bool IsPlayerSharedFolderAvailable(string playerName)
        {
            string[] playerArray = { "Renvetec 4K HDR", 
                                     "Renvetec Player Neo", 
                                     "Renvetec Player Reference", 
                                     "Renvetec Player Signature" };

            // Exact, case-sensitive match against the same four names the desktop helper uses.
            return playerArray.Contains(playerName);
        }
    }
}
