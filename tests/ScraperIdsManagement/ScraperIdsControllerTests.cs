/*
 * Tests ScraperIdsController against a new SQLite database for each test, reached through a
 * Repository, with the media API at TestServices.Url. AddItem writes Item and Scraper rows
 * directly with SQL, and StoredScraper reads the Scraper row back through a second Repository. The
 * tests check the ids the controller gets from the API and how it rewrites rows that still carry a
 * legacy scraper name such as Moviedb.
 */
using System;
using System.Linq;
using System.IO;
using Renvetec.DataAccessLayer.Repositories;
using Renvetec.MediaApi;
using Renvetec.MediaApi.Models;
using Renvetec.Models;
using Renvetec.Models.Common;
using Renvetec.ScraperIdsManagement;
using Xunit;
using ApiItemType = Renvetec.Api.Common.ItemType;

namespace Renvetec.Tests.ScraperIdsManagement
{
    public class ScraperIdsControllerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a unique file, and Dispose closes the repository and deletes the
        /// file.
        /// </summary>
        private readonly string _databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly Repository _repository;
        private readonly ScraperIdsController _controller = ScraperIdsController.Instance;

        public ScraperIdsControllerTests()
        {
            // The media API controller is a singleton, so each test points it at the test service
            // again.
            RenvetecMediaApiController.Instance.ApiUrl = TestServices.Url;
            // The user id and the Films collection set here are what the logging test expects to
            // find in the log line.
            _repository = new Repository(_databasePath, new UserPaths { UserId = Guid.NewGuid(), Collection = "Films" });
        }

        public void Dispose()
        {
            _repository.Dispose();
            File.Delete(_databasePath);
        }

