/*
 * A class with no members that implements IVideoHashToTypeRepository.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalVideoHashToTypeRepository : Renvetec.Common.Core.IVideoHashToTypeRepository
    {
    }
}
