/*
 * Static entry points for web orders, most of which forward to the engine's web order instance.
 * GetItems builds the cart lines from a reader with three result sets: order lines, then their
 * articles, then article translations, joined by article id. The two mail methods build a subject
 * and body and send one message to a single address. SendOrderConfirmationMail resolves its
 * template through HttpContext.Current, so it only works inside a request.
 */
using System;
using System.Collections.Generic;
using Lanvatro.B2B.Ecommerce.Domain;
using System.Data;
using System.Web;
using System.Globalization;
using System.IO;
using Lanvatro.B2B.Ecommerce.Services;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class WebOrder : BaseManager
    {
        public static WebOrderList Get(int orderId, int customerLoginId = 0, Enums.eBool processed = Enums.eBool.Unknown, Enums.eBool deleted = Enums.eBool.Unknown)
        {
            // processed and deleted default to eBool.Unknown and customerLoginId defaults to 0,
            // and all are passed on unchanged.
            return BaseManager.GetList<WebOrderList, Domain.WebOrder>(Engine.Instance().WebOrderInstance().Get(orderId, customerLoginId, processed, deleted));
        }

        public static Domain.WebOrder GetCurrent(int customerLoginId)
        {
            return BaseManager.GetObject<Domain.WebOrder>(Engine.Instance().WebOrderInstance().GetCurrent(customerLoginId));
        }

        public static int Save(int orderId, int customerLoginId, int customerId, int customerDeliveryAddressId, bool processed = false, bool deleted = false)
        {
            return Engine.Instance().WebOrderInstance().Save(orderId, customerLoginId, customerId, customerDeliveryAddressId, processed, deleted);
        }

        public static void DeleteItems(int orderId, int articleId)
        {
            Engine.Instance().WebOrderInstance().DeleteItems(orderId, articleId);
        }

        public static WebOrderLineList GetItems(int orderId)
        {
            WebOrderLineList webOrderLines = new WebOrderLineList();

            IDataReader dr = Engine.Instance().WebOrderInstance().GetItems(orderId);

            try
            {
                // Each row of the first set becomes one WebOrderLine with its size, quantity and
                // price.
                while (dr.Read())
                {
                    webOrderLines.Add(new WebOrderLine(dr));
                }

                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        Domain.Article article = new Domain.Article(dr);

                        // Find returns only the first line with this article id. When an article
                        // is ordered in several sizes, only that line gets the loaded Article, and
                        // the others keep the empty Article made by the getter, so article data
                        // should be read from the first line of that article.
                        WebOrderLine orderLine = webOrderLines.Find(ol => ol.ArticleID == article.ArticleId);

                        if (orderLine != null)
                            orderLine.Article = article;
                    }
                }

                if (dr.NextResult())
                {
                    while (dr.Read())
                    {
                        ArticleTranslation translation = new ArticleTranslation(dr);
                        foreach (var item in webOrderLines)
                        {
                            // Translations are added to every line with the article id. On the
                            // first line they land on the loaded Article, and on the other lines
                            // they land on each line's own empty Article.
                            if (item.ArticleID == translation.Id)
                                item.Article.DescriptionList.Add(translation);
                        }
                    }
                }
            }
            finally
            {
                // The finally block closes the reader even when mapping a row throws.
                if (!dr.IsClosed)
                {
                    dr.Close();
                }
            }

            return webOrderLines;
        }

        public static void SaveOrderLine(int orderId, int articleId, List<SizeItem> sizeItemList, bool includeLogo, int? customerprojectId)
        {
            Engine.Instance().WebOrderInstance().Save(orderId, articleId, sizeItemList, includeLogo, customerprojectId);
        }

        public static Tuple<int, string> CreateOrder(int orderId, string reference, string orderFilePath)
        {
            return Engine.Instance().WebOrderInstance().CreateOrder(orderId, reference, orderFilePath);
        }

        /// <summary>
        /// Sends a confirmation e-mail on creation of an order
        /// </summary>
        /// <param name="orderId"></param>
        public static void SendOrderConfirmationMail(int orderId, string emailAddress, bool isDforce)
        {
            // The template path is resolved against the site root, and isDforce swaps in the
            // dforce template.
            String emailFilePath = HttpContext.Current.Server.MapPath("/templates/mail/neworder.html");

            if (isDforce)
                emailFilePath = HttpContext.Current.Server.MapPath("/templates/dforce/mail/neworder.html");

            // If the template file is missing, no mail is sent and no exception is raised.
            if (File.Exists(emailFilePath))
            {
                string emailBodyText = File.ReadAllText(emailFilePath);
                string subject = String.Format(CultureInfo.InvariantCulture, "New B2B order {0}", orderId.ToString());

                // Both placeholders may appear any number of times, since Replace changes every
                // occurrence. TIME uses the server's local clock, and the slashes in the format
                // follow the current culture's date separator.
                emailBodyText = emailBodyText
                    .Replace("{ORDERID}", orderId.ToString())
                    .Replace("{TIME}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));

                Mail mail = new Mail();
                mail.Body = emailBodyText;
                mail.Subject = subject;
                // The recipient list is created fresh, so the message goes to emailAddress alone.
                mail.To = new List<Mail.eMailAddress>();
                mail.To.Add(new Mail.eMailAddress { Email = emailAddress });
                mail.Send();

            }
        }

        public static void SendOrderToCustomer(string emailAddress, string webOrderNumber, String body)
        {
            // The body is sent as given and only the subject is built here. For example, order
            // number W100 gives the subject "B2B order W100".
            string subject = String.Format(CultureInfo.InvariantCulture, "B2B order {0}", webOrderNumber);
            Mail mail = new Mail();
            mail.Body = body;
            mail.Subject = subject;
            mail.To = new List<Mail.eMailAddress>();
            mail.To.Add(new Mail.eMailAddress { Email = emailAddress });
            mail.Send();
        }
        #region private methods

        #endregion
    }
}
