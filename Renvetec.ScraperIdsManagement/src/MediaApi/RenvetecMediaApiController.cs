using System;
using Newtonsoft.Json;
using Renvetec.Framework;
using Renvetec.MediaApi.Models;

namespace Renvetec.MediaApi
{
    public class RenvetecMediaApiController
    {
        private static RenvetecMediaApiController _instance;
        public static RenvetecMediaApiController Instance => _instance ?? (_instance = new RenvetecMediaApiController());

        private readonly IWebRequestHelper _webRequestHelper = new WebRequestHelper();

        /// <summary>
        /// The setting that names the Renvetec media API, e.g. "http://localhost:5099/".
        /// </summary>
        public string ApiUrl { get; set; }

        /// <summary>
        /// All the ids of the item that the guide knows under the id; null when the API gives no answer.
        /// </summary>
        public IdsGenericItem GetIds(string id, string type, string scraperName)
        {
            string json = _webRequestHelper.Get(string.Format("{0}/media/ids?id={1}&type={2}&scraper={3}",
                                                              ApiUrl.TrimEnd('/'), Uri.EscapeDataString(id), type, scraperName));
            return json == null ? null : JsonConvert.DeserializeObject<IdsGenericItem>(json);
        }
    }
}
