/*
 * Drives the running site over HTTP through the Site helper: pages are fetched as text or as raw
 * responses, posts go to the logon service, and the asserts match exact fragments of HTML, cookie
 * headers and redirect locations. Most tests open their own Site in a using block, so the cookies
 * of one test do not reach the next. The cache test changes stored wording and images through the
 * services and restores them in a finally block, since later tests rely on the original Dutch
 * title.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Domain;
using Xunit;
using Services = Lanvatro.B2B.Ecommerce.Services;

namespace Lanvatro.B2B.Tests
{
    /// <summary>
    /// Log in and out, the guard of the shop pages, the menu, the wording per language, the DForce
    /// host and the clearing of the cache, over HTTP against the started site.
    /// </summary>
    public class WebSiteTests
    {
        [Fact]
        public void LogIn_SetsTheRememberMeCookies_AndLandsOnTheCatalogThroughLoginAndDefault()
        {
            using (var site = new Site())
            {
                // The language list on the login page comes with ids 1 and 2, the same ids the
                // logon post and the l parameter use.
                string login = site.Page("/login.aspx");
                Assert.Contains("<option value=\"1\">Nederlands</option>", login);
                Assert.Contains("<option value=\"2\">English</option>", login);

                HttpResponseMessage logon = site.Post("/login.asmx/TryLogon", new StringContent(
                    "{\"login\":\"buyer@acme.test\",\"password\":\"secret\",\"languageId\":2,\"rememberMe\":true}", Encoding.UTF8, "application/json"));
                // The logon service answers with the URL the browser should go to next, not with a
                // redirect.
                Assert.Contains("/login.aspx?l=2&action=login", logon.Content.ReadAsStringAsync().Result);
                string cookies = string.Join("\n", logon.Headers.GetValues("Set-Cookie"));
                // With rememberMe true, the login name and the language id are both stored as
                // cookies.
                Assert.Contains("COOKIES:CUSTOMERLOGIN=buyer@acme.test", cookies);
                Assert.Contains("COOKIES:LANGUAGEID=2", cookies);

                // Each hop is fetched separately so every redirect target is checked: login, then
                // default, then the catalog with ct=your.
                Assert.Equal("/default.aspx?l=2", site.Get("/login.aspx?l=2&action=login").Headers.Location.OriginalString);
                Assert.Equal("/catalog.aspx?l=2&ct=your", site.Get("/default.aspx?l=2").Headers.Location.OriginalString);
                string catalog = site.Page("/catalog.aspx?l=2&ct=your");
                // The menu marks only the catalog as active and keeps the language id in every
                // link.
                Assert.Contains("id=\"Catalog\" class=\"active\" href=\"/catalog.aspx?l=2\"", catalog);
                Assert.Contains("id=\"OrderList\" href=\"/orderlist.aspx?l=2\"", catalog);
                Assert.Contains("id=\"Cart\" href=\"/order.aspx?l=2\"", catalog);
                Assert.Contains("id=\"LogOut\" href=\"javascript:logOut();\"", catalog);

                // A new visit to the login page fills in the name, the tick box and the language
                // from the cookies set above.
                string remembered = site.Page("/login.aspx");
                Assert.Contains("value=\"buyer@acme.test\" name=\"ctl00$ContentPlaceHolder1$UserName\"", remembered);
                Assert.Contains("id=\"RememberMe\" type=\"checkbox\" name=\"ctl00$ContentPlaceHolder1$RememberMe\" checked=\"checked\"", remembered);
                Assert.Contains("<option selected=\"selected\" value=\"2\">English</option>", remembered);

                HttpResponseMessage forget = site.Post("/login.asmx/TryLogon", new StringContent(
                    "{\"login\":\"buyer@acme.test\",\"password\":\"secret\",\"languageId\":2,\"rememberMe\":false}", Encoding.UTF8, "application/json"));
                // With rememberMe false, both remember-me cookies are sent again with an expiry,
                // and the count below allows no others with that prefix.
                Assert.All(forget.Headers.GetValues("Set-Cookie").Where(c => c.StartsWith("COOKIES:")), c => Assert.Contains("expires=", c));
                Assert.Equal(2, forget.Headers.GetValues("Set-Cookie").Count(c => c.StartsWith("COOKIES:")));
            }
        }

        [Fact]
        public void LogIn_WrongPasswordAndUnknownUser_EachGetTheirOwnMessage()
        {
            using (var site = new Site())
            {
                // An existing user with a wrong password and an unknown user must get different
                // messages.
                UI.LoginStatus wrong = site.TryLogon("buyer@acme.test", "nope");
                UI.LoginStatus unknown = site.TryLogon("nobody@acme.test", "secret");

                Assert.True(wrong.Failed);
                Assert.True(unknown.Failed);
                Assert.Equal("Invalid password!", wrong.Message);
                Assert.Equal("Invalid username!", unknown.Message);
                // Neither failed logon starts a session, so the catalog still answers with a
                // redirect.
                Assert.Equal(HttpStatusCode.Found, site.Get("/catalog.aspx?l=2").StatusCode);
            }
        }

        [Fact]
        public void ShopPages_SendAnAnonymousVisitorToTheLoginPage()
        {
            using (var site = new Site())
            {
                // The product, order and order list pages are guarded like the catalog, with or
                // without a language parameter.
                foreach (string page in new[] { "/catalog.aspx?l=2", "/product.aspx?p=1", "/order.aspx", "/orderlist.aspx" })
                {
                    HttpResponseMessage response = site.Get(page);
                    Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                    // Only the end of the location is checked, so the guard may send an absolute
                    // or a relative URL.
                    Assert.EndsWith("/login.aspx", response.Headers.Location.OriginalString);
                }
            }
        }

        [Fact]
        public void LogOut_EndsTheSession()
        {
            using (Site site = Site.LoggedIn())
            {
                // The catalog is loaded first so the session is known to be active before logging
                // out.
                site.Page("/catalog.aspx?l=2");
                // The page returned after logout must no longer show the logout link of a
                // signed-in menu.
                Assert.DoesNotContain("id=\"LogOut\"", site.Page("/login.aspx?action=logout"));
                Assert.Equal(HttpStatusCode.Found, site.Get("/catalog.aspx?l=2").StatusCode);
            }
        }

        [Fact]
        public void Wording_FollowsTheLanguage_AndAMissingCodeIsAddedForEveryLanguage()
        {
            using (var site = new Site())
            {
                // Language 1 shows the Dutch heading and language 2 the English one.
                Assert.Contains("<h1>Aanmelden</h1>", site.Page("/login.aspx?l=1"));
                string english = site.Page("/login.aspx?l=2");
                Assert.Contains("<h1>Log in</h1>", english);
                Assert.Contains(">User name</label>", english);

                // Asking for a code with no stored wording must add it for both languages, each
                // with the text the page showed.
                LiteralList literals = Services.Literal.GetLiteralList();
                Assert.Equal(new[] { 1, 2 }, literals.Where(l => l.Code == "login.username").Select(l => l.LanguageId).OrderBy(id => id));
                Assert.All(literals.Where(l => l.Code == "login.username"), l => Assert.Equal("User name", l.Value));
            }
        }

        [Fact]
        public void DForceHost_GetsTheDForceStylesAndLogo()
        {
            // A site started on the second host name must serve that host's style sheets and logo.
            using (var site = new Site("dforce.localhost:8080"))
            {
                string page = site.Page("/login.aspx");
                Assert.Contains("href=\"/Styles/dforce.css?20130613\"", page);
                Assert.Contains("href=\"/Styles/dforce.jquery.alerts.css\"", page);
                Assert.Contains("src=\"/images/DFORCE_logoDEF_baseline.jpg\"", page);
            }
            // The default host keeps the main style sheet.
            using (var site = new Site())
                Assert.Contains("href=\"/Styles/main.css\"", site.Page("/login.aspx"));
        }

        [Fact]
        public void ClearCache_DropsTheCachedWordingAndTheResizedImages()
        {
            // The literal is read before the site starts so the finally block can put back its
            // original value.
            Literal title = Services.Literal.GetLiteralList().Single(l => l.Code == "login.title" && l.LanguageId == 1);
            using (var site = new Site())
            {
                try
                {
                    site.Page("/login.aspx?l=1");
                    title.Value = "Inloggen";
                    Services.Literal.UpdateLiteral(title);
                    Services.Image.InsertWebImage(55, 55, Enums.eImageType.Product, 1, new byte[] { 9 });
                    // The changed title is not shown yet because the wording is served from the
                    // cache.
                    Assert.Contains("<h1>Aanmelden</h1>", site.Page("/login.aspx?l=1"));

                    // After the cache is cleared, the next page must read the new title.
                    site.Page("/admin/clearcache.aspx");

                    Assert.Contains("<h1>Inloggen</h1>", site.Page("/login.aspx?l=1"));
                    // Clearing the cache is also expected to leave the stored 55 by 55 image with
                    // Resized false.
                    Assert.False(Services.Image.GetWebImage(55, 55, Enums.eImageType.Product, 1).Resized);
                }
                finally
                {
                    // The title is set back and the cache cleared again so later tests see the
                    // original wording.
                    title.Value = "Aanmelden";
                    Services.Literal.UpdateLiteral(title);
                    site.Page("/admin/clearcache.aspx");
                }
            }
        }
    }
}
