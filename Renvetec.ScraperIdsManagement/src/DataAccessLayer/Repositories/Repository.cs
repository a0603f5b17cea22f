/*
 * Opens the SQLite database at the path, runs the embedded Schema.sql script on it and hands the
 * connection to an ItemRepository. After construction, one transaction is open at all times.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace Renvetec.DataAccessLayer.Repositories
{
    /// <summary>
    /// A user's collection database. Changes are kept in a transaction until SaveChanges commits them;
    /// disposing without saving drops them.
    /// </summary>
    public class Repository : IDisposable
    {
        private readonly SQLiteConnection _connection;

        public Repository(string databasePath, UserPaths userPaths)
        {
            UserPaths = userPaths;
            _connection = new SQLiteConnection("Data Source=" + databasePath);
            _connection.Open();
            using (var schema = new StreamReader(typeof(Repository).Assembly.GetManifestResourceStream("Schema.sql")))
            {
                // BEGIN is appended so that the schema statements run on their own and everything
                // after them waits for SaveChanges.
                Execute(schema.ReadToEnd() + "BEGIN;");
            }
            ItemRepository = new ItemRepository(_connection);
        }

        public ItemRepository ItemRepository { get; }

        public UserPaths UserPaths { get; }

        public void SaveChanges()
        {
            // Commits and at once opens the next transaction, so later changes again wait for a
            // commit.
            Execute("COMMIT; BEGIN;");
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private void Execute(string sql)
        {
            using (var command = new SQLiteCommand(sql, _connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
