/*
 * Declares an interface with no members; LocalVideoNameToScrapedIdRepository implements it.
 */
namespace Renvetec.Common.Core
{
    public interface IVideoNameToScrapedIdRepository
    {
    }
}
