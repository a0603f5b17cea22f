/*
 * Runs the DatabaseHelper program's Main by reflection with console output captured. It checks
 * that Main copies a password-protected SQLite database into the temp folder as a copy that opens
 * without a password, while the source stays protected, and that bad arguments print an error.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Xunit;

namespace Renvetec.Tests.DatabaseHelper
{
    public class DatabaseHelperTests
    {
        private static readonly Type ProgramType = Type.GetType("Renvetec.DatabaseHelper.Program, Renvetec.DatabaseHelper");

        private static string RunMain(params string[] args)
        {
            var output = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(output);
            try
            {
                // Main is static and non-public; args is wrapped in an object array so that the
                // string array goes in as its single parameter.
                ProgramType.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            }
            finally
            {
                // Console.Out is restored even when Main throws, so later tests write to the real
                // console.
                Console.SetOut(previous);
            }
            return output.ToString();
        }

        private static long CountRows(string connectionString)
        {
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT COUNT(*) FROM Movie", connection))
                {
                    return (long)command.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void MainCopiesTheDatabaseToTheTempFolderWithoutItsPassword()
        {
            // The source is encrypted with the program's own Password field, read by reflection,
            // so that Main can open it.
            string password = (string)ProgramType.GetField("Password", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string source = Path.Combine(folder, "collection.db");
            string newName = Guid.NewGuid() + ".db";
            using (var connection = new SQLiteConnection("Data Source=" + source + "; Password=" + password))
            {
                connection.Open();
                using (var command = new SQLiteCommand("CREATE TABLE Movie (Title TEXT); INSERT INTO Movie VALUES ('Matrix'), ('Alien');", connection))
                {
                    command.ExecuteNonQuery();
                }
            }

            // The arguments are the folder, the source name and the target name; success prints
            // nothing.
            Assert.Equal(string.Empty, RunMain(folder, "collection.db", newName));

            string copy = Path.Combine(Path.GetTempPath(), newName);
            Assert.Equal(2, CountRows("Data Source=" + copy));
            // Without the password the source cannot be read, which shows it was left encrypted.
            Assert.ThrowsAny<SQLiteException>(() => CountRows("Data Source=" + source));
            Assert.Equal(2, CountRows("Data Source=" + source + "; Password=" + password));
            File.Delete(copy);
        }

        [Fact]
        public void MainPrintsTheErrorForMissingArgumentsAndAnExistingTarget()
        {
            Assert.NotEqual(string.Empty, RunMain("only-a-folder"));

            // GetTempFileName creates the file, so a target with that name already exists in the
            // temp folder and the printed error names it.
            string existing = Path.GetTempFileName();
            string folder = Path.GetDirectoryName(existing);
            Assert.Contains(Path.GetFileName(existing), RunMain(folder, Path.GetFileName(existing), Path.GetFileName(existing)));
            File.Delete(existing);
        }
    }
}
