/*
 * Looks up translated display names in nested language-to-ID dictionaries, using either the static
 * OffAirDigit and MainModule tables or one the caller passes in.
 */
namespace CommonDeviceModules.Translate
{
    using EllaNix;
    using System.Collections.Generic;

    public class Translator
    {
        /// <summary>
        /// Returns an empty string when textID is null or the language has no table, but returns
        /// null when the language exists and the ID is missing, because TryGetValue leaves the out
        /// string null.
        /// </summary>
        public string GetDisplayNameFromOffAirDigitDictionary(string textID, Language language)
        {
            if (textID != null)
            {
                if (OffAirDigit.Dictionary.TryGetValue(language, out Dictionary<string, string> idDictionary))
                {
                    idDictionary.TryGetValue(textID, out string translatedString);
                    return translatedString;
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Follows the same lookup and return rules as the method above, against
        /// MainModule.Dictionary.
        /// </summary>
        public string GetDisplayNameFromMainModuleDictionary(string textID, Language language)
        {
            if (textID != null)
            {
                if (MainModule.Dictionary.TryGetValue(language, out Dictionary<string, string> idDictionary))
                {
                    idDictionary.TryGetValue(textID, out string translatedString);
                    return translatedString;
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns defaultName ("---" unless one is given) for a null or empty dictionary, an
        /// unknown language or an unknown ID; a null language or id makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public string GetDisplayNameFromDictionary(Dictionary<string, Dictionary<string, string>> dictionary, string language, string id, string defaultName = "---")
        {
            if (dictionary != null && dictionary.Count != 0)
            {
                string translatedString = null;
                Dictionary<string, string> idDictionary = new Dictionary<string, string>();
                if (dictionary.TryGetValue(language, out idDictionary))
                {
                    if (!idDictionary.TryGetValue(id, out translatedString))
                        return defaultName;
                    return translatedString;
                }
                return defaultName;
            }
            return defaultName;
        }
    }
}
