/*
 * Media item kinds, with the same values as Renvetec.Models.Common.ItemType.
 */
namespace Renvetec.Api.Common
{
    public enum ItemType
    {
        Movie,
        Serie,
        SerieSeason,
        SerieEpisode,
        Saga,
        Person
    }
}
