/*
 * Drives the catalog, the article web services, the search handler, the product page, the iframe
 * pages and the image handler through a running site, using the Site helper. Assertions are made
 * on returned HTML, on JSON turned into objects, or on raw bytes. Most tests open a logged-in Site
 * in a using block, while the iframe and image tests use an anonymous one. Expected values come
 * from the seeded data: articles 1 to 4, their groups and brands, and project 1. The product-page
 * test writes PDF files into the web root and deletes them in a finally block, and the image test
 * clears stored resized copies before and after it runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Lanvatro.B2B.Ecommerce;
using Xunit;
using Services = Lanvatro.B2B.Ecommerce.Services;
using ArticleView = Lanvatro.B2B.UI.Article;

namespace Lanvatro.B2B.Tests
{
    /// <summary>
    /// Catalog, article services, search, product page, iframe pages and image handler, over HTTP
    /// against the started site.
    /// </summary>
    public class CatalogTests
    {
        /// <summary>
        /// Takes the first &lt;ul class="{list}"&gt;…&lt;/ul&gt; block, matched non-greedily and
        /// across lines, and returns each data-id value in document order. When no such list
        /// exists, Value is empty and the result is an empty list. Only the first block with that
        /// class is read.
        /// </summary>
        private static List<string> Ids(string html, string list)
        {
            string part = Regex.Match(html, "<ul class=\"" + list + "\">(.*?)</ul>", RegexOptions.Singleline).Value;
            // Cast<Match> is needed because MatchCollection only exposes the non-generic
            // IEnumerable in the .NET Framework.
            return Regex.Matches(part, "data-id=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void Catalog_ListsGroupsAndBrandsInTheConfiguredOrder_AndProjectsOnlyForACustomerWithProjects()
        {
            using (Site site = Site.LoggedIn())
            {
                string html = site.Page("/catalog.aspx?l=2&pg=2");
                // Each product-group item yields "id title"; the onclick pattern accepts any group
                // number.
                var groups = Regex.Matches(html, "<li data-id=\"(\\d+)\" class=\"pg\" onclick=\"showProducts\\(\\d+\\)\"><a>([^<]*)</a>")
                    .Cast<Match>().Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToList();
                // Group 0 comes first, followed by the configured order, which is not
                // alphabetical: Shirts would otherwise come before Trousers.
                Assert.Equal(new[] { "0 Alle artikelen", "1 Jackets", "2 Trousers", "3 Shirts" }, groups);
                // The brand ids are spread over two lists with the same class. Starting the
                // substring 10 characters into the first opening tag breaks that tag, so the
                // second Ids call finds the next list. Together the two calls must give 1, 2, 3.
                Assert.Equal(new[] { "1", "2", "3" }, Ids(html, "brands").Concat(Ids(html.Substring(html.IndexOf("<ul class=\"brands\">") + 10), "brands")));
                // Project id 0 sits beside the real projects; the data tests show that selecting 0
                // returns articles of all projects.
                Assert.Equal(new[] { "0", "1", "2" }, Ids(html, "projects"));
                Assert.Contains("HOSPITAL", html);
                // The pg=2 query value makes the page open group 2 on load.
                Assert.Contains("showProducts(2);", html);
            }
            // A customer without projects gets no project list at all, not an empty one.
            using (Site site = Site.LoggedIn("other@other.test", "secret2"))
                Assert.DoesNotContain("class=\"projects\"", site.Page("/catalog.aspx?l=1"));
        }

        [Fact]
        public void ArticleServices_FindByGroupBrandAndProject_AndDescribeInTheLanguage()
        {
            using (Site site = Site.LoggedIn())
            {
                List<ArticleView> jackets = site.Call<List<ArticleView>>("/Services/article.asmx/GetArticleList",
                    new { languageId = 2, productGroupId = 1, selectedBrandList = "", selectedProjectList = "" });
                Assert.Equal(new[] { "JK100", "JK400" }, jackets.Select(a => a.ArticleCode));
                ArticleView parka = jackets[0];
                // The parka has no stored image, so the view falls back to the no-image path.
                Assert.Equal(new[] { "Northwind", "Parka winter jacket", "Waterproof", "Winter jacket", "/images/no-image-available.jpg" },
                    new[] { parka.Brand, parka.Description, parka.SubTitle, parka.ArticleType, parka.Image });

                // Filter lists are comma-terminated ids; "2," leaves only the brand-2 jacket.
                Assert.Equal(new[] { "JK400" }, site.Call<List<ArticleView>>("/Services/article.asmx/GetArticleList",
                    new { languageId = 2, productGroupId = 1, selectedBrandList = "2,", selectedProjectList = "" }).Select(a => a.ArticleCode));
                // Group 0 means all groups, so only the project filter "1," applies; this call
                // returns bare ids.
                Assert.Equal(new[] { 1, 3 }, site.Call<List<int>>("/Services/article.asmx/GetArticleListIds",
                    new { languageId = 2, productGroupId = 0, selectedBrandList = "", selectedProjectList = "1," }));

                // The results keep the order of idList, "2,1", which puts the trousers before the
                // parka.
                List<ArticleView> byIds = site.Call<List<ArticleView>>("/Services/article.asmx/GetArticleListByIdList",
                    new { languageId = 1, idList = "2,1", selectedBrandList = "", selectedProjectList = "" });
                Assert.Equal(new[] { "Cargo werkbroek", "Parka winterjas" }, byIds.Select(a => a.Description));
            }
        }

        [Fact]
        public void Search_SuggestsArticleCodes_WithTheIdsToOpen()
        {
            using (Site site = Site.LoggedIn())
            {
                HttpResponseMessage response = site.Get("/search.ashx?query=jk");
                Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
                // suggestions and data are parallel arrays: data[i] is the article id to open for
                // suggestions[i], so JK100 maps to 1 and JK400 to 4.
                var result = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<UI.AutoComplete>(response.Content.ReadAsStringAsync().Result);
                Assert.Equal("jk", result.query);
                Assert.Equal(new[] { "JK100", "JK400" }, result.suggestions);
                Assert.Equal(new[] { "1", "4" }, result.data);

                string accented = site.Get("/search.ashx?query=" + System.Uri.EscapeDataString("café")).Content.ReadAsStringAsync().Result;
                // The raw body is compared exactly, so the accented query must come back unescaped
                // and the empty arrays must serialize as [].
                Assert.Equal("{\"query\":\"café\",\"suggestions\":[],\"data\":[]}", accented);
            }
        }

        [Fact]
        public void ProductPage_GroupsSizesByPrice_WithStockClasses_NormsScopesInfoDocumentsAndTheChosenProject()
        {
            // The language document carries an _en suffix, while the conformity document is named
            // by article code only.
            string pdf = Path.Combine(Site.WebRoot, "pdf", "JK100_en.pdf");
            string conform = Path.Combine(Site.WebRoot, "pdfConform", "JK100.pdf");
            using (Site site = Site.LoggedIn())
            {
                // The finally block deletes both files even when an assertion fails, so they
                // cannot leak into other tests.
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(pdf));
                    Directory.CreateDirectory(Path.GetDirectoryName(conform));
                    File.WriteAllText(pdf, "%PDF-1.4");
                    File.WriteAllText(conform, "%PDF-1.4");
                    // This call is made only for its effect: the project filter chosen here is
                    // what the product page then shows as the chosen project (HOSPITAL,
                    // ProjectIdValue 1).
                    site.Call<List<int>>("/Services/article.asmx/GetArticleListIds", new { languageId = 2, productGroupId = 0, selectedBrandList = "", selectedProjectList = "1," });

                    string html = site.Page("/product.aspx?p=1&l=2");

                    // Only the markup before the legend is scanned, so the legend's sample stock
                    // spans are ignored. A price span yields its amount, and an inventory span
                    // yields "size:class", so each price is followed by the sizes sold at it.
                    var sizes = Regex.Matches(html.Substring(0, html.IndexOf("class=\"legend\"")), "<span class=\"price\">&euro; ([\\d.]+)</span>|class=\"inventory ([a-z-]+)\"></span>\\s*(\\w+)")
                        .Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value + ":" + m.Groups[2].Value);
                    // Sizes that share a price sit under a single price heading: S, M and L at
                    // 49.5, XL at 54 and MTW at 60.
                    Assert.Equal(new[] { "49.5", "S:out-of-stock", "M:limited-stock", "L:full-stock", "54", "XL:limited-stock", "60", "MTW:out-of-stock" }, sizes);
                    // XL's data-key 4 is the size-article id that the cart calls use for XL at 54.
                    Assert.Contains("data-name=\"XL\" data-price=\"54\" data-key=\"4\"", html);
                    Assert.Contains("<h2>Northwind</h2>", html);
                    Assert.Contains("<li>Protection against rain</li><li>High visibility</li>", html);
                    Assert.Contains("<li>Outdoor work</li>", html);
                    // Line breaks in the stored info text are rendered as <br />.
                    Assert.Contains("Machine wash 40<br />Do not tumble dry", html);
                    // Both links show the article code plus .pdf, whichever folder the file sits
                    // in.
                    Assert.Contains("<a href=\"/pdf/JK100_en.pdf\" target=\"_blank\">JK100.pdf</a>", html);
                    Assert.Contains("<a href=\"/pdfConform/JK100.pdf\" target=\"_blank\">JK100.pdf</a>", html);
                    Assert.Contains("<strong>HOSPITAL</strong>", html);
                    Assert.Contains("Hospital parka<br />with name tag", html);
                    Assert.Contains("id=\"ProjectIdValue\" name=\"ctl00$ContentPlaceHolder1$Product$ProjectIdValue\" value=\"1\"", html);
                    Assert.DoesNotContain("id=\"IncludeLogo\"", html);
                    Assert.Contains("onclick=\"return addToCart();\"", html);

                    string trousers = site.Page("/product.aspx?p=2&l=2");
                    // Removing CR makes the match independent of line endings. The whitespace
                    // between the span and the size is part of the expected markup.
                    Assert.Contains("inventory limited-stock\"></span>\n                                        50", trousers.Replace("\r", ""));
                    // The trousers have no document files, so no link appears.
                    Assert.DoesNotContain("JK100.pdf", trousers);
                }
                finally
                {
                    File.Delete(pdf);
                    File.Delete(conform);
                }
            }
        }

        [Fact]
        public void IframePages_ShowCatalogAndProductToAnAnonymousVisitor_WithTheMeasurementsInsteadOfOrdering()
        {
            // No login is done here, so the iframe pages and the article service must work without
            // a session.
            using (var site = new Site())
            {
                string catalog = site.Page("/iframe/catalog.aspx?l=2&pg=1");
                Assert.Contains("showProducts(1);", catalog);
                Assert.Contains("isIframe: true", catalog);
                Assert.DoesNotContain("class=\"projects\"", catalog);
                Assert.Equal(new[] { "JK100", "JK400" }, site.Call<List<ArticleView>>("/Services/article.asmx/GetArticleList",
                    new { languageId = 2, productGroupId = 1, selectedBrandList = "", selectedProjectList = "" }).Select(a => a.ArticleCode));

                string product = site.Page("/iframe/product.aspx?p=1&l=2");
                Assert.Contains("Parka winter jacket", product);
                // Without data-key inputs and addToCart, the page offers nothing to order.
                Assert.DoesNotContain("data-key", product);
                Assert.DoesNotContain("addToCart", product);
                // The back link returns to the iframe catalog with the article's own group (pg=1)
                // and the current language.
                Assert.Contains("window.location='/iframe/catalog.aspx?l=2&pg=1'", product);

                // Measurements show a single size as is (M) and otherwise as first and last size,
                // e.g. "48 - 50". The parka's five sizes render as "S - XL (MTW)", with MTW kept
                // apart in parentheses.
                var measurements = new[] { 3, 2, 4, 1 }.Select(id =>
                    Regex.Match(site.Page("/iframe/product.aspx?p=" + id + "&l=2"), "<dt>Sizes</dt>\\s*<dd>([^<]*)</dd>").Groups[1].Value);
                Assert.Equal(new[] { "M", "48 - 50", "S - L", "S - XL (MTW)" }, measurements);
            }
        }

        [Fact]
        public void ImageHandler_ResizesWithinTheAskedSizeOnce_ThenServesTheStoredCopy()
        {
            // With no stored copies, the first request has to resize the original.
            Services.Image.CleanWebImages();
            using (var site = new Site())
            {
                HttpResponseMessage first = site.Get("/img/100/60/2/1/parka.jpg");
                Assert.Equal(HttpStatusCode.OK, first.StatusCode);
                Assert.Equal("image/jpeg", first.Content.Headers.ContentType.MediaType);
                using (var image = System.Drawing.Image.FromStream(first.Content.ReadAsStreamAsync().Result))
                {
                    // The image is scaled to fit inside 100×60 while keeping its proportions. An
                    // original with a 4:3 ratio is limited by height: it reaches 60 high and 80
                    // wide, which stays under 100.
                    Assert.Equal(80, image.Width);
                    Assert.Equal(60, image.Height);
                }
                // The handler has stored its resized copy.
                Assert.True(Services.Image.GetWebImage(100, 60, Enums.eImageType.Product, 1).Resized);

                // Overwriting the stored copy with three bytes proves that the second request
                // serves the stored bytes instead of resizing again.
                Services.Image.InsertWebImage(100, 60, Enums.eImageType.Product, 1, new byte[] { 1, 2, 3 });
                Assert.Equal(new byte[] { 1, 2, 3 }, site.Get("/img/100/60/2/1/parka.jpg").Content.ReadAsByteArrayAsync().Result);
            }
            // This clean-up keeps the stored copies from affecting the image tests in DataTests.
            Services.Image.CleanWebImages();
        }
    }
}
