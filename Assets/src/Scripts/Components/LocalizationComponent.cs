/*
 * Looks up display texts by key in Translations.json from the streaming assets.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class LocalizationComponent : MonoBehaviour
    {
        /// <summary>
        /// The file is loaded once, the first time the class is used, so a missing file makes that
        /// first use throw.
        /// </summary>
        private static readonly Dictionary<string, string> Translations =
            JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Translations.json")));

        /// <summary>
        /// An unknown key comes back as itself.
        /// </summary>
        public static string TranslateText(string key)
        {
            return Translations.TryGetValue(key, out string text) ? text : key;
        }
    }
}
