/*
 * Get returns a URL's body as text; WebRequestHelper returns null when the request fails.
 */
namespace Renvetec.Framework
{
    public interface IWebRequestHelper
    {
        string Get(string url);
    }
}
