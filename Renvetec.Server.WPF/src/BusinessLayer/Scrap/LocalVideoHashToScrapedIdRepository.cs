/*
 * A class with no members that implements IVideoHashToScrapedIdRepository.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalVideoHashToScrapedIdRepository : Renvetec.Common.Core.IVideoHashToScrapedIdRepository
    {
    }
}
