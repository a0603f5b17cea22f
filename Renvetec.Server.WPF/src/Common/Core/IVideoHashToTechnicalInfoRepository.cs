/*
 * Declares an interface with no members; LocalVideoHashToTechnicalInfoRepository implements it.
 */
namespace Renvetec.Common.Core
{
    public interface IVideoHashToTechnicalInfoRepository
    {
    }
}
