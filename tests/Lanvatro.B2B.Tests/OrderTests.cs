/*
 * Exercises the cart and order flow through the order web service and pages, with some setup done
 * directly through Services.WebOrder. Carts persist in the shared database, so tests empty the
 * current cart of the login first. Placing an order through the page is checked against the stored
 * order, the two mails the test SMTP server received through Site.Mails, the uploaded file under
 * App_Data/orders/{number}, and the emptied cart. Expected amounts follow from the seeded prices
 * and the first customer's 10 percent discount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.UI;
using Xunit;
using Services = Lanvatro.B2B.Ecommerce.Services;

namespace Lanvatro.B2B.Tests
{
    /// <summary>
    /// Cart services, cart page and placing an order, order list and order popup, with the mails
    /// the SMTP server of the start received, over HTTP against the started site.
    /// </summary>
    public class OrderTests
    {
        /// <summary>
        /// Deletion works per article, so each distinct article id in the current cart is deleted
        /// once.
        /// </summary>
        private static void EmptyCart(int customerLoginId)
        {
            WebOrder current = Services.WebOrder.GetCurrent(customerLoginId);
            foreach (int articleId in Services.WebOrder.GetItems(current.WebOrderId).Select(l => l.ArticleID).Distinct())
                Services.WebOrder.DeleteItems(current.WebOrderId, articleId);
        }

        /// <summary>
        /// sizeQuantity holds "sizeArticleId|quantity|price" entries, each ending in a comma;
        /// projectId 0 means no project.
        /// </summary>
        private static void AddToBasket(Site site, int articleId, string sizeQuantity, bool includeLogo, int projectId)
        {
            Assert.True(site.Call<bool>("/Services/order.asmx/AddToBasket", new { languageId = 2, articleId, sizeQuantity, includeLogo, projectId }));
        }

        /// <summary>
        /// Returns the cart caption, whose count appears in the assertions as "My cart (n)".
        /// </summary>
        private static string CartValue(Site site)
        {
            return site.Call<string>("/Services/order.asmx/GetCartValue", new { languageId = 2 });
        }

        /// <summary>
        /// Places an order of the parka (S x2, XL x1, with logo, under the project) and the trousers
        /// (48 x1) as the order page does; its id and number.
        /// </summary>
        private static Tuple<int, string> PlaceOrder(int customerLoginId, int customerId, int addressId, int projectId, string reference)
        {
            // Example for customer 1: the parka costs 2 × 49.5 + 54 = 153 and the trousers 35, for
            // a total of 188. The discount is 18.8, leaving 169.2. Save has to come before
            // CreateOrder so that login, customer and address are set on the order.
            EmptyCart(customerLoginId);
            WebOrder current = Services.WebOrder.GetCurrent(customerLoginId);
            Services.WebOrder.SaveOrderLine(current.WebOrderId, 1, new List<SizeItem>
            {
                new SizeItem { SizeArticleId = 1, Quantity = 2, Price = 49.5m },
                new SizeItem { SizeArticleId = 4, Quantity = 1, Price = 54m }
            }, true, projectId);
            Services.WebOrder.SaveOrderLine(current.WebOrderId, 2, new List<SizeItem> { new SizeItem { SizeArticleId = 6, Quantity = 1, Price = 35m } }, false, 0);
            Services.WebOrder.Save(current.WebOrderId, customerLoginId, customerId, addressId);
            return Services.WebOrder.CreateOrder(current.WebOrderId, reference, string.Empty);
        }

        [Fact]
        public void CartServices_AddCountListDeleteAndFinish()
        {
            EmptyCart(1);
            using (Site site = Site.LoggedIn())
            {
                // The count goes by article and project: parka/none, trousers/1 and parka/1 make
                // 3. Deleting the trousers leaves 2.
                AddToBasket(site, 1, "1|2|49.5,4|1|54,", true, 0);
                AddToBasket(site, 2, "6|3|35,", false, 1);
                AddToBasket(site, 1, "2|1|49.5,", false, 1);
                Assert.Equal("My cart (3)", CartValue(site));

                // GetCart groups by article alone, so the parka shows S, XL and M together. Its
                // price is 2 × 49.5 + 54 + 49.5 = 202.5, and the trousers cost 3 × 35 = 105.
                List<OrderItem> cart = site.Call<List<OrderItem>>("/Services/order.asmx/GetCart", new { languageId = 2 });
                Assert.Equal(new[] { "Parka winter jacket", "Cargo work trousers" }, cart.Select(i => i.ArticleName));
                Assert.Equal("<table><tr><td>S</td><td>XL</td><td>M</td></tr><tr><td>2</td><td>1</td><td>1</td></tr></table>", cart[0].Sizes);
                Assert.Equal(new[] { "&euro; 202.5", "&euro; 105" }, cart.Select(i => i.Price));

                Assert.True(site.Call<bool>("/Services/order.asmx/DeleteCartLine", new { languageId = 2, articleId = 2 }));
                Assert.Equal("My cart (2)", CartValue(site));

                // FinishCart only stores the delivery address on the current cart; the cart stays
                // current.
                Assert.True(site.Call<bool>("/Services/order.asmx/FinishCart", new { languageId = 2, deliveryAddressId = 2 }));
                Assert.Equal(2, Services.WebOrder.GetCurrent(1).CustomerDeliveryAddressId);
            }
        }

        [Fact]
        public void CartPage_ShowsARowPerArticleAndProject_WithTotalsDiscountAndAddresses()
        {
            EmptyCart(1);
            using (Site site = Site.LoggedIn())
            {
                // The page shows one row per article and project, with the project name in
                // parentheses. Totals are 153 + 105 = 258, the 10 percent discount is 25.8, and
                // the net is 232.2.
                AddToBasket(site, 1, "1|2|49.5,4|1|54,", true, 0);
                AddToBasket(site, 2, "6|3|35,", false, 1);

                string html = site.Page("/order.aspx?l=2").Replace("\r", "");

                Assert.Equal(new[] { "Parka winter jacket", "Cargo work trousers (HOSPITAL)" },
                    Regex.Matches(html, "<span class=\"order-description\">([^<]*)</span>").Cast<Match>().Select(m => m.Groups[1].Value));
                Assert.Contains("<strong>S</strong> (x2), <strong>XL</strong> (x1)</span>", html);
                // The logo text appears only on the line saved with includeLogo; the trousers give
                // an empty span.
                Assert.Equal(new[] { "Inclusief logo", "" },
                    Regex.Matches(html, "<span class=\"order-logo\">([^<]*)</span>").Cast<Match>().Select(m => m.Groups[1].Value));
                Assert.Equal(new[] { "&euro; 153", "&euro; 105", "&euro; 258", "- &euro; 25.8", "&euro; 232.2" },
                    Regex.Matches(html, "<td class=\"price\">([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
                Assert.Contains("<option value=\"1\">Acme Workwear Warehouse</option>", html);
                Assert.Contains("<option value=\"2\">Acme Workwear Building site</option>", html);
                Assert.Contains("onclick=\"deleteCartLine(2)\"", html);
            }

            // The second customer has no discount, so only 2 × 25 = 50 is shown and the discount
            // row is left out.
            EmptyCart(2);
            using (Site site = Site.LoggedIn("other@other.test", "secret2"))
            {
                Assert.Contains("Your cart is empty.", site.Page("/order.aspx?l=2"));
                AddToBasket(site, 3, "8|2|25,", false, 0);
                string html = site.Page("/order.aspx?l=2");
                Assert.Contains("<td class=\"price\">&euro; 50</td>", html);
                Assert.DoesNotContain("class=\"discount\"", html);
            }
        }

        [Fact]
        public void PlacingAnOrder_GivesItsNumber_SendsBothMails_SavesTheFile_AndEmptiesTheCart()
        {
            EmptyCart(1);
            using (Site site = Site.LoggedIn())
            {
                AddToBasket(site, 1, "1|2|49.5,4|1|54,", true, 0);
                AddToBasket(site, 2, "6|3|35,", false, 1);
                // A random reference makes this order the only match among the orders stored in
                // the database.
                string reference = "PO-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                string cart = site.Page("/order.aspx?l=2");

                HttpResponseMessage posted = site.PostBack("/order.aspx?l=2", cart, new Dictionary<string, string>
                {
                    { "ctl00$ContentPlaceHolder1$DeliveryAddress", "2" },
                    { "ctl00$ContentPlaceHolder1$Reference", reference },
                    { "ctl00$ContentPlaceHolder1$Order", "Place order" }
                }, "ctl00$ContentPlaceHolder1$OrderFile", "spec.txt", new byte[] { 0x73, 0x70, 0x65, 0x63 });
                string html = posted.Content.ReadAsStringAsync().Result;
                Assert.Equal(HttpStatusCode.OK, posted.StatusCode);

                WebOrder order = Services.WebOrder.Get(0, 1, Enums.eBool.Yes, Enums.eBool.No).Single(o => o.Reference == reference);
                Assert.Equal(258m, order.TotalPrice);
                Assert.Equal(25.8m, order.DiscountPrice);
                Assert.Equal(2, order.CustomerDeliveryAddressId);
                // The result page links the new order number to its popup.
                Assert.Contains(string.Format("<a href=\"/popup/order.aspx?oid={0}&l=2\" class=\"iframe\">{1}</a>", order.WebOrderId, order.OrderNumber), html);
                Assert.Contains(string.Format("<a href=\"/popup/order.aspx?oid={0}&l=2&print=1\" class=\"iframe\">", order.WebOrderId), html);

                // Mails are found by subject. The confirmation is keyed on the web order id and
                // goes to the customer's order address; the other mail is keyed on the order
                // number and goes to the login user.
                string confirmation = Site.Mails("New B2B order " + order.WebOrderId).Single();
                Assert.Contains("To: orders@acme.test", confirmation);
                string mail = Site.Mails("B2B order " + order.OrderNumber).Single();
                Assert.Contains("To: buyer@acme.test", mail);
                Assert.Contains("<h2>Order " + order.OrderNumber + "</h2>", mail);
                Assert.Contains("Delivery address Acme Workwear Building site", mail);
                // The mail uses a different article title from the cart page, and it writes a
                // comma after every size.
                Assert.Contains("<span class=\"order-description\">Parka Navy</span><span class=\"order-size-list\"> <strong>S</strong> (x2), <strong>XL</strong> (x1), </span>", mail);
                Assert.Contains("<span class=\"order-description\">Cargo Black</span>", mail);
                Assert.Contains("&euro; 258<", mail);
                Assert.Contains("- &euro; 25.8<", mail);
                Assert.Contains("&euro; 232.2<", mail);

                // The upload is saved in a folder named after the order number.
                Assert.Equal("spec", File.ReadAllText(Path.Combine(Site.WebRoot, "App_Data", "orders", order.OrderNumber, "spec.txt")));
                Assert.Equal("My cart (0)", CartValue(site));
            }
        }

        [Fact]
        public void OrderList_ShowsThePlacedOrdersOfTheCustomer_AndDeletesOneLogically()
        {
            Tuple<int, string> order = PlaceOrder(1, 1, 1, 0, "LIST");
            // The second order belongs to another login, customer and address, so it must not
            // appear in customer 1's list.
            Tuple<int, string> other = PlaceOrder(2, 2, 3, 0, "OTHER");
            using (Site site = Site.LoggedIn())
            {
                string html = site.Page("/orderlist.aspx?l=2");
                // This isolates the table row of this order through its showOrder call.
                string row = Regex.Match(html, "<tr>\\s*<td[^>]*onclick=\"showOrder\\(" + order.Item1 + "\\)\".*?</tr>", RegexOptions.Singleline).Value;
                Assert.Contains(">" + order.Item2 + "</td>", row);
                Assert.Matches(">" + DateTime.Now.ToString("dd/MM/yyyy") + " \\d\\d:\\d\\d:\\d\\d</td>", row);
                Assert.Contains(">Acme Workwear Warehouse</td>", row);
                // The list shows the net amount, 188 − 18.8 = 169.2.
                Assert.Contains(">&euro; 169.2</td>", row);
                Assert.Contains("onclick=\"LogicalDeleteOrder('Logisch verwijderen','Wenst u de bestelling te verwijderen uit deze lijst? "
                    + "De bestelling zal blijven bestaan, maar niet meer getoond worden!'," + order.Item1 + ",2)\"", row);
                Assert.Contains("href=\"/popup/order.aspx?oid=" + order.Item1 + "&l=2&print=1\"", row);
                Assert.DoesNotContain("showOrder(" + other.Item1 + ")", html);
                // An order from the seeded data, with a fixed timestamp, is listed as well.
                Assert.Contains(">02/03/2026 15:04:05</td>", html);

                site.Page("/orderlist.aspx?action=delete&id=" + other.Item1 + "&l=2");
                // The delete action returns the list page without the deleted order.
                Assert.DoesNotContain("showOrder(" + order.Item1 + ")", site.Page("/orderlist.aspx?action=delete&id=" + order.Item1 + "&l=2"));
                Assert.Contains(Services.WebOrder.Get(0, 2, Enums.eBool.Yes, Enums.eBool.No), o => o.WebOrderId == other.Item1);
            }
        }

        [Fact]
        public void OrderPopup_ShowsLinesTotalsAddressAndReference_ThePrintHeaderOnRequest_And401ForAnotherCustomer()
        {
            // Address 2 and project 1: the parka line is shown under the HOSPITAL project.
            Tuple<int, string> order = PlaceOrder(1, 1, 2, 1, "REF-POPUP");
            using (Site site = Site.LoggedIn())
            {
                string html = site.Page("/popup/order.aspx?oid=" + order.Item1 + "&l=2");
                Assert.Equal(new[] { "Parka winter jacket (HOSPITAL)", "Cargo work trousers" },
                    Regex.Matches(html, "<span class=\"order-description\">([^<]*)</span>").Cast<Match>().Select(m => m.Groups[1].Value));
                Assert.Contains("<span class=\"order-logo\">Inclusief logo</span>", html);
                // The rows show parka 153, trousers 35, total 188, discount 18.8 and net 169.2.
                Assert.Equal(new[] { "&euro; 153", "&euro; 35", "&euro; 188", "- &euro; 18.8", "&euro; 169.2" },
                    Regex.Matches(html, "<td class=\"price\">([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
                Assert.Contains("Acme Workwear Building site", html);
                Assert.Contains("REF-POPUP", html);
                Assert.DoesNotContain("print-header", html);
                Assert.DoesNotContain("window.print()", html);

                // print=1 adds the print heading and the window.print() call.
                string print = site.Page("/popup/order.aspx?oid=" + order.Item1 + "&l=2&print=1");
                Assert.Contains("Order&nbsp;" + order.Item2 + "</h2>", print);
                Assert.Contains("window.print()", print);
            }
            // Another customer opening this order gets 401 instead of the page.
            using (Site other = Site.LoggedIn("other@other.test", "secret2"))
                Assert.Equal(HttpStatusCode.Unauthorized, other.Get("/popup/order.aspx?oid=" + order.Item1 + "&l=2").StatusCode);
        }
    }
}
