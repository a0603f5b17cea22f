using System.Collections.Specialized;

namespace Renvetec.BusinessLayer.Api
{
    public interface IRenvetecService
    {
        /// <summary>
        /// The answer to a request: a page as text, a result to send as JSON, or null when nothing answers the route.
        /// </summary>
        object Any(string route, NameValueCollection query);
    }
}
