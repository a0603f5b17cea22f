/*
 * Reads and updates items and their guide ids in the SQLite collection database, over the
 * connection that Repository opens, so its writes fall inside that Repository's open transaction.
 * Ids are stored as Guid text and item types as enum names. Every query binds its values as
 * parameters @p0, @p1 and so on through Command, and Read maps only the first row returned.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Renvetec.Models;
using Renvetec.Models.Common;

namespace Renvetec.DataAccessLayer.Repositories
{
    public class ItemRepository
    {
        private readonly SQLiteConnection _connection;

        public ItemRepository(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public Scraper GetScraperByItemId(Guid itemId)
        {
            // Returns the item's first Scraper row, or null when it has none.
            return Read("SELECT ItemId, ScraperId, ScraperName FROM Scraper WHERE ItemId = @p0",
                        record => new Scraper { ItemId = Guid.Parse(record.GetString(0)), ScraperId = record.GetString(1), ScraperName = record.GetString(2) },
                        itemId.ToString());
        }

        public Item GetItem(Guid itemId)
        {
            return Read("SELECT Id, Type FROM Item WHERE Id = @p0", ReadItem, itemId.ToString());
        }

        public Item ItemByScraperId(string scraperId, string scraperName, ItemType itemType)
        {
            // The guide id, guide name and type must all match; if several items match, the first
            // row is returned.
            return Read("SELECT Item.Id, Item.Type FROM Item JOIN Scraper ON Scraper.ItemId = Item.Id " +
                        "WHERE Scraper.ScraperId = @p0 AND Scraper.ScraperName = @p1 AND Item.Type = @p2",
                        ReadItem, scraperId, scraperName, itemType.ToString());
        }

        /// <summary>
        /// Rewrites the rows of items of the type that carry the guide's id under its legacy name to the
        /// Renvetec name and id.
        /// </summary>
        public void UpdateScraperIdToRenvetecId(string scraperId, ItemType itemType, string legacyScraperName, int? renvetecId, string renvetecScraperName)
        {
            // For example, for Movie items, rows with ScraperId "603" under the legacy name get
            // the Renvetec id as text and the Renvetec name; rows of other types are left alone.
            using (SQLiteCommand command = Command("UPDATE Scraper SET ScraperId = @p0, ScraperName = @p1 " +
                                                   "WHERE ScraperId = @p2 AND ScraperName = @p3 AND ItemId IN (SELECT Id FROM Item WHERE Type = @p4)",
                                                   renvetecId.ToString(), renvetecScraperName, scraperId, legacyScraperName, itemType.ToString()))
            {
                command.ExecuteNonQuery();
            }
        }

        private static Item ReadItem(IDataRecord record)
        {
            // Enum.Parse throws when the stored type name is not an ItemType member.
            return new Item { Id = Guid.Parse(record.GetString(0)), Type = (ItemType)Enum.Parse(typeof(ItemType), record.GetString(1)) };
        }

        private T Read<T>(string sql, Func<IDataRecord, T> map, params object[] values) where T : class
        {
            using (SQLiteCommand command = Command(sql, values))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                // Returns null when there is no row; any rows after the first are ignored.
                return reader.Read() ? map(reader) : null;
            }
        }

        private SQLiteCommand Command(string sql, params object[] values)
        {
            var command = new SQLiteCommand(sql, _connection);
            for (int i = 0; i < values.Length; i++)
            {
                // A value's position gives its name, so the third value binds to @p2.
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }
    }
}
