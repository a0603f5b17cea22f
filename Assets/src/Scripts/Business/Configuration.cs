using System.Collections.Generic;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The client's settings (RenvetecClient.json).
    /// </summary>
    public class Configuration
    {
        public string ServerAddress { get; set; }

        public bool RenvetecCloud { get; set; }

        /// <summary>
        /// By device name.
        /// </summary>
        public Dictionary<string, Credential> Credentials { get; set; }
    }
}
