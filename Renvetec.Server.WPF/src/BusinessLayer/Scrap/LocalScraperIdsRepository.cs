/*
 * A class with no members that implements IScraperIdsRepository.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalScraperIdsRepository : IScraperIdsRepository
    {
    }
}
