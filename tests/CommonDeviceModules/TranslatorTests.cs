using System.Collections.Generic;
using System.Linq;
using CommonDeviceModules.Translate;
using EllaNix;
using Xunit;

namespace RepeaterPlugins.Tests.CommonDeviceModules
{
    public class TranslatorTests
    {
        public static IEnumerable<object[]> Tables()
        {
            yield return new object[] { "MainModule", MainModule.Dictionary };
            yield return new object[] { "OffAirDigit", OffAirDigit.Dictionary };
        }

        [Theory]
        [MemberData(nameof(Tables))]
        public void Table_EnglishAndHungarianHoldTheSameKeys(string name, Dictionary<Language, Dictionary<string, string>> table)
        {
            var english = table[Language.English].Keys.OrderBy(x => x).ToList();
            var hungarian = table[Language.Hungarian].Keys.OrderBy(x => x).ToList();

            Assert.True(english.Count > 0, name);
            Assert.Equal(english, hungarian);
        }

        [Fact]
        public void MainModuleLookup_PicksTheTextOfTheAskedLanguage()
        {
            var translator = new Translator();

            Assert.Equal("CONNECT", translator.GetDisplayNameFromMainModuleDictionary("Connect", Language.English));
            Assert.Equal("KAPCSOLÓDÁS", translator.GetDisplayNameFromMainModuleDictionary("Connect", Language.Hungarian));
        }

        [Fact]
        public void OffAirDigitLookup_PicksTheTextOfTheAskedLanguage()
        {
            var translator = new Translator();

            Assert.Equal("Query Time:", translator.GetDisplayNameFromOffAirDigitDictionary("QueryTime", Language.English));
            Assert.Equal("Frissítési idő:", translator.GetDisplayNameFromOffAirDigitDictionary("QueryTime", Language.Hungarian));
        }

        [Fact]
        public void TableLookup_UnknownIdGivesNull_NullIdGivesEmpty()
        {
            var translator = new Translator();

            Assert.Null(translator.GetDisplayNameFromMainModuleDictionary("NoSuchText", Language.English));
            Assert.Equal(string.Empty, translator.GetDisplayNameFromOffAirDigitDictionary(null, Language.Hungarian));
        }

        [Theory]
        [InlineData("hu", "b", "Bé")]
        [InlineData("de", "b", "---")]
        [InlineData("hu", "x", "---")]
        public void GetDisplayNameFromDictionary_FallsBackToTheDefaultName(string language, string id, string expected)
        {
            var dictionary = new Dictionary<string, Dictionary<string, string>>
            {
                { "en", new Dictionary<string, string> { { "b", "Bee" } } },
                { "hu", new Dictionary<string, string> { { "b", "Bé" } } },
            };

            Assert.Equal(expected, new Translator().GetDisplayNameFromDictionary(dictionary, language, id));
        }
    }
}
