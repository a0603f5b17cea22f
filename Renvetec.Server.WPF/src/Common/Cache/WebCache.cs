/*
 * A class with no members that implements IWebCache.
 */
namespace Renvetec.Common.Cache
{
    public class WebCache : IWebCache
    {
    }
}
