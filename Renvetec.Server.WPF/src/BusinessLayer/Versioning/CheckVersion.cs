/*
 * Asks the online services for a channel's latest version and, if it is newer than this
 * assembly's, downloads its installer to the temp folder. Upgrade calls CheckUpdates again before
 * downloading, so the installer name always comes from a fresh answer. Version and Uri keep the
 * last values found.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renvetec.Api.Common;
using Renvetec.BusinessLayer.Configuration;
using Renvetec.Framework;

namespace Renvetec.BusinessLayer.Versioning
{
    /// <summary>
    /// Compares this server's version with the latest one the online services give for a channel.
    /// </summary>
    public class CheckVersion
    {
        private readonly IWebRequestHelper _webRequestHelper = new WebRequestHelper();
        private string _installer;

        /// <summary>
        /// The newer version that CheckUpdates found.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// The installer that Upgrade downloaded.
        /// </summary>
        public string Uri { get; private set; }

        public CheckUpdateEnum CheckUpdates(VersionChannel channel)
        {
            string answer = _webRequestHelper.Get(ConfigurationManager.Configuration.ServicesUrl + "version/latest?channel=" + channel);
            // Get returns null for a failed request, which is reported as CheckError.
            if (answer == null)
            {
                return CheckUpdateEnum.CheckError;
            }

            JObject latest = JObject.Parse(answer);
            // System.Version compares part by part as numbers, so 1.10 is newer than 1.9. An equal
            // version counts as no update.
            if (new System.Version((string)latest["Version"]) <= typeof(CheckVersion).Assembly.GetName().Version)
            {
                return CheckUpdateEnum.NoNewVersion;
            }

            Version = (string)latest["Version"];
            _installer = (string)latest["Installer"];
            return CheckUpdateEnum.NewVersionAvailable;
        }

        /// <summary>
        /// Downloads the newer version's installer into the temp folder.
        /// </summary>
        public async Task<CheckUpdateEnum> Upgrade(VersionChannel channel)
        {
            if (CheckUpdates(channel) != CheckUpdateEnum.NewVersionAvailable)
            {
                // Every other result, CheckError included, becomes NotStarted.
                return CheckUpdateEnum.NotStarted;
            }

            // The installer name from the answer is joined to the temp folder, so setup.exe gives
            // <temp>\setup.exe.
            string installer = Path.Combine(Path.GetTempPath(), _installer);
            try
            {
                using (var client = new WebClient())
                {
                    await client.DownloadFileTaskAsync(ConfigurationManager.Configuration.ServicesUrl + "download/" + _installer, installer);
                }
            }
            catch (WebException)
            {
                // Only a WebException becomes UpgradeError; Uri then keeps its earlier value.
                return CheckUpdateEnum.UpgradeError;
            }

            Uri = installer;
            return CheckUpdateEnum.Downloaded;
        }
    }
}
