/*
 * Lets a view hold its current language and a callback that turns a text id and Language into a
 * string.
 */
using System.ComponentModel;

namespace EllaNix
{
    /// <summary>
    /// GetDescription reads these texts; Hungarian gives "Magyar".
    /// </summary>
    public enum Language
    {
        [Description("English")]
        English = 0,

        [Description("Magyar")]
        Hungarian = 1,
    }

    public interface ITranslatable
    {
        Language CurrentLanguage { get; set; }

        TranslateText Translate { get; set; }

        void ApplyTransation();
    }
    public delegate string TranslateText(string textID, Language language);
}
