using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// The game's texts by key, read from Resources/Localization (English only).
    /// </summary>
    public class LocalizationManager : TSingleton<LocalizationManager>
    {
        private readonly Dictionary<string, string> texts;

        public LocalizationManager()
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }

        /// <summary>The text of the key with {0}, {1}... filled from args; an unknown key gives the key.</summary>
        public string GetLocalizedValue(string key, params object[] args)
        {
            string value;
            if (!texts.TryGetValue(key, out value))
            {
                return key;
            }
            return args.Length > 0 ? string.Format(value, args) : value;
        }
    }
}
