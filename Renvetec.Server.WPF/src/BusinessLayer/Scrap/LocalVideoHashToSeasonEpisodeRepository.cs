/*
 * A class with no members that implements IVideoHashToSeasonEpisodeRepository.
 */
namespace Renvetec.BusinessLayer.Scrap
{
    public class LocalVideoHashToSeasonEpisodeRepository : Renvetec.Common.Core.IVideoHashToSeasonEpisodeRepository
    {
    }
}
