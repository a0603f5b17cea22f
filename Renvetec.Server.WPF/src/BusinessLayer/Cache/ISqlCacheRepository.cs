/*
 * Declares an interface with no members; LocalSqlCacheRepository implements it.
 */
namespace Renvetec.BusinessLayer.Cache
{
    public interface ISqlCacheRepository
    {
    }
}
