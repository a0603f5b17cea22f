namespace Renvetec.MediaApi.Models
{
    /// <summary>
    /// The ids one media item has in the Renvetec media API and in each guide.
    /// </summary>
    public class IdsGenericItem
    {
        public int? ZMediaDbId { get; set; }

        public string TmdbId { get; set; }

        public string ImdbId { get; set; }

        public string TheTvdbId { get; set; }
    }
}
