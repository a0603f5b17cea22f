/*
 * Copies an SQLite database from a folder into the temp directory under a new name, then opens the
 * copy with a fixed password and clears that password, leaving the source file unchanged. Main
 * reads the folder, source name and target name from its arguments.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace Renvetec.DatabaseHelper
{
    class Program
    {
        private const string Password = "<database-password>";

        internal string GetConnexionString(string password, string path)
        {
            if (!string.IsNullOrEmpty(password))
            {
                return string.Format(
                    "Data Source={0}; Password={1}; {2}",
                    path,
                    password,
                    "PRAGMA journal_mode=ON; PRAGMA cache_size=2000; PRAGMA synchronous=OFF; PRAGMA count_changes=OFF;" +
                    "journal_mode=ON;PRAGMA parser_trace=ON;");
            }
            return string.Format(
                "Data Source={0}; {1}",
                path, "PRAGMA journal_mode=ON; PRAGMA cache_size=2000; PRAGMA synchronous=OFF; PRAGMA count_changes=OFF;" +
                      "journal_mode=ON;PRAGMA parser_trace=ON;");
        }

        private void DecryptClick(string path)
        {
            using (var dbConnexion = new SQLiteConnection(GetConnexionString(Password, path)))
            {
                dbConnexion.Open();
                // Setting an empty password removes it from the copy, so later connections need
                // none.
                dbConnexion.ChangePassword(string.Empty);
                dbConnexion.Close();
            }
        }

        static void Main(string[] args)
        {
            // arg 0 path
            // arg 1 filename from
            // arg 2 new filename
            try
            {
                // No overwrite flag is passed, so an existing target name in the temp folder
                // throws and lands in the catch.
                File.Copy(Path.Combine(args[0], args[1]), Path.Combine(Path.GetTempPath(), args[2]));
                var program = new Program();
                program.DecryptClick(Path.Combine(Path.GetTempPath(), args[2]));
            }
            catch (Exception ex)
            {
                // Any failure, including fewer than three arguments, prints the message and exits
                // with code 1.
                Console.WriteLine(ex.Message);
                Environment.ExitCode = 1;
            }
        }
    }
}
