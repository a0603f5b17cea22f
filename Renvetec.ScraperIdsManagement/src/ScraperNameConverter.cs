using System;
using Renvetec.Models;
using Renvetec.Api.Common;
using Renvetec.Models.Common;

namespace Renvetec.ScraperIdsManagement
{
    /// <summary>
    /// Maps stored guide-name strings to the current enum and the current enum to legacy names.
    /// </summary>
    public class ScraperNameConverter
    {
        #region Singleton

        private static ScraperNameConverter _scraperNameConverter;
        public static ScraperNameConverter Instance
        {
            get
            {
                if (_scraperNameConverter == null)
                {
                    _scraperNameConverter = new ScraperNameConverter();
                }

                return _scraperNameConverter;
            }
        }
        #endregion

        /// <summary>
        /// Convertit un type ScraperName en chaîne de caractères en ScraperName en enum
        /// </summary>
        /// <param name="scraperName">Type en chaîne de caractères à convertir</param>
        /// <returns>type ScraperName en enum, ScraperName.Undefined sinon</returns>
        public ScraperName StringScraperNameToEnum(string scraperName)
        {
            // Matching ignores case. A null name throws here rather than giving Undefined.
            string scraperNameLower = scraperName.ToLower();

            if (scraperNameLower == ScraperName.Imdb.ToString().ToLower())
            {
                return ScraperName.Imdb;
            }

            if (scraperNameLower == ScraperName.Tmdb.ToString().ToLower())
            {
                return ScraperName.Tmdb;
            }

            if (scraperNameLower == ScraperName.TheTvdb.ToString().ToLower())
            {
                return ScraperName.TheTvdb;
            }

            if (scraperNameLower == ScraperName.Renvetec.ToString().ToLower())
            {
                return ScraperName.Renvetec;
            }

            // Any unrecognised name, including an empty one, gives Undefined, which callers treat
            // as "no usable scraper".
            return ScraperName.Undefined;
        }

        /// <summary>
        /// Convertit un type ScraperName en enum en l'ancien type legacy
        /// </summary>
        /// <param name="scraperName">ScraperName actuel</param>
        /// <returns>type ScraperName en LegacyScraperName, LegacyScraperName.Undefined sinon</returns>
        public LegacyScraperName ScraperNameToLegacyScraperName(ScraperName scraperName)
        {
            // Renvetec has no legacy name and falls to Undefined, which stops the upgrade in
            // UpdateScraperIdToRenvetecId.
            switch (scraperName)
            {
                case ScraperName.Tmdb:
                    return LegacyScraperName.Moviedb;
                case ScraperName.Imdb:
                    return LegacyScraperName.ImdbId;
                case ScraperName.TheTvdb:
                    return LegacyScraperName.TvDbId;
                default:
                    return LegacyScraperName.Undefined;
            }
        }
    }
}
