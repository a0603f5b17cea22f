using System.Net;

namespace Renvetec.Framework
{
    public class WebRequestHelper : IWebRequestHelper
    {
        /// <summary>
        /// The answer's text, or null when the request gets no successful answer.
        /// </summary>
        public string Get(string url)
        {
            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
