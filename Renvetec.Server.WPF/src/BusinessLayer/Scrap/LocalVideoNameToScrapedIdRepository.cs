/*
 * A class with no members that implements IVideoNameToScrapedIdRepository.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalVideoNameToScrapedIdRepository : Renvetec.Common.Core.IVideoNameToScrapedIdRepository
    {
    }
}
