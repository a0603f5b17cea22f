/*
 * Declares an interface with no members; WebCache implements it.
 */
namespace Renvetec.Common.Cache
{
    public interface IWebCache
    {
    }
}
