using System;

namespace Renvetec.Models
{
    /// <summary>
    /// A guide id stored for an item, under the guide's name as it was written.
    /// </summary>
    public class Scraper
    {
        public Guid ItemId { get; set; }

        public string ScraperId { get; set; }

        public string ScraperName { get; set; }
    }
}
