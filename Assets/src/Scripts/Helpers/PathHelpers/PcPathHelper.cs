using System;
using System.Collections;
using System.Net;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.BrowsingHelpers;

namespace Assets.Scripts.Helpers.PathHelpers
{
    public class PcPathHelper : AbstractPathHelper
    {
        /// <summary>
        /// Connects to the folder's share path under its account; the result is Mounted on the local
        /// access path, or NotMounted when the connection is refused.
        /// </summary>
        public override IEnumerator Mount(Folder folder, Action<MountResult> onResult)
        {
            var result = new MountResult();
            var threadedMethod = new ThreadedMethod(() =>
            {
                NetworkShareAccesser accesser = NetworkShareAccesser.AccessByIpOrHostname(folder.Path, folder.User, folder.CryptedPassword);
                result.Connection = accesser;
                result.MountedPath = accesser.AccessName;
                result.MountErrorCode = MountErrorCode.Mounted;
            });
            yield return threadedMethod.WaitThreadOver();

            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(threadedMethod.Exception);
            onResult(result);
        }

        /// <summary>
        /// Puts the host name in place of an IP address in the path's computer part, e.g. "\\192.168.1.2\Movies"
        /// gives "\\NAS\Movies"; a path whose IP can't be resolved is returned unchanged.
        /// </summary>
        public string ConvertPathWithIpToPathWithHostname(string path)
        {
            string host = path.TrimStart('\\', '/').Split('\\', '/')[0];
            string hostName = IPAddress.TryParse(host, out IPAddress address) ? PCBrowsingHelper.GetHostName(host) : null;
            if (hostName == null)
            {
                return path;
            }

            int index = path.IndexOf(host, StringComparison.Ordinal);
            return path.Remove(index, host.Length).Insert(index, hostName);
        }
    }
}
