/*
 * Page listing the logged-in customer's web orders, with a logical delete and a print link on each
 * row. On the first request ExecuteAction handles action=delete, then Bind loads the orders for
 * the current customer login into the repeater. rpt_ItemDataBound fills each row with the order
 * number, date, delivery address name, net total, action icons and click handlers. Deleting does
 * not remove the order: after checking that the order belongs to the current login, it re-saves
 * the order with the last Save flag set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce.Domain;
using static Lanvatro.B2B.Ecommerce.Enums;
using Lanvatro.B2B.Ecommerce;
using Literal = System.Web.UI.WebControls.Literal;

namespace Lanvatro.B2B.UI
{
    public class orderlist : BasePage
    {
        #region "  Private Fields"

        private WebHelper currentWeb;
        private DeliveryAddressList currentDeliveryAddressList;

        #endregion

        #region "  Public Properties"

        /// <summary>
        /// Created on first use and then reused for the page's lifetime.
        /// </summary>
        public WebHelper CurrentWeb
        {
            get { return currentWeb ?? (currentWeb = new WebHelper()); }
        }

        public DeliveryAddressList CurrentDeliveryAddressList
        {
            // Queries the delivery addresses again on each read through a fresh WebHelper, so each
            // repeater row that reads this property triggers its own query.
            get { return currentDeliveryAddressList = Ecommerce.Services.DeliveryAddress.Get(new WebHelper().CurrentCustomer.CustomerId); }
        }
        #endregion

        #region "  Web Controls"

        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral cOrderCode;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral cDate;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral cDeliveryAddress;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral cTotal;
        protected Repeater rpt;

        #endregion

        #region "  Event Handlers"

        #region " Page"

        protected override void OnInit(EventArgs e)
        {
            // Set before base.OnInit so that the base page sees the page type during its own
            // initialization.
            this.PageType = ePageType.OrderList;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The delete runs before Bind, so the list is loaded after the order has been
                // re-saved.
                this.ExecuteAction();
                this.Bind();
            }
        }

        #endregion " Page"

        protected void rpt_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no order, so only data rows are filled.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Ecommerce.Domain.WebOrder item = e.Item.DataItem as Ecommerce.Domain.WebOrder;
                Literal OrderCode = e.Item.FindControl("OrderCode") as Literal;
                Literal OrderDate = e.Item.FindControl("OrderDate") as Literal;
                Literal DeliveryAddress = e.Item.FindControl("DeliveryAddress") as Literal;
                Literal Total = e.Item.FindControl("Total") as Literal;
                Literal Actions = e.Item.FindControl("Actions") as Literal;

                HtmlTableCell LineCellA = e.Item.FindControl("LineCellA") as HtmlTableCell;
                HtmlTableCell LineCellB = e.Item.FindControl("LineCellB") as HtmlTableCell;
                HtmlTableCell LineCellC = e.Item.FindControl("LineCellC") as HtmlTableCell;
                HtmlTableCell LineCellD = e.Item.FindControl("LineCellD") as HtmlTableCell;

                OrderCode.Text = item.OrderNumber;
                OrderDate.Text = item.OrderDate.ToString("dd/MM/yyyy HH:mm:ss");

                // Matches on the order's delivery address id; when no address matches, the cell
                // stays empty.
                Ecommerce.Domain.DeliveryAddress da = this.CurrentDeliveryAddressList.Find(d => d.DeliveryAddressId == item.CustomerDeliveryAddressId);
                if (da != null)
                    DeliveryAddress.Text = string.Format(CultureInfo.InvariantCulture, "{0} {1}", da.Name, da.Name2);

                // Shows the net amount: a TotalPrice of 120.00 with a DiscountPrice of 20.00 is
                // displayed as 100.00 through ShowPrice.
                Total.Text = WebHelper.ShowPrice(item.TotalPrice - item.DiscountPrice);

                // {0} and {1} are the delete title and confirmation text passed to
                // LogicalDeleteOrder together with the order id {2} and the language id {3}; {4}
                // and {5} are tooltips. The print link opens the order with print=1 in a new
                // window.
                Actions.Text = string.Format(CultureInfo.InvariantCulture, @"<img src=""/images/delete.png"" title=""{4}"" onclick=""LogicalDeleteOrder('{0}','{1}',{2},{3})"" /> <a href=""/popup/order.aspx?oid={2}&l={3}&print=1"" target=""_blank""><img src=""/images/print.png"" title=""{5}"" /></a>",
                    this.CurrentWeb.CurrentSite.CurrentLiteralList.Find("orderlist.line.delete.title", "Logisch verwijderen").Value,
                    this.CurrentWeb.CurrentSite.CurrentLiteralList.Find("orderlist.line.delete.message", "Wenst u de bestelling te verwijderen uit deze lijst? De bestelling zal blijven bestaan, maar niet meer getoond worden!").Value,
                    item.WebOrderId,
                    this.CurrentWeb.CurrentSite.CurrentLanguage.LanguageId,
                    this.CurrentWeb.CurrentSite.CurrentLiteralList.Find("orderlist.line.delete", "Bestelling logisch verwijderen").Value,
                    this.CurrentWeb.CurrentSite.CurrentLiteralList.Find("orderlist.line.print", "Bestelling afdrukken").Value);

                // Each of the four line cells opens the same order through showOrder when clicked.
                LineCellA.Attributes.Add("onclick", string.Format(CultureInfo.InvariantCulture, @"showOrder({0})", item.WebOrderId));
                LineCellB.Attributes.Add("onclick", string.Format(CultureInfo.InvariantCulture, @"showOrder({0})", item.WebOrderId));
                LineCellC.Attributes.Add("onclick", string.Format(CultureInfo.InvariantCulture, @"showOrder({0})", item.WebOrderId));
                LineCellD.Attributes.Add("onclick", string.Format(CultureInfo.InvariantCulture, @"showOrder({0})", item.WebOrderId));
            }
        }

        #endregion

        #region "  Private Functions"

        private void Bind()
        {
            WebHelper web = new WebHelper();

            // Loads by customer login id with 0 as the first argument, the position that
            // ExecuteAction fills with an order id.
            this.rpt.DataSource = Ecommerce.Services.WebOrder.Get(0, web.CurrentCustomer.CustomerLoginId, eBool.Yes, eBool.No);
            this.rpt.DataBind();
        }

        private void ExecuteAction()
        {
            if (!string.IsNullOrEmpty(Request.QueryString["action"]))
            {
                string action = Request.QueryString["action"];
                switch (action)
                {
                    case "delete":
                        if (!string.IsNullOrEmpty(Request.QueryString["id"]))
                        {
                            // Looks up the order by id with login 0 and Unknown flags; int.Parse
                            // throws if id is not numeric.
                            Ecommerce.Domain.WebOrder wo = Ecommerce.Services.WebOrder.Get(int.Parse(Request.QueryString["id"]), 0, eBool.Unknown, eBool.Unknown).FirstOrDefault();
                            // The order is changed only when it belongs to the logged-in
                            // customer's login.
                            if (wo != null && wo.CustomerLoginId == this.CurrentWeb.CurrentCustomer.CustomerLoginId)
                            {
                                // Re-saves every stored value unchanged except the last argument,
                                // true, which the delete action uses to mark the order as
                                // logically deleted.
                                Ecommerce.Services.WebOrder.Save(wo.WebOrderId, wo.CustomerLoginId, wo.CustomerId, wo.CustomerDeliveryAddressId, wo.Processed, true);
                            }
                        }
                        break;
                }
            }
        }

        #endregion
    }
}
