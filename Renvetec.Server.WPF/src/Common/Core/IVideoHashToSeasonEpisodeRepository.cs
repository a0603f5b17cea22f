/*
 * Declares an interface with no members; LocalVideoHashToSeasonEpisodeRepository implements it.
 */
namespace Renvetec.Common.Core
{
    public interface IVideoHashToSeasonEpisodeRepository
    {
    }
}
