using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Helpers.PathHelpers;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;
using Renvetec.Common;
using UnityEngine;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// What the explorer asks of a browsing mode: this PC and its network, or a Renvetec Server.
    /// </summary>
    public abstract class AbstractBrowsingHelper : MonoBehaviour
    {
        private RenvetecClient _renvetecClient;

        /// <summary>
        /// The account last accepted by TestCredential.
        /// </summary>
        public string User { get; set; }

        public string CryptedPassword { get; set; }

        /// <summary>
        /// Sends its requests to the server address of the client's configuration.
        /// </summary>
        public RenvetecClient RenvetecClient => _renvetecClient ??= new RenvetecClient { ServerAddress = RenvetecBusiness.Instance.Configuration.ServerAddress };

        public abstract IEnumerator GetLocalDevices(Action<FoldersResult> onGetDevicesCompleted);

        public abstract IEnumerator GetDevices(Action<FoldersResult> onGetDevicesCompleted);

        public abstract IEnumerator GetFolders(List<FolderInfo> pathList, Action<FoldersResult> onRefreshCompleted);

        public abstract IEnumerator GetFiles(List<FolderInfo> pathList, string[] extensions, Action<FilesResult> onRefreshCompleted);

        protected abstract IEnumerator GetSmbShares(string path, string username, string password, string workgroup, Action<FolderInfo[]> onResult);

        public abstract IEnumerator TestCredential(FolderInfo path, string username, string cryptedPassword, Action<bool> onResult);

        public abstract string GetNetbiosName();

        public abstract string GetLabelIfAny(string path, ref bool reloadVolumeLabel);

        public abstract bool IsPlayerSharedFolderAvailable(string playerName);

        /// <summary>
        /// The folder at the end of the path, to be reached under the current account.
        /// </summary>
        public Folder GetFolderFromCurrentPath(List<FolderInfo> pathList)
        {
            return new Folder { Path = pathList.Last().Path, User = User, CryptedPassword = CryptedPassword };
        }

        /// <summary>
        /// The shares of each device that GetDevices finds.
        /// </summary>
        protected IEnumerator GetRenvetecShareDevices(Action<FoldersResult> onCompleted)
        {
            FoldersResult devices = null;
            yield return StartCoroutine(GetDevices(result => devices = result));

            var shares = new List<FolderInfo>();
            foreach (FolderInfo device in devices?.Folders ?? new FolderInfo[0])
            {
                yield return StartCoroutine(GetSmbShares(device.Path, User, CryptedPassword, device.Workgroup, result =>
                {
                    if (result != null)
                    {
                        shares.AddRange(result);
                    }
                }));
            }

            onCompleted(new FoldersResult { ErrorCode = ErrorCode.NoError, Folders = shares.ToArray() });
        }
    }
}
