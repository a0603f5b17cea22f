using Renvetec.Api.Common;
using Renvetec.DataAccessLayer.Repositories;
using Renvetec.Framework;
using Renvetec.MediaApi;
using Renvetec.MediaApi.Models;
using Renvetec.Models;
using Renvetec.Models.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renvetec.ScraperIdsManagement
{
    /// <summary>
    /// Resolves catalogue ids through the media API and rewrites stored scraper rows to the vendor
    /// id as a side effect of lookups that receive a repository.
    /// </summary>
    public class ScraperIdsController
    {
        #region Singleton

        private static ScraperIdsController _scraperIdsController;
        public static ScraperIdsController Instance
        {
            get
            {
                if (_scraperIdsController == null)
                {
                    _scraperIdsController = new ScraperIdsController();
                }

                return _scraperIdsController;
            }
        }

        #endregion

        #region Scraper Ids Getters


        /// <summary>
        /// Obtient le IdsGenericItem correspondant au scraperId en paramètre. 
        /// Si le repository n'est pas nul et que le ScraperName n'est pas Renvetec, on permet l'upgrade de l'id du guide en id renvetec.
        /// </summary>
        /// <param name="scraperId">Id du guide</param>
        /// <param name="itemType">type de l'item correspondant au scraperId</param>
        /// <param name="scraperName">Nom du guide</param>
        /// <param name="repository">Repository</param>
        /// <returns>L'objet IdsGenericItem contenant les différents champs Ids</returns>
        public IdsGenericItem GetScraperIds(string scraperId, Api.Common.ItemType itemType, ScraperName scraperName, Repository repository)
        {
            if (string.IsNullOrWhiteSpace(scraperId) || scraperName == ScraperName.Undefined)
            {
                return null;
            }

            IdsGenericItem idsGenericItem = GetScraperIds(scraperId, itemType, scraperName);

            // Upgrade only when a repository is given and the source is not already Renvetec; a
            // null lookup result leaves stored rows untouched.
            if (repository != null && scraperName != ScraperName.Renvetec && idsGenericItem != null)
            {
                UpdateScraperIdToRenvetecId(idsGenericItem.ZMediaDbId, scraperId, itemType, scraperName, repository);
            }
            return idsGenericItem;
        }

        /// <summary>
        /// Obtient le IdsGenericItem correspondant au scraperId en paramètre.
        /// </summary>
        /// <param name="scraperId">Id du guide</param>
        /// <param name="itemType">type de l'item correspondant au scraperId</param>
        /// <param name="scraperIdName">Nom du guide</param>
        /// <returns>L'objet IdsGenericItem contenant les différents champs Ids</returns>
        public IdsGenericItem GetScraperIds(string scraperId, Api.Common.ItemType itemType, ScraperName scraperIdName)
        {
            if (string.IsNullOrWhiteSpace(scraperId) || scraperIdName == ScraperName.Undefined)
            {
                return null;
            }
            // The API takes the type and guide name as strings; an unmapped item type is sent as
            // an empty string.
            return RenvetecMediaApiController.Instance.GetIds(scraperId, GetMediaApiBasedItemType(itemType), scraperIdName.ToString());
        }

        /// <summary>
        /// Obtient le IdsGenericItem correspondant à l'id en paramètre.
        /// </summary>
        /// <param name="repository">Repository</param>
        /// <param name="itemId">Id de l'item</param>
        /// <returns>L'objet IdsGenericItem contenant les différents champs Ids</returns>
        public IdsGenericItem GetIdsByItemId(Repository repository, Guid itemId)
        {
            Scraper scraper = repository.ItemRepository.GetScraperByItemId(itemId);
            if (scraper == null)
            {
                return null;
            }

            Item item = repository.ItemRepository.GetItem(itemId);
            if (item == null)
            {
                return null;
            }

            // Passing the repository means this read may also rewrite the stored scraper row to
            // the Renvetec id.
            return GetScraperIds(scraper.ScraperId, GetApiCommonItemTypeFromModelItemType(item.Type), ScraperNameConverter.Instance.StringScraperNameToEnum(scraper.ScraperName), repository);
        }

        /// <summary>
        /// Obtient le Scraper correspondant à l'"ItemId" en paramètre.
        /// Il y a une veriification : on vérifie la présence de l'item correspondant au ScraperId obtenu par appel au site.
        /// En effet, il arrive que l'utilisateur en fasse un reclassement en supprimant l'item actuellement maqué d'avec ScraperId/ ScraperName.
        /// </summary>
        /// <param name="repository">Repository</param>
        /// <param name="itemId">Id de l'item correspondant</param>
        /// <returns>Le Scraper</returns>
        public Scraper GetScraperByItemId(Repository repository, Guid itemId)
        {
            Scraper scraper = repository.ItemRepository.GetScraperByItemId(itemId);
            if (scraper == null)
            {
                return null;
            }

            ScraperName scraperName = ScraperNameConverter.Instance.StringScraperNameToEnum(scraper.ScraperName);

            if (scraperName == ScraperName.Undefined)
            {
                return null;
            }

            // Rows already keyed by the Renvetec id need no remote check and are returned as
            // loaded.
            if (scraperName == ScraperName.Renvetec)
            {
                return scraper;
            }

            Item item = repository.ItemRepository.GetItem(itemId);
            if (item == null)
            {
                return null;
            }

            // Called for its side effect: it may rewrite the stored row to the Renvetec id, so the
            // scraper is read again afterwards instead of reusing the first result.
            GetScraperIds(scraper.ScraperId, GetApiCommonItemTypeFromModelItemType(item.Type), scraperName, repository);

            return repository.ItemRepository.GetScraperByItemId(itemId);
        }

        /// <summary>
        /// Obtient un item à partir de son scraperId
        /// </summary>
        /// <param name="repository">Repository</param>
        /// <param name="scraperId">L'id extérieur de l'item. Cet id peut être le moviedb, imdb ou the tvdb</param>
        /// <param name="scraperIdName">Nom du guide: scraperIdName</param>
        /// <param name="itemType">Type de l'item(Movie, Serie, Saga...)</param>
        /// <returns>Item correspondant au scraperId</returns>
        public Item GetItemByScraperId(Repository repository, string scraperId, ScraperName scraperIdName, Renvetec.Models.Common.ItemType itemType)
        {
            Item item = null;

            IdsGenericItem idsGenericItem = GetScraperIds(scraperId, GetApiCommonItemTypeFromModelItemType(itemType), scraperIdName, repository);

            // A missing or zero Renvetec id means the API could not map the item; the refusal is
            // logged with every input so it can be traced.
            if (idsGenericItem == null || !idsGenericItem.ZMediaDbId.HasValue || idsGenericItem.ZMediaDbId == 0)
            {
                LogFormater.LogMessage(LogType.Default, repository?.UserPaths?.UserId.ToString(), repository?.UserPaths?.Collection,null, new List<string>() { "GetItemByScraperId : Item refusé", string.Format("scraperId : {0}", scraperId), string.Format("scraperIdName : {0}", scraperIdName), string.Format("itemType : {0}", itemType), string.Format("idsGenericItem : {0}", idsGenericItem), string.Format("ZMediaDbId : {0}", idsGenericItem?.ZMediaDbId) });
                return null;
            }

            // Rows already upgraded are found by the Renvetec id first; the guide-specific lookups
            // below only catch rows not yet rewritten.
            item = repository.ItemRepository.ItemByScraperId(idsGenericItem.ZMediaDbId.ToString(), ScraperName.Renvetec.ToString(), itemType);
            if (item != null)
            {
                return item;
            }

            // Each type is searched under the guides that can store it: movies by Tmdb then Imdb,
            // series by TheTvdb, sagas by Tmdb. Other types return null.
            switch (itemType)
            {
                case Renvetec.Models.Common.ItemType.Movie:
                    if (!string.IsNullOrWhiteSpace(idsGenericItem.TmdbId))
                    {
                        item = repository.ItemRepository.ItemByScraperId(idsGenericItem.TmdbId, ScraperName.Tmdb.ToString(), itemType);
                    }

                    if (item == null && !string.IsNullOrWhiteSpace(idsGenericItem.ImdbId))
                    {
                        item = repository.ItemRepository.ItemByScraperId(idsGenericItem.ImdbId, ScraperName.Imdb.ToString(), itemType);
                    }
                    break;

                case Renvetec.Models.Common.ItemType.Serie:
                    if (!string.IsNullOrWhiteSpace(idsGenericItem.TheTvdbId))
                    {
                        item = repository.ItemRepository.ItemByScraperId(idsGenericItem.TheTvdbId, ScraperName.TheTvdb.ToString(), itemType);
                    }
                    break;

                case Renvetec.Models.Common.ItemType.Saga:
                    if (!string.IsNullOrWhiteSpace(idsGenericItem.TmdbId))
                    {
                        item = repository.ItemRepository.ItemByScraperId(idsGenericItem.TmdbId, ScraperName.Tmdb.ToString(), itemType);
                    }
                    break;
            }
            return item;
        }

        /// <summary>
        /// Obtient un item Saga à partir de l'id Renvetec
        /// </summary>
        /// <param name="repository">Repository</param>
        /// <param name="renvetecId">Id renvetec</param>
        /// <returns>Item correspondant au renvetecId</returns>
        public Item GetSagaItemByRenvetecId(Repository repository, string renvetecId)
        {
            IdsGenericItem idsGenericItem = GetScraperIds(renvetecId, Api.Common.ItemType.Saga, ScraperName.Renvetec, repository);
            // The lookup already passed the repository, so any upgradable row may have been
            // rewritten before this point.
            if (idsGenericItem == null || idsGenericItem.ZMediaDbId == 0)
            {
                return null;
            }

            Item item = repository.ItemRepository.ItemByScraperId(idsGenericItem.ZMediaDbId.ToString(), ScraperName.Renvetec.ToString(), Renvetec.Models.Common.ItemType.Saga);

            if (item != null)
            {
                return item;
            }

            // Older saga rows are stored under the legacy Moviedb name with the Tmdb id, so they
            // are searched by that name.
            item = repository.ItemRepository.ItemByScraperId(idsGenericItem.TmdbId, LegacyScraperName.Moviedb.ToString(), Renvetec.Models.Common.ItemType.Saga);

            if (item == null)
            {
                return null;
            }

            // Rewrites the found saga row so that the next call finds it by the Renvetec id.
            UpdateScraperIdToRenvetecId(idsGenericItem.ZMediaDbId, idsGenericItem.TmdbId, Api.Common.ItemType.Saga, ScraperName.Tmdb, repository);

            return item;
        }

        #endregion

        #region Scraper Ids de Renvetec

        /// <summary>
        /// Mise à jour de la table scraper pour que le ScraperName soit renvetec et le ScraperId l'Ids de Renvetec.
        /// </summary>
        /// <param name="renvetecId">Id nécessairement récupérée depuis Renvetec via une des méthodes d'accès</param>
        /// <param name="scraperId">Id du guide</param>
        /// <param name="itemType">type de l'item correspondant au scraperId</param>
        /// <param name="scraperName">Nom du guide</param>
        /// <param name="repository">Repository</param>
        public void UpdateScraperIdToRenvetecId(int? renvetecId, string scraperId, Api.Common.ItemType itemType, ScraperName scraperName, Repository repository)
        {
            // Does nothing without a Renvetec id (zero means unmapped), a guide id and a known guide.
            if (renvetecId.HasValue && renvetecId != 0 && !string.IsNullOrWhiteSpace(scraperId) && scraperName != ScraperName.Undefined)
            {
                // Stored rows use legacy guide names, so the match must use the legacy name; a
                // guide with no legacy name (Renvetec itself) is never rewritten.
                LegacyScraperName legacyScraperName = ScraperNameConverter.Instance.ScraperNameToLegacyScraperName(scraperName);
                if (legacyScraperName == LegacyScraperName.Undefined)
                {
                    return;
                }

                repository.ItemRepository.UpdateScraperIdToRenvetecId(scraperId, GetModelItemTypeFromApiCommonItemType(itemType), legacyScraperName.ToString(), renvetecId, ScraperName.Renvetec.ToString());
                // Saves at once, so each upgrade is committed on its own.
                repository.SaveChanges();
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Seasons and episodes are sent to the media API under their show's "TvShow" type; Person
        /// and other types give an empty string.
        /// </summary>
        public string GetMediaApiBasedItemType(Renvetec.Api.Common.ItemType itemType)
        {
            switch (itemType)
            {
                case Renvetec.Api.Common.ItemType.Movie:
                    return "Movie";

                case Renvetec.Api.Common.ItemType.Serie:
                case Renvetec.Api.Common.ItemType.SerieSeason:
                case Renvetec.Api.Common.ItemType.SerieEpisode:
                    return "TvShow";

                case Renvetec.Api.Common.ItemType.Saga:
                    return "Saga";

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Any type not listed, including Movie, maps to Movie.
        /// </summary>
        public Renvetec.Api.Common.ItemType GetApiCommonItemTypeFromModelItemType(Renvetec.Models.Common.ItemType itemType)
        {
            switch (itemType)
            {
                case Renvetec.Models.Common.ItemType.Serie:
                    return Renvetec.Api.Common.ItemType.Serie;
                case Renvetec.Models.Common.ItemType.Saga:
                    return Renvetec.Api.Common.ItemType.Saga;
                case Renvetec.Models.Common.ItemType.Person:
                    return Renvetec.Api.Common.ItemType.Person;
                case Renvetec.Models.Common.ItemType.SerieSeason:
                    return Renvetec.Api.Common.ItemType.SerieSeason;
                case Renvetec.Models.Common.ItemType.SerieEpisode:
                    return Renvetec.Api.Common.ItemType.SerieEpisode;
                default:
                    return Renvetec.Api.Common.ItemType.Movie;
            }
        }

        /// <summary>
        /// Same fallback the other way: unlisted types become Movie.
        /// </summary>
        public Renvetec.Models.Common.ItemType GetModelItemTypeFromApiCommonItemType(Renvetec.Api.Common.ItemType itemType)
        {
            switch (itemType)
            {
                case Renvetec.Api.Common.ItemType.Serie:
                    return Renvetec.Models.Common.ItemType.Serie;
                case Renvetec.Api.Common.ItemType.Saga:
                    return Renvetec.Models.Common.ItemType.Saga;
                case Renvetec.Api.Common.ItemType.Person:
                    return Renvetec.Models.Common.ItemType.Person;
                case Renvetec.Api.Common.ItemType.SerieSeason:
                    return Renvetec.Models.Common.ItemType.SerieSeason;
                case Renvetec.Api.Common.ItemType.SerieEpisode:
                    return Renvetec.Models.Common.ItemType.SerieEpisode;
                default:
                    return Renvetec.Models.Common.ItemType.Movie;
            }
        }

        public async Task<string> GetComposedScraperIdByItemId(Repository repository, Guid itemIdToAssociate)
        {
            // This call may already have upgraded the stored row, so the scraper read here may
            // already carry the Renvetec id.
            Scraper scraper = this.GetScraperByItemId(repository, itemIdToAssociate);
            if (scraper == null)
            {
                return null;
            }

            string idToLinkStr = scraper.ScraperId;

            var actualScraperName = ScraperNameConverter.Instance.StringScraperNameToEnum(scraper.ScraperName);
            if (actualScraperName == ScraperName.Undefined)
            {
                return null;
            }

            // External guide ids are replaced by the Renvetec id so the composite key is always
            // built from the vendor id; a missing or zero one means the API could not map the item.
            if (actualScraperName == ScraperName.Imdb || actualScraperName == ScraperName.Tmdb || actualScraperName == ScraperName.TheTvdb)
            {
                var idsGenericItem = this.GetIdsByItemId(repository, itemIdToAssociate);
                if (idsGenericItem == null || !idsGenericItem.ZMediaDbId.HasValue || idsGenericItem.ZMediaDbId == 0)
                {
                    return null;
                }
                idToLinkStr = idsGenericItem.ZMediaDbId.ToString();
            }

            // GetScraperByItemId returns Renvetec rows without reading their item, so it may be missing.
            Item item = repository.ItemRepository.GetItem(itemIdToAssociate);
            if (item == null)
            {
                return null;
            }

            return this.GetComposedScraperId(GetApiCommonItemTypeFromModelItemType(item.Type), idToLinkStr);
        }

        public string GetComposedScraperId(Api.Common.ItemType itemType, string scraperId)
        {
            // Concatenates the enum name and the id, e.g. Movie with "42" gives "Movie42".
            return itemType + scraperId;
        }

        /// <summary>
        /// Builds keys in the legacy form of the legacy guide name plus that guide's id, e.g.
        /// ImdbId with the Imdb id for a movie; other types give null.
        /// </summary>
        public string GetOldComposedScraperId(Api.Common.ItemType itemType, IdsGenericItem idsGenericItem)
        {
            switch (itemType)
            {
                case Api.Common.ItemType.Movie:
                    return LegacyScraperName.ImdbId + idsGenericItem.ImdbId;
                case Api.Common.ItemType.Serie:
                    return LegacyScraperName.TvDbId + idsGenericItem.TheTvdbId;
                case Api.Common.ItemType.Saga:
                    return LegacyScraperName.Moviedb + idsGenericItem.TmdbId;
            }
            return null;
        }
        #endregion
    }
}
