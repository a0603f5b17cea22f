/*
 * Reads the server settings once from a JSON file in the program's folder, and writes them back,
 * indented, when SaveConfiguration is called. Configuration is one shared instance, so changes
 * made to it are kept only after saving.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using ServerSettings = Renvetec.Models.Configuration.Configuration;

namespace Renvetec.BusinessLayer.Configuration
{
    /// <summary>
    /// The server's settings, read from RenvetecServer.json beside the program.
    /// </summary>
    public static class ConfigurationManager
    {
        private static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenvetecServer.json");

        public static ServerSettings Configuration { get; } = JsonConvert.DeserializeObject<ServerSettings>(File.ReadAllText(SettingsFile));

        public static void SaveConfiguration()
        {
            File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(Configuration, Formatting.Indented));
        }
    }
}
