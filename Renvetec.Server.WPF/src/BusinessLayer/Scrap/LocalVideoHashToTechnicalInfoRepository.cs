/*
 * A class with no members that implements IVideoHashToTechnicalInfoRepository.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalVideoHashToTechnicalInfoRepository : Renvetec.Common.Core.IVideoHashToTechnicalInfoRepository
    {
    }
}
