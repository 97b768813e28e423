/*
 * Each test calls a static helper directly with fixed input and compares the exact result, so any
 * change to a mapping, a cut-off or an output format fails an equality check; the tests share no
 * state and can run in any order.
 */
using System;
using System.Linq;
using System.Text;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Settings;
using Lanvatro.B2B.UI;
using Xunit;

namespace Lanvatro.B2B.Tests
{
    /// <summary>
    /// The rules the jobs rest on that need no server: URL names, shortened texts, translations,
    /// the compressed view state, the cryptor and the sequence settings.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void PrepareStringForUrl_KeepsLettersDigitsAndHyphens_MapsAccents_DropsTheRest()
        {
            // The double space becomes one hyphen, the accented e becomes a plain e, and the
            // exclamation mark is dropped.
            Assert.Equal("Cafe-Noir", WebHelper.PrepareStringForUrl("Café  Noir!"));
            // The percent sign is dropped while the spaces around it still turn into hyphens, so
            // "100% katoen" becomes "100-katoen".
            Assert.Equal("Jas-XL-100-katoen", WebHelper.PrepareStringForUrl("Jas XL 100% katoen"));
            // Every accented letter maps to its plain letter; the sharp s is expected to come out
            // as "b".
            Assert.Equal("aceinouyb", WebHelper.PrepareStringForUrl("àçëïñöüýß"));
            // A hyphen left at the end after the space is mapped is trimmed, so only "Parka"
            // remains.
            Assert.Equal("Parka", WebHelper.PrepareStringForUrl("Parka -"));
        }

        [Fact]
        public void GetMaxString_CutsLongTextWithEllipsis_KeepsShortText_EmptyForNothing()
        {
            // The limit counts the ellipsis: 3 letters plus 3 dots make exactly 6 characters.
            Assert.Equal("abc...", WebHelper.GetMaxString("abcdefgh", 6));
            // A text exactly at the limit is kept whole, with no dots.
            Assert.Equal("abcdef", WebHelper.GetMaxString("abcdef", 6));
            // Null input gives an empty string rather than null.
            Assert.Equal(string.Empty, WebHelper.GetMaxString(null, 6));
        }

        [Fact]
        public void GetSubTitle_GivesThePartBeforeTheSeparator_OfTheLanguage()
        {
            var list = new ArticleTranslationList
            {
                new ArticleTranslation { Id = 1, LanguageCode = "en", Description = "Parka", SubTitle = "Waterproof - winter" },
                new ArticleTranslation { Id = 1, LanguageCode = "nl", Description = "Parka", SubTitle = "Waterdicht" },
                new ArticleTranslation { Id = 1, LanguageCode = "de", Description = "Parka" }
            };

            // Only the part before " - " is returned, so "Waterproof - winter" gives "Waterproof".
            Assert.Equal("Waterproof", WebHelper.GetSubTitle("en", list));
            // A subtitle without the separator is returned whole.
            Assert.Equal("Waterdicht", WebHelper.GetSubTitle("nl", list));
            // A language with a translation but no subtitle, and a language with no translation at
            // all, both give an empty string.
            Assert.Equal(string.Empty, WebHelper.GetSubTitle("de", list));
            Assert.Equal(string.Empty, WebHelper.GetSubTitle("fr", list));
        }

        [Fact]
        public void GetDescription_GivesTheTranslation_OrTheDefault_OrBoth()
        {
            var translations = new TranslationList { new Translation { Id = 1, LanguageCode = "en", Description = "Jackets" } };
            var articleTranslations = new ArticleTranslationList { new ArticleTranslation { Id = 1, LanguageCode = "en", Description = "Parka" } };

            Assert.Equal("Jackets", WebHelper.GetDescription("en", translations, "JACKETS"));
            // With no translation for the language, the default text passed in is returned.
            Assert.Equal("JACKETS", WebHelper.GetDescription("nl", translations, "JACKETS"));
            // The last argument joins default and translation as "default - translation".
            Assert.Equal("JACKETS - Jackets", WebHelper.GetDescription("en", translations, "JACKETS", true));
            // The same overload rules hold for article translations.
            Assert.Equal("Parka", WebHelper.GetDescription("en", articleTranslations, "JK100"));
            Assert.Equal("JK100", WebHelper.GetDescription("nl", articleTranslations, "JK100"));
            Assert.Equal("JK100 - Parka", WebHelper.GetDescription("en", articleTranslations, "JK100", true));
        }

        [Fact]
        public void CompressAndDecompress_GiveBackTheViewStateBytes()
        {
            // The numbers 0 to 499 joined by commas repeat their digits, so the compressed form
            // must come out shorter.
            byte[] data = Encoding.UTF8.GetBytes(string.Join(",", Enumerable.Range(0, 500)));

            byte[] compressed = BasePage.Compress(data);

            Assert.True(compressed.Length < data.Length);
            Assert.Equal(data, BasePage.Decompress(compressed));
        }

        [Fact]
        public void EncryptAndDecrypt_GiveBackTheText_WithANewIVEachTime_AndNoKeyInTheOutput()
        {
            // Encrypting the same text twice must give different output because each call takes a
            // fresh IV.
            string first = Cryptor.Encrypt("buyer@acme.test|€ 12,50");
            string second = Cryptor.Encrypt("buyer@acme.test|€ 12,50");

            Assert.NotEqual(first, second);
            // The 8-byte IV and the 32 bytes of cipher text of the 24 bytes of text, nothing more.
            Assert.Equal(8 + 32, Convert.FromBase64String(first).Length);
            // Decryption reads the IV back from the front of the output, so both encryptions give
            // the original text.
            Assert.Equal("buyer@acme.test|€ 12,50", Cryptor.Decrypt(first));
            Assert.Equal("buyer@acme.test|€ 12,50", Cryptor.Decrypt(second));
        }

        [Fact]
        public void ScriptifyString_EscapesQuotesBackslashesAndLineBreaks()
        {
            // A quote, a backslash and a CR LF pair each become their escaped two-character form,
            // so the text can sit inside a single-quoted script string.
            Assert.Equal("It\\'s C:\\\\orders\\r\\nnext line", WebHelper.ScriptifyString("It's C:\\orders\r\nnext line"));
        }

        [Fact]
        public void SequenceSettings_NumberTheIdsInTheirOrder()
        {
            // Each tuple pairs a 1-based place with an id, in the order the setting lists the ids.
            Assert.Equal(new[] { Tuple.Create(1, 1), Tuple.Create(2, 2) }, Config.ProductGroupSequence);
            Assert.Equal(new[] { Tuple.Create(1, 3) }, Config.ProductGroupSequence2);
            // Id 3 is listed first, so it gets place 1.
            Assert.Equal(new[] { Tuple.Create(1, 3), Tuple.Create(2, 1), Tuple.Create(3, 2) }, Config.BrandSequence);
        }
    }
}
