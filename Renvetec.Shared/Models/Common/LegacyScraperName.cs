/*
 * Undefined comes first, so it is the default value of this enum.
 */
namespace Renvetec.Models.Common
{
    public enum LegacyScraperName
    {
        Undefined,
        Moviedb,
        ImdbId,
        TvDbId
    }
}
