/*
 * Script-callable web service behind the shopping basket, working on the web order that WebHelper
 * exposes as CurrentWebOrder. AddToBasket parses a packed size string into SizeItem entries and
 * saves them as order lines. GetCartValue and GetCart reload the lines from the domain service:
 * the first builds a basket count label, the second builds per-article rows with inline HTML size
 * tables. DeleteCartLine removes every line of one article, and FinishCart saves the order for the
 * logged-in customer and a delivery address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce.Domain;
using System.Web.Script.Serialization;
using Ecommerce = Lanvatro.B2B.Ecommerce;
using System.Globalization;


namespace Lanvatro.B2B.UI.Services
{
    [WebService(Namespace = "http://lanvatro.b2b/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class order : System.Web.Services.WebService
    {
        [WebMethod(EnableSession = true)]
        public bool AddToBasket(int languageId, int articleId, string sizeQuantity, bool includeLogo, int projectId)
        {
            WebHelper web = new WebHelper();
            // Returns true whenever CreateWebOrderLines finishes; a malformed sizeQuantity
            // surfaces as an exception, not as false.
            CreateWebOrderLines(web, languageId, articleId, sizeQuantity, includeLogo, projectId);
            return true;
        }

        [WebMethod(EnableSession = true)]
        public string GetCartValue(int languageId)
        {
            WebHelper web = new WebHelper();
            // Reloads the lines onto the shared CurrentWebOrder object, replacing whatever Lines
            // held before.
            web.CurrentWebOrder.Lines = Ecommerce.Services.WebOrder.GetItems(web.CurrentWebOrder.WebOrderId);

            // Grouping by article and project counts distinct article/project pairs: three sizes
            // of one article for one project count as 1, and the same article for two projects
            // counts as 2.
            var groupedCount = from ol in web.CurrentWebOrder.Lines
                               group ol by new { ol.ArticleID, ol.CustomerProjectId }
                               into g
                               select g;

            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", web.CurrentSite.CurrentLiteralList.Find(languageId, "topmenu.cart", "Mijn winkelmandje").Value, groupedCount.Count());
        }

        [WebMethod(EnableSession = true)]
        public List<OrderItem> GetCart(int languageId)
        {
            List<OrderItem> lstOI = new List<OrderItem>();
            WebHelper web = new WebHelper();
            WebOrderLineList wol = Ecommerce.Services.WebOrder.GetItems(web.CurrentWebOrder.WebOrderId);
            // Groups by ArticleID only, so lines of one article under different projects merge
            // into a single row here, while GetCartValue counts them separately.
            var groupedCount = from oi in wol
                               group oi by oi.ArticleID into g
                               select g;

            foreach (var item in groupedCount)
            {
                Ecommerce.Domain.Article a = wol.FindAll(oi => oi.ArticleID == item.Key).FirstOrDefault().Article;

                string tdSizeName = string.Empty;
                string tdQuantity = string.Empty;
                decimal p = 0;

                foreach (var size in item)
                {
                    tdSizeName += string.Format(CultureInfo.InvariantCulture, "<td>{0}</td>", size.SizeName);
                    tdQuantity += string.Format(CultureInfo.InvariantCulture, "<td>{0}</td>", size.Quantity);
                    // Sums quantity times unit price over the sizes: 2 at 10.00 plus 1 at 12.50
                    // gives 32.50, which ShowPrice then formats.
                    p += size.Quantity * size.Price;
                }

                // The first table row holds the size names and the second the matching quantities,
                // column by column.
                string divSizes = string.Format(CultureInfo.InvariantCulture, "<table><tr>{0}</tr><tr>{1}</tr></table>", tdSizeName, tdQuantity);

                lstOI.Add(new OrderItem()
                {
                    ArticleName = WebHelper.GetDescription(WebHelper.GetLanguageCodeFromId(languageId), a.DescriptionList, a.ArticleCode, false),
                    ArticleImageUrl = WebHelper.GetArticleImage(a.ArticleCode, false),
                    Color = a.Color,
                    Price = WebHelper.ShowPrice(p),
                    Sizes = divSizes
                });
            }

            return lstOI;
        }


        [WebMethod(EnableSession = true)]
        public bool DeleteCartLine(int languageId, int articleId)
        {
            WebHelper web = new WebHelper();

            // Deletes by article id, so every size line of that article in the current order is
            // removed.
            Ecommerce.Services.WebOrder.DeleteItems(web.CurrentWebOrder.WebOrderId, articleId);
            return true;
        }

        [WebMethod(EnableSession = true)]
        public bool FinishCart(int languageId, int deliveryAddressId)
        {
            WebHelper web = new WebHelper();
            // Passes false in the two positions that orderlist's delete action fills with the
            // order's Processed value and true.
            Ecommerce.Services.WebOrder.Save(web.CurrentWebOrder.WebOrderId, web.CurrentCustomer.CustomerLoginId, web.CurrentCustomer.CustomerId, deliveryAddressId, false, false);
            return true;
        }

        private void CreateWebOrderLines(WebHelper web, int languageId, int articleId, string sizeQuantities, bool includeLogo, int projectId)
        {
            // Expects comma-separated entries "sizeArticleId|quantity|price" with an optional
            // trailing comma: "101|2|9.95,102|1|9.95," gives two SizeItems. Price is parsed with
            // the invariant culture, so the decimal separator must be a dot. An empty string
            // leaves one empty entry, and int.Parse throws.
            string[] sizesArray = sizeQuantities.TrimEnd(',').Split(',');

            List<SizeItem> si = new List<SizeItem>();

            foreach (string item in sizesArray)
            {
                int id = int.Parse(item.Split('|')[0]);
                int q = int.Parse(item.Split('|')[1]);
                decimal p = decimal.Parse(item.Split('|')[2], CultureInfo.InvariantCulture);
                si.Add(new SizeItem() { SizeArticleId = id, Quantity = q, Price = p });
            }

            Ecommerce.Services.WebOrder.SaveOrderLine(web.CurrentWebOrder.WebOrderId, articleId, si, includeLogo, projectId);
        }

        /// <summary>
        /// Returns 0 for null, empty or non-integer input, and otherwise the parsed value.
        /// </summary>
        private int GetSizeValue(string value)
        {
            int result = 0;
            if (string.IsNullOrEmpty(value) || !int.TryParse(value, out result))
                return 0;
            return int.Parse(value, CultureInfo.CurrentCulture);
        }
    }
}
