/*
 * A class with no members that implements ISqlCacheRepository.
 */
namespace Renvetec.BusinessLayer.Cache
{
    public class LocalSqlCacheRepository : ISqlCacheRepository
    {
    }
}
