/*
 * Media item kinds, stored in Item.Type; the values match the Api ItemType.
 */
namespace Renvetec.Models.Common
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
