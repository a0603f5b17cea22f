/*
 * Declares an interface with no members; LocalVideoHashToScrapedIdRepository implements it.
 */
namespace Renvetec.Common.Core
{
    public interface IVideoHashToScrapedIdRepository
    {
    }
}
