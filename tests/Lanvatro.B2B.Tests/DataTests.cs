/*
 * Calls the Services layer directly, without HTTP, against the seeded databases. It checks login,
 * the mapping of article data, search filters, the order lifecycle, literals, web images and error
 * handling. The assembly attribute turns off parallel runs for every test class in this assembly,
 * because they share one database and change carts, orders, literals and stored images. Filter
 * arguments are comma-terminated id lists, and an empty string means no filter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Domain;
using Xunit;
using Services = Lanvatro.B2B.Ecommerce.Services;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvatro.B2B.Tests
{
    /// <summary>
    /// The data calls, through the Services classes the pages use, against the SQL Server stand-in
    /// and PostgreSQL loaded with tests/data/shop.sql (scripts/test.sh starts them).
    /// </summary>
    public class DataTests
    {
        [Fact]
        public void ValidLogin_TellsSuccessUnknownUserAndWrongPassword()
        {
            int loginId = 0;
            Assert.Equal(Enums.eLoginStatus.Success, Services.Customer.ValidLogin(ref loginId, "Buyer@Acme.test", "secret"));
            Assert.Equal(1, loginId);

            int unknown = 0;
            Assert.Equal(Enums.eLoginStatus.InvalidUserName, Services.Customer.ValidLogin(ref unknown, "nobody@acme.test", "secret"));
            int wrong = 0;
            Assert.Equal(Enums.eLoginStatus.InvalidPassword, Services.Customer.ValidLogin(ref wrong, "buyer@acme.test", "Secret"));
            // On failure, the ref value is left at 0.
            Assert.Equal(0, wrong);

            // GetCustomer takes the login id, while GetEmailAddress takes the customer id. The
            // order address it returns differs from the login name.
            Customer customer = Services.Customer.GetCustomer(loginId);
            Assert.Equal("Acme Workwear", customer.Name);
            Assert.Equal(10m, customer.Discount);
            Assert.Equal("orders@acme.test", Services.Customer.GetEmailAddress(customer.CustomerId));
        }

        [Fact]
        public void GetArticleList_MapsAllEightResultSets_InTheOrderOfTheIds()
        {
            // Ids are passed as 2,1 with language 1, no brand filter and project "1,". The list
            // keeps the order of the ids passed in, and the project brings in its own general
            // text.
            ArticleList articles = Services.Article.GetArticleList(new List<int> { 2, 1 }, 1, string.Empty, "1,");

            Assert.Equal(new[] { 2, 1 }, articles.Select(a => a.ArticleId));
            Article parka = articles[1];
            Assert.Equal("JK100", parka.ArticleCode);
            Assert.Equal("Northwind", parka.Brand.BrandTitle);
            // The project text keeps its newline; the product page renders it as <br />.
            Assert.Equal("Hospital parka\nwith name tag", parka.GeneralText);
            Assert.Equal("Machine wash 40\nDo not tumble dry", parka.Info);
            // Description lists hold every language, whatever language was asked for, so the test
            // picks "en".
            Assert.Equal("Waterproof - winter", parka.DescriptionList.Single(d => d.LanguageCode == "en").SubTitle);
            Assert.Equal(new[] { "S", "M", "L", "XL", "MTW" }, parka.ArticleSizeList.Select(s => s.SizeName));
            Assert.Equal(49.5m, parka.ArticleSizeList[0].Price);
            Assert.Equal(2, parka.ArticleSizeList[0].Inventory);
            Assert.Equal(new[] { "EN343", "EN471" }, parka.NormList.Select(n => n.Code));
            Assert.Equal("Protection against rain", parka.NormList[0].DescriptionList.Single(d => d.LanguageCode == "en").Description);
            Assert.Equal("Outdoor work", parka.ScopeList.Single().DescriptionList.Single(d => d.LanguageCode == "en").Description);
            Assert.Equal("Winter jacket", parka.TypeDescriptionList.Single(d => d.LanguageCode == "en").Description);
            Assert.Equal("Cargo", articles[0].Model);
            Assert.Equal(35m, articles[0].ArticleSizeList[0].Price);
            // An article loaded without any project filter still gets its brand mapped.
            Assert.Equal(2, Services.Article.GetArticleList(new List<int> { 4 }, 1, string.Empty, string.Empty).Single().Brand.BrandId);
        }

        [Fact]
        public void SearchArticleList_FiltersByGroupBrandAndProject_AndProjectZeroIsAll()
        {
            // Group 1 and no filters give the two jackets.
            Assert.Equal(new[] { 1, 4 }, Services.Article.SearchArticleList(1, 1, string.Empty, string.Empty));
            // A project list of just "," acts as no project filter. The result order is the
            // display order, not the id order.
            Assert.Equal(new[] { 4, 2 }, Services.Article.SearchArticleList(1, 0, "2,", ","));
            Assert.Equal(new[] { 1, 3 }, Services.Article.SearchArticleList(1, 0, string.Empty, "1,"));
            // Project "0," selects all articles, in the display order 1, 4, 3, 2.
            Assert.Equal(new[] { 1, 4, 3, 2 }, Services.Article.SearchArticleList(1, 0, string.Empty, "0,"));
            // Autocomplete matches code prefixes regardless of case and returns an id-to-code map,
            // whose Values are the codes.
            Assert.Equal(new[] { "JK100", "JK400" }, Services.Article.GetArticleListByAutocomplete(0, "jk").Values);
        }

        [Fact]
        public void Order_RoundTrip_FromCartLinesToPlacedOrder()
        {
            WebOrder current = Services.WebOrder.GetCurrent(1);
            Assert.False(current.Processed);
            Assert.Equal(1, current.CustomerId);

            Services.WebOrder.SaveOrderLine(current.WebOrderId, 2, new List<SizeItem> { new SizeItem { SizeArticleId = 6, Quantity = 3, Price = 35m } }, false, null);
            // The quantity-0 line (size article 2, M) is not kept, so the lines become S and XL.
            // The logo flag and project 1 apply to every line saved in this call.
            Services.WebOrder.SaveOrderLine(current.WebOrderId, 1, new List<SizeItem>
            {
                new SizeItem { SizeArticleId = 1, Quantity = 2, Price = 49.5m },
                new SizeItem { SizeArticleId = 2, Quantity = 0, Price = 49.5m },
                new SizeItem { SizeArticleId = 4, Quantity = 1, Price = 54m }
            }, true, 1);
            Services.WebOrder.DeleteItems(current.WebOrderId, 2);

            WebOrderLineList lines = Services.WebOrder.GetItems(current.WebOrderId);
            Assert.Equal(new[] { "S", "XL" }, lines.Select(l => l.SizeName));
            Assert.All(lines, l => Assert.Equal(1, l.CustomerProjectId));
            Assert.True(lines[0].IncludeLogo);
            Assert.Equal("Parka winter jacket", lines[0].Article.DescriptionList.Single(d => d.LanguageCode == "en").Description);

            // Save sets the login, customer and delivery address (2) and returns the same order
            // id.
            Assert.Equal(current.WebOrderId, Services.WebOrder.Save(current.WebOrderId, 1, 1, 2));
            // CreateOrder returns a pair: the order id and the new order number.
            var created = Services.WebOrder.CreateOrder(current.WebOrderId, "REF-1", string.Empty);
            Assert.Equal(current.WebOrderId, created.Item1);

            WebOrder placed = Services.WebOrder.Get(current.WebOrderId).Single();
            Assert.Equal(created.Item2, placed.OrderNumber);
            Assert.True(placed.Processed);
            Assert.Equal(2, placed.CustomerDeliveryAddressId);
            Assert.Equal("REF-1", placed.Reference);
            // The total is 2 × 49.5 + 54 = 153, and the customer's 10 percent discount gives 15.3.
            Assert.Equal(153m, placed.TotalPrice);
            Assert.Equal(15.3m, placed.DiscountPrice);

            // The placed order is listed under the Yes/No flags and not under No/No.
            Assert.Contains(Services.WebOrder.Get(0, 1, Enums.eBool.Yes, Enums.eBool.No), o => o.WebOrderId == placed.WebOrderId);
            Assert.DoesNotContain(Services.WebOrder.Get(0, 1, Enums.eBool.No, Enums.eBool.No), o => o.WebOrderId == placed.WebOrderId);
            // Once an order is placed, GetCurrent returns a new cart.
            Assert.NotEqual(placed.WebOrderId, Services.WebOrder.GetCurrent(1).WebOrderId);

            // After this Save with both extra flags set to true, the order no longer appears in
            // the Yes/No list.
            Services.WebOrder.Save(placed.WebOrderId, 1, 1, 2, true, true);
            Assert.DoesNotContain(Services.WebOrder.Get(0, 1, Enums.eBool.Yes, Enums.eBool.No), o => o.WebOrderId == placed.WebOrderId);
        }

        [Fact]
        public void UpdateLiteral_AddsWithIdZero_AndChangesByItsId()
        {
            // LiteralId 0 inserts a new literal.
            Services.Literal.UpdateLiteral(new Literal { LiteralId = 0, LanguageId = 2, Code = "data.test", Value = "Added" });
            Literal added = Services.Literal.GetLiteralList().Single(l => l.Code == "data.test");
            Assert.Equal("Added", added.Value);

            added.Value = "Changed";
            // Saving with its assigned id changes the row in place; a second row would make the
            // Single call below throw.
            Services.Literal.UpdateLiteral(added);
            Assert.Equal("Changed", Services.Literal.GetLiteralList().Single(l => l.Code == "data.test").Value);
        }

        [Fact]
        public void WebImage_GivesTheOriginalUntilAResizedCopyIsStored_AndCleanDropsIt()
        {
            // Before any copy is stored, GetWebImage returns the original bytes with Resized
            // false.
            byte[] original = Services.Image.GetImage(Enums.eImageType.Product, 1);
            WebImage first = Services.Image.GetWebImage(77, 77, Enums.eImageType.Product, 1);
            Assert.False(first.Resized);
            Assert.Equal(original, first.ImageBlob);

            Services.Image.InsertWebImage(77, 77, Enums.eImageType.Product, 1, new byte[] { 1, 2, 3 });
            WebImage stored = Services.Image.GetWebImage(77, 77, Enums.eImageType.Product, 1);
            Assert.True(stored.Resized);
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.ImageBlob);

            Services.Image.CleanWebImages();
            // After the clean, the original is returned again, and an unknown image id gives null.
            Assert.False(Services.Image.GetWebImage(77, 77, Enums.eImageType.Product, 1).Resized);
            Assert.Null(Services.Image.GetImage(Enums.eImageType.Product, 999));
        }

        [Fact]
        public void AFailingProcedure_SurfacesAsSqlException_AndGivesItsConnectionBack()
        {
            // More failures than the tests' connection pool holds (App.config: Max Pool Size=5).
            for (int i = 0; i < 6; i++)
            {
                var error = Assert.Throws<SqlException>(() => Services.WebOrder.CreateOrder(999999, "REF", string.Empty));
                // The error from the procedure carries the order id. The successful lookup
                // afterwards shows that each failed call gave its connection back to the pool.
                Assert.Contains("999999", error.Message);
            }
            Assert.Equal("orders@acme.test", Services.Customer.GetEmailAddress(1));
        }
    }
}
