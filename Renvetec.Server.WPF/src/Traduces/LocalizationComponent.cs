/*
 * Looks up display texts by key in Traduces.json from the program's folder, read once. Keys match
 * with case, because the dictionary uses the default string comparer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Renvetec.Server.Traduces
{
    public static class LocalizationComponent
    {
        private static readonly Dictionary<string, string> Traductions =
            JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Traduces.json")));

        /// <summary>
        /// An unknown key comes back as itself.
        /// </summary>
        public static string TranslateText(string key)
        {
            return Traductions.TryGetValue(key, out string text) ? text : key;
        }
    }
}
