/*
 * Declares an interface with no members; LocalScraperIdsRepository implements it.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public interface IScraperIdsRepository
    {
    }
}
