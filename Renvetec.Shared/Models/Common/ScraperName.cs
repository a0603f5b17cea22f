/*
 * Undefined has the value zero, so it is the default of any field of this type.
 */
namespace Renvetec.Models.Common
{
    public enum ScraperName
    {
        Undefined,
        Imdb,
        Tmdb,
        TheTvdb,
        Renvetec
    }
}
