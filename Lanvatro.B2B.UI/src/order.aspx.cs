/*
 * Runs the cart page. It lists the current web order's lines grouped per article and project,
 * totals them with the customer's discount, and lets the customer pick a delivery address, enter a
 * reference and attach a file before ordering. On first load Bind groups the lines and binds the
 * repeater. The repeater's ItemDataBound handler fills each row and adds its price to the shared
 * totalPrice field, so the totals can only be written after DataBind returns. Order_Click saves
 * and converts the web order and calls the two mail services, one with a body built from an HTML
 * template by CreateOrderBody. It then switches the page to its confirmation panel via Bind and
 * stores any uploaded file in a folder named after the new order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce.Settings;
using Lanvatro.B2B.Web.Webcontrols;
using Literal = System.Web.UI.WebControls.Literal;

namespace Lanvatro.B2B.UI {
    public class order : BasePage {
        /// <summary>
        /// Backing field for ProjectList; it is filled on first access and then reused for the rest
        /// of this request.
        /// </summary>
        private Ecommerce.Domain.CustomerProjectList _projectList;

        protected PlaceHolder OrderPanel;
        protected ContentLiteral cDeliveryAddressa;
        protected DropDownList DeliveryAddress;
        protected ContentLiteral cReference;
        protected TextBox Reference;
        protected ContentLiteral cOrderFile;
        protected FileUpload OrderFile;
        protected Literal TotalOrderPrice;
        protected PlaceHolder HasDiscount;
        protected ContentLiteral ContentLiteral1;
        protected Literal CartDiscountPrice;
        protected ContentLiteral ContentLiteral2;
        protected Literal CartTotalPrice;
        protected ContentButton Order;
        protected ContentLiteral cImage;
        protected ContentLiteral cDescription;
        protected ContentLiteral cPrice;
        protected Repeater rpt;
        protected PlaceHolder EmptyOrderPanel;
        protected ContentLiteral cEmptyOrder;
        protected PlaceHolder ConfirmPanel;
        protected Literal ConfirmationComment;
        protected Literal ConfirmationPrint;

        /// <summary>
        /// Used by rpt_ItemDataBound to turn a grouped line's project id into its project code, so
        /// it is loaded at most once per page instance however many rows are bound.
        /// </summary>
        public Ecommerce.Domain.CustomerProjectList ProjectList {
            get { return _projectList ?? (_projectList = Ecommerce.Services.CustomerProject.Get(new WebHelper().CurrentCustomer.CustomerId)); }
        }

        private Ecommerce.Domain.WebOrderLineList currentOrderLineList;

        /// <summary>
        /// The backing field is never assigned here, so each read asks the order service again for
        /// the current web order's lines; rpt_ItemDataBound reads it once per row.
        /// </summary>
        public Ecommerce.Domain.WebOrderLineList CurrentOrderLineList {
            get {
                return currentOrderLineList ?? (Ecommerce.Services.WebOrder.GetItems(new WebHelper().CurrentWebOrder.WebOrderId));
            }
        }

        /// <summary>
        /// Running cart total. Each bound repeater row adds its row price here, and Bind reads it
        /// for the total and discount. It starts at zero with each page instance, so it only holds
        /// a value after rpt.DataBind in the same request.
        /// </summary>
        private decimal totalPrice = decimal.Zero;

        /// <summary>
        /// The page type is set before base.OnInit, so the value is already in place when the base
        /// initialization runs.
        /// </summary>
        protected override void OnInit(EventArgs e) {
            PageType = ePageType.Cart;
            base.OnInit(e);
        }

        /// <summary>
        /// Binds only on the first GET; on postback the controls keep their state, and Order_Click
        /// calls Bind itself after ordering.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (Page.IsPostBack == false) {
                Bind();
            }
        }

        /// <summary>
        /// Fills one repeater row from a group of order lines that share an article and a customer
        /// project. Header, footer and separator items are skipped.
        /// </summary>
        protected void rpt_ItemDataBound(object sender, RepeaterItemEventArgs e) {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item) {
                // The group key is an anonymous type built in Bind, so it is read through dynamic:
                // Key.ArticleID and Key.CustomerProjectId.
                var item = e.Item.DataItem as IGrouping<dynamic,WebOrderLine>;
                var Img = e.Item.FindControl("Img") as System.Web.UI.WebControls.Image;
                var Description = e.Item.FindControl("Description") as Literal;
                var SizeList = e.Item.FindControl("SizeList") as Literal;
                var Price = e.Item.FindControl("Price") as Literal;
                var IncludeLogo =e.Item.FindControl("IncludeLogo") as Literal;
                var Delete = e.Item.FindControl("Delete") as ContentHyperLink;

                // Article data is taken from the first current line with the same article id,
                // whatever its project.
                Ecommerce.Domain.Article article = CurrentOrderLineList.FindAll(ol => ol.ArticleID==item.Key.ArticleID).FirstOrDefault().Article;
                decimal rowPrice = 0M;
                
                Img.ImageUrl = WebHelper.GetArticleImage(article.ArticleCode);

                // A description with several lines shows only its first two, joined by a dash:
                // "Polo\nNavy\nXL" becomes "Polo - Navy"; a one-line description is shown as is.
                if (WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode,
                                                              article.DescriptionList, article.ArticleCode).Split(new char[] {'\n'}).Count()>1)
                {
                    Description.Text =string.Format("{0} - {1}",
                                                    WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode,
                                                                             article.DescriptionList, article.ArticleCode).Split(new char[] {'\n'})[0],
                                                     WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode,
                                                                              article.DescriptionList, article.ArticleCode).Split(new char[] {'\n'})[1]);
                }
                else
                {
                    Description.Text = WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode,
                                                                              article.DescriptionList, article.ArticleCode).Split(new char[] {'\n'})[0];
                }

                // A project id above zero appends the project code in brackets, e.g. "Polo - Navy
                // (P12)"; if the project is not in the customer's list, nothing is added.
                if (item.Key.CustomerProjectId!=null && item.Key.CustomerProjectId > 0) {
                    int projectId = item.Key.CustomerProjectId;
                    var cp = ProjectList.Find(x => x.CustomerProjectID == projectId);
                    if (cp != null) {
                        Description.Text = Description.Text + " (" + cp.ProjectCD + ")";
                    }
                }

                bool hasLogo = false;
                // Each line adds one size entry and its quantity times price. For M x2 at 10 and L
                // x1 at 12, the text becomes "<strong>M</strong> (x2), <strong>L</strong> (x1), "
                // and the row price 32.
                foreach (var line in item) {
                    SizeList.Text = string.Format(CultureInfo.InvariantCulture, "{0}<strong>{1}</strong> (x{2}), ", SizeList.Text, line.SizeName, line.Quantity.ToString("0"));
                    if (line.IncludeLogo) {
                        hasLogo = true;
                    }
                    rowPrice += line.Quantity * line.Price;
                }

                // Strips the trailing ", " left by the loop above: first the space, then the
                // comma.
                SizeList.Text = SizeList.Text.Trim().TrimEnd(new char[] { ',' });
                Price.Text = WebHelper.ShowPrice(rowPrice);
                // The logo note appears once per row if any line in the group has IncludeLogo set.
                IncludeLogo.Text = (hasLogo) ? CurrentSite.CurrentLiteralList.Find("order.includelogo", "Inclusief logo").Value : string.Empty;

                // Adds this row to the page total that Bind shows after DataBind.
                totalPrice += rowPrice;

                // The client-side delete receives only the article id, not the project id of this
                // row.
                Delete.Attributes.Add("onclick", string.Format(CultureInfo.InvariantCulture, "deleteCartLine({0})", item.Key.ArticleID));
                
            }
        }

        /// <summary>
        /// Places the order only if the current web order still has lines. The steps run in order:
        /// save, create the order, mail, rebind, then store the upload.
        /// </summary>
        protected void Order_Click(object sender, EventArgs e) {
            var webHelper = new WebHelper();
            if (Ecommerce.Services.WebOrder.GetItems(webHelper.CurrentWebOrder.WebOrderId).Count() > 0) {
                string orderFile = string.Empty;
                // The order number is not known yet, so the path carries the ##ORDERNR##
                // placeholder, which is replaced once CreateOrder returns. Path.GetFileName keeps
                // only the file name from the browser-sent name.
                if (this.OrderFile.HasFile) {
                    orderFile = string.Format("{0}\\##ORDERNR##\\{1}", Config.OrderFilePath, Path.GetFileName(OrderFile.FileName));
                }
                
                // The delivery address value is a DeliveryAddressId from Bind; the Order button is
                // hidden when the list is empty, so a selected value is expected here.
                Ecommerce.Services.WebOrder.Save(webHelper.CurrentWebOrder.WebOrderId, webHelper.CurrentCustomer.CustomerLoginId, webHelper.CurrentCustomer.CustomerId, int.Parse(this.DeliveryAddress.SelectedValue));
                // Item1 of the result is passed to the confirmation mail, and Item2 names the
                // folder the uploaded file goes to.
                Tuple<int, string> orderInfo = Ecommerce.Services.WebOrder.CreateOrder(webHelper.CurrentWebOrder.WebOrderId, this.Reference.Text, orderFile);
                string mailAddresses = Ecommerce.Services.Customer.GetEmailAddress(webHelper.CurrentCustomer.CustomerId);

                Ecommerce.Services.WebOrder.SendOrderConfirmationMail(orderInfo.Item1, mailAddresses, IsDForce);
                var order = Ecommerce.Services.WebOrder.Get(webHelper.CurrentWebOrder.WebOrderId).FirstOrDefault();
                Ecommerce.Services.WebOrder.SendOrderToCustomer(webHelper.CurrentCustomer.Email, order.OrderNumber,
                                             CreateOrderBody(order, IsDForce));
                // Passing the order number makes Bind show the confirmation panel, with links that
                // use the web order id.
                Bind(webHelper.CurrentWebOrder.WebOrderId, order.OrderNumber);

                if (!string.IsNullOrEmpty(orderFile) && this.OrderFile.HasFile) {
                    orderFile = orderFile.Replace("##ORDERNR##", orderInfo.Item2);
                    var directory = Path.GetDirectoryName(orderFile);
                    if (!Directory.Exists(directory)) {
                        Directory.CreateDirectory(directory);
                    }

                    this.OrderFile.SaveAs(orderFile);
                }
            }
        }

        /// <summary>
        /// Builds the page for either state. With lines it shows the cart, totals, discount and
        /// delivery addresses; without lines it shows the empty panel. A non-empty webOrderNumber
        /// overrides both with the confirmation panel.
        /// </summary>
        private void Bind(int orderId = 0, string webOrderNumber = "") {
            var webHelper = new WebHelper();
            if (Ecommerce.Services.WebOrder.GetItems(webHelper.CurrentWebOrder.WebOrderId).Count > 0) {
                // Groups by article and project, so the same article for two projects gives two
                // rows.
                var orderItems =
                    from item in CurrentOrderLineList
                    group item by new { item.ArticleID, item.CustomerProjectId }
                    into itemlist
                    select itemlist;
                rpt.DataSource = orderItems;
                rpt.DataBind();
                // totalPrice has just been summed by rpt_ItemDataBound during DataBind above.
                TotalOrderPrice.Text = WebHelper.ShowPrice(totalPrice);
                var discount = CurrentCustomer.Discount;
                // The discount is applied as a percentage of the cart total, and the net total is
                // shown below it; the discount block stays hidden when the customer has no
                // discount.
                if (discount > 0) {
                    HasDiscount.Visible = true;
                    var discountPrice = totalPrice * (discount / 100);
                    CartDiscountPrice.Text = string.Format("- {0}", WebHelper.ShowPrice(discountPrice));
                    CartTotalPrice.Text = WebHelper.ShowPrice(totalPrice - discountPrice);
                } else {
                    HasDiscount.Visible = false;
                }

                // Rebuilt on each Bind; each item shows name and second name, and its value is the
                // DeliveryAddressId read in Order_Click.
                this.DeliveryAddress.Items.Clear();
                foreach (Ecommerce.Domain.DeliveryAddress address in Ecommerce.Services.DeliveryAddress.Get(new WebHelper().CurrentCustomer.CustomerId)) {
                    this.DeliveryAddress.Items.Add(new ListItem(string.Format(CultureInfo.InvariantCulture, "{0} {1}", address.Name, address.Name2), address.DeliveryAddressId.ToString()));
                }

                // Without any delivery address the customer cannot order, as Order_Click needs a
                // selected address.
                Order.Visible = this.DeliveryAddress.Items.Count > 0;

                OrderPanel.Visible = true;
            } else {
                OrderPanel.Visible = false;
            }


            EmptyOrderPanel.Visible = OrderPanel.Visible == false;
            ConfirmPanel.Visible = false;

            if (string.IsNullOrEmpty(webOrderNumber) == false) {
                EmptyOrderPanel.Visible = false;
                OrderPanel.Visible = false;
                ConfirmPanel.Visible = true;
            }

            if (ConfirmPanel.Visible) {
                // The localized text's {0} receives a link to the order popup, labelled with the
                // order number.
                ConfirmationComment.Text = string.Format(CurrentSite.CurrentLiteralList.Find("order.confirm.comment", "Dank u voor uw bestelling ({0})").Value, string.Format("<a href=\"/popup/order.aspx?oid={0}&l={1}\" class=\"iframe\">{2}</a>", orderId, CurrentSite.CurrentLanguage.LanguageId, webOrderNumber));
                // The localized text wraps its link text in {0} and {1}, which become the opening
                // and closing tags of the print link.
                ConfirmationPrint.Text = string.Format(CurrentSite.CurrentLiteralList.Find("order.confirm.print", "{0}Klik hier{1}, om uw order af te drukken.").Value, string.Format("<a href=\"/popup/order.aspx?oid={0}&l={1}&print=1\" class=\"iframe\">", orderId, CurrentSite.CurrentLanguage.LanguageId), "</a>");

            }
        }

        /// <summary>
        /// Builds the HTML body of the order mail by filling placeholders in a template file. The
        /// order lines are grouped by article only, unlike the cart's article-and-project grouping.
        /// </summary>
        private string CreateOrderBody(Ecommerce.Domain.WebOrder order, bool isDforce) {
            var orderItems = Ecommerce.Services.WebOrder.GetItems(order.WebOrderId);
            string orderMail = File.ReadAllText(Server.MapPath("/templates/mail/order.html"));
            if (IsDForce) {
                orderMail = File.ReadAllText(Server.MapPath("/templates/dforce/mail/order.html"));
            }
            // If the order's address is no longer among the customer's addresses, the address part
            // stays empty and only the title is shown.
            Ecommerce.Domain.DeliveryAddress deliveryAddress = Ecommerce.Services.DeliveryAddress.Get(order.CustomerId).Find(da => da.DeliveryAddressId == order.CustomerDeliveryAddressId);
            string deliveryAddressString = string.Empty;
            if (deliveryAddress != null) {
                deliveryAddressString = string.Format(CultureInfo.InvariantCulture, "{0} {1}", deliveryAddress.Name, deliveryAddress.Name2);
            }

            orderMail = orderMail.Replace("##DELIVERADDRESS##", string.Format("{0} {1}", CurrentSite.CurrentLiteralList.Find("order.deliveryaddress.title", string.Empty).Value, deliveryAddressString));
            orderMail = orderMail.Replace("##ORDERNUMBER##", order.OrderNumber);
            // ##TOTALGENERALPRICE## is the gross total, and ##TOTALPRICE## below is that total
            // minus the stored discount.
            orderMail = orderMail.Replace("##TOTALGENERALPRICE##", WebHelper.ShowPrice(order.TotalPrice));
            orderMail = orderMail.Replace("##DISCOUNTTEXT##", CurrentSite.CurrentLiteralList.Find("cart.dicountprice.title", string.Empty).Value);
            orderMail = orderMail.Replace("##DISCOUNTPRICE##", string.Format("- {0}", WebHelper.ShowPrice(order.DiscountPrice)));
            orderMail = orderMail.Replace("##TOTALPRICETEXT##", CurrentSite.CurrentLiteralList.Find("cart.totalprice.title", string.Empty).Value);
            orderMail = orderMail.Replace("##TOTALPRICE##", WebHelper.ShowPrice(order.TotalPrice - order.DiscountPrice));
            orderMail = orderMail.Replace("##IMAGECOLUMN##", CurrentSite.CurrentLiteralList.Find("order.list.image.title", string.Empty).Value);
            orderMail = orderMail.Replace("##DESCRIPTIONCOLUMN##", CurrentSite.CurrentLiteralList.Find("order.list.desscription.title", string.Empty).Value);
            orderMail = orderMail.Replace("##PRICECOLUMN##", CurrentSite.CurrentLiteralList.Find("order.list.price.title", string.Empty).Value);

            StringBuilder sb = new StringBuilder();
            // One table row per article. The sizes and row price are built like the cart rows,
            // without the trailing comma trim.
            foreach (var item in from ol in orderItems group ol by ol.ArticleID into item select item) {
                Ecommerce.Domain.Article article = orderItems.FindAll(ol => ol.ArticleID == item.Key).FirstOrDefault().Article;
                decimal rowPrice = 0M;

              
                string sizeList = string.Empty;
                foreach (var line in item) {
                    sizeList = string.Format(CultureInfo.InvariantCulture, "{0}<strong>{1}</strong> (x{2}), ", sizeList, line.SizeName, line.Quantity.ToString("0"));
                    rowPrice += line.Quantity * line.Price;
                }

                // Config.HostName ({5}) is placed before the image path in the src. The
                // description is the article's model and colour, not its localized text.
                sb.AppendFormat(
                    "<tr><td><img src=\"{5}{0}\" /></td><td><span class=\"order-description\">{1}</span><span class=\"order-size-list\">{2} {3}</span></td><td class=\"orderitem3-3\">{4}</td></tr>",
                    WebHelper.GetArticleImage(article.ArticleCode, false),
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", article.Model, article.Color),
                    CurrentSite.CurrentLiteralList.Find("order.sizelist.title", string.Empty).Value,
                    sizeList,
                    WebHelper.ShowPrice(rowPrice),
                    Config.HostName);
            }

            // Inserts the built rows last, after all other placeholders are filled.
            orderMail = orderMail.Replace("##ORDERLINES##", sb.ToString());

            return orderMail;
        }
    }
}