        private Guid AddItem(ItemType type, string scraperId, string scraperName, bool withItem = true)
        {
            Guid id = Guid.NewGuid();
            // Foreign Keys=False lets a Scraper row be written without an Item row, which covers
            // the item-less case.
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + _databasePath + (withItem ? "" : "; Foreign Keys=False")))
            {
                connection.Open();
                // Values go in by column order: Item takes the id and the type name, and Scraper
                // takes the id, scraper id and scraper name.
                var command = new System.Data.SQLite.SQLiteCommand((withItem ? "INSERT INTO Item VALUES (@id, @type); " : "") + "INSERT INTO Scraper VALUES (@id, @scraperId, @scraperName);", connection);
                command.Parameters.AddWithValue("@id", id.ToString());
                command.Parameters.AddWithValue("@type", type.ToString());
                command.Parameters.AddWithValue("@scraperId", scraperId);
                command.Parameters.AddWithValue("@scraperName", scraperName);
                command.ExecuteNonQuery();
            }
            return id;
        }

        private Scraper StoredScraper(Guid itemId)
        {
            // A second Repository on the same file, with no user paths, reads the row as it is
            // stored.
            using (var other = new Repository(_databasePath, null))
            {
                return other.ItemRepository.GetScraperByItemId(itemId);
            }
        }

        [Fact]
        public void GetScraperIdsGivesTheApiIdsAndRewritesTheLegacyRowAtOnce()
        {
            Guid itemId = AddItem(ItemType.Movie, "603", "Moviedb");
            Guid otherGuide = AddItem(ItemType.Movie, "603", "ImdbId");

            // During the call, the legacy Moviedb row with id 603 is rewritten to the Renvetec
            // name and keeps 603, since the API's id is also 603. The ImdbId row with the same id
            // is left alone.
            IdsGenericItem ids = _controller.GetScraperIds("603", ApiItemType.Movie, ScraperName.Tmdb, _repository);

            Assert.Equal(603, ids.ZMediaDbId);
            Assert.Equal("tt0133093", ids.ImdbId);
            Assert.Equal("603", StoredScraper(itemId).ScraperId);
            Assert.Equal("Renvetec", StoredScraper(itemId).ScraperName);
            Assert.Equal("ImdbId", StoredScraper(otherGuide).ScraperName);
        }

        [Fact]
        public void UndefinedOrRenvetecNamesAndMissingRenvetecIdsUpgradeNothing()
        {
            Guid itemId = AddItem(ItemType.Movie, "603", "Moviedb");
            Guid unmapped = AddItem(ItemType.Movie, "tt0000001", "ImdbId");

            // Undefined gives null. The Renvetec name gives the ids but rewrites nothing, and
            // neither a null id nor the Renvetec name changes the Moviedb row.
            Assert.Null(_controller.GetScraperIds("603", ApiItemType.Movie, ScraperName.Undefined, _repository));
            Assert.Equal(603, _controller.GetScraperIds("603", ApiItemType.Movie, ScraperName.Renvetec, _repository).ZMediaDbId);
            _controller.UpdateScraperIdToRenvetecId(null, "603", ApiItemType.Movie, ScraperName.Tmdb, _repository);
            _controller.UpdateScraperIdToRenvetecId(603, "603", ApiItemType.Movie, ScraperName.Renvetec, _repository);

            Assert.Equal("Moviedb", StoredScraper(itemId).ScraperName);
            // An id the API cannot map finds no item and leaves its row unchanged.
            Assert.Null(_controller.GetItemByScraperId(_repository, "tt0000001", ScraperName.Imdb, ItemType.Movie));
            Assert.Equal("ImdbId", StoredScraper(unmapped).ScraperName);
        }

        [Fact]
        public void GetIdsByItemIdAndGetScraperByItemIdReadTheItemsRow()
        {
            Guid imdbItem = AddItem(ItemType.Movie, "tt0133093", "Imdb");
            Guid renvetecItem = AddItem(ItemType.Serie, "1399", "Renvetec");

            // Each lookup reads the item's Scraper row and asks the API for that id's other ids;
            // an unknown item has no row and gives null.
            Assert.Equal("603", _controller.GetIdsByItemId(_repository, imdbItem).TmdbId);
            Assert.Equal("tt0133093", _controller.GetScraperByItemId(_repository, imdbItem).ScraperId);
            Assert.Equal("121361", _controller.GetIdsByItemId(_repository, renvetecItem).TheTvdbId);
            Assert.Equal("1399", _controller.GetScraperByItemId(_repository, renvetecItem).ScraperId);
            Assert.Null(_controller.GetScraperByItemId(_repository, Guid.NewGuid()));
        }

        [Fact]
        public void GetItemByScraperIdSearchesTheRenvetecIdThenTheTypesGuides()
        {
            Guid tmdbMovie = AddItem(ItemType.Movie, "78", "Tmdb");
            Guid renvetecMovie = AddItem(ItemType.Movie, "603", "Renvetec");
            Guid tvdbSerie = AddItem(ItemType.Serie, "121361", "TheTvdb");

            // The first movie is found through its Tmdb id even though the search uses an IMDb id,
            // and the second through its stored Renvetec id. The serie is found through its
            // TheTvdb id for a Tmdb search, and a Person search finds nothing.
            Assert.Equal(tmdbMovie, _controller.GetItemByScraperId(_repository, "tt0083658", ScraperName.Imdb, ItemType.Movie).Id);
            Assert.Equal(renvetecMovie, _controller.GetItemByScraperId(_repository, "tt0133093", ScraperName.Imdb, ItemType.Movie).Id);
            Assert.Equal(tvdbSerie, _controller.GetItemByScraperId(_repository, "1399", ScraperName.Tmdb, ItemType.Serie).Id);
            Assert.Null(_controller.GetItemByScraperId(_repository, "603", ScraperName.Renvetec, ItemType.Person));
        }

        [Fact]
        public void GetItemByScraperIdLogsEveryInputOfAnIdTheApiCannotMap()
        {
            var log = new StringWriter();
            TextWriter previous = Console.Out;
            // The controller's log line is expected on Console.Out, which is restored in finally
            // even if the call throws.
            Console.SetOut(log);
            try
            {
                Assert.Null(_controller.GetItemByScraperId(_repository, "tt0000000", ScraperName.Imdb, ItemType.Movie));
            }
            finally
            {
                Console.SetOut(previous);
            }

            Assert.Contains(_repository.UserPaths.UserId.ToString(), log.ToString());
            Assert.Contains("Films", log.ToString());
            Assert.Contains("scraperId : tt0000000", log.ToString());
            Assert.Contains("scraperIdName : Imdb", log.ToString());
            Assert.Contains("itemType : Movie", log.ToString());
        }

        [Fact]
        public void GetSagaItemByRenvetecIdRewritesTheLegacyRowAndFindsItAgain()
        {
            Guid saga = AddItem(ItemType.Saga, "2344", "Moviedb");

            // The first lookup rewrites the Moviedb saga row to the Renvetec name, and the second
            // lookup must still find it; an id with no row gives null.
            Assert.Equal(saga, _controller.GetSagaItemByRenvetecId(_repository, "2344").Id);
            Assert.Equal("Renvetec", StoredScraper(saga).ScraperName);
            Assert.Equal(saga, _controller.GetSagaItemByRenvetecId(_repository, "2344").Id);
            Assert.Null(_controller.GetSagaItemByRenvetecId(_repository, "9999"));
        }

        [Fact]
        public async System.Threading.Tasks.Task ComposedIdsAndNameConvertersGiveTheStatedKeys()
        {
            Guid imdbItem = AddItem(ItemType.Movie, "tt0133093", "Imdb");
            Guid unmapped = AddItem(ItemType.Movie, "tt0000002", "Imdb");
            Guid withoutItem = AddItem(ItemType.Movie, "603", "Renvetec", false);
            var ids = new IdsGenericItem { ImdbId = "tt1", TheTvdbId = "2", TmdbId = "3" };

            // The composed id is the item type's name followed by its Renvetec id, so Movie and
            // 603 give Movie603. An unmapped id, or a Scraper row without its Item, gives null.
            Assert.Equal("Movie603", await _controller.GetComposedScraperIdByItemId(_repository, imdbItem));
            Assert.Null(await _controller.GetComposedScraperIdByItemId(_repository, unmapped));
            Assert.Null(await _controller.GetComposedScraperIdByItemId(_repository, withoutItem));
            Assert.Equal("Saga42", _controller.GetComposedScraperId(ApiItemType.Saga, "42"));
            // Old composed ids put a legacy prefix before one id chosen by type: ImdbId with the
            // IMDb id for Movie, TvDbId with the TheTvdb id for Serie, Moviedb with the Tmdb id
            // for Saga, and nothing for Person.
            Assert.Equal(new[] { "ImdbIdtt1", "TvDbId2", "Moviedb3", null },
                         new[] { ApiItemType.Movie, ApiItemType.Serie, ApiItemType.Saga, ApiItemType.Person }.Select(type => _controller.GetOldComposedScraperId(type, ids)));
            // Name parsing ignores case, and the legacy name Moviedb is not a ScraperName, so it
            // gives Undefined.
            Assert.Equal(ScraperName.TheTvdb, ScraperNameConverter.Instance.StringScraperNameToEnum("THETVDB"));
            Assert.Equal(ScraperName.Undefined, ScraperNameConverter.Instance.StringScraperNameToEnum("Moviedb"));
            Assert.Equal(LegacyScraperName.TvDbId, ScraperNameConverter.Instance.ScraperNameToLegacyScraperName(ScraperName.TheTvdb));
            // SerieEpisode maps to the media API's TvShow type, while Person gives an empty
            // string.
            Assert.Equal("TvShow", _controller.GetMediaApiBasedItemType(ApiItemType.SerieEpisode));
            Assert.Equal(string.Empty, _controller.GetMediaApiBasedItemType(ApiItemType.Person));
        }
    }
}
