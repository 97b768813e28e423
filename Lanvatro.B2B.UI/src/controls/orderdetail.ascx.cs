/*
 * Shows the details of one web order: it checks that the order named by the "oid" query value
 * belongs to the current customer, then lists the order lines grouped by article and project and
 * fills in totals, discount, delivery address and reference. Data is loaded through lazy
 * properties that cache their result for the life of the control, and the line and address lists
 * depend on CurrentOrder. OnInit runs before Page_Load, so the ownership check always comes before
 * any binding.
 */
using System;

namespace Lanvatro.B2B.UI.controls
{
    using System.Linq;
    using Lanvatro.B2B.Ecommerce.Domain;
    using Lanvatro.B2B.Ecommerce.Settings;

    public partial class orderdetail : System.Web.UI.UserControl
    {
        private CustomerProjectList _projectList;

        public CustomerProjectList ProjectList
        {
            get
            {
                // Loaded once from the current customer's id and then reused; rpt_ItemDataBound
                // uses it to look up project codes.
                return _projectList ?? (_projectList = Lanvatro.B2B.Ecommerce.Services.CustomerProject.Get(new WebHelper().CurrentCustomer.CustomerId));
            }
        }

        private WebOrder currentOrder;
        public WebOrder CurrentOrder
        {
            get
            {
                // int.Parse throws if "oid" is missing or not numeric; the property is null only
                // when no order matches the id.
                return currentOrder ?? (currentOrder = Lanvatro.B2B.Ecommerce.Services.WebOrder.Get(int.Parse(Request.QueryString["oid"])).FirstOrDefault());
            }
        }

        private WebOrderLineList currentOrderLines;
        public WebOrderLineList CurrentOrderLines
        {
            get
            {
                // Reads CurrentOrder.WebOrderId, so it needs an existing order, which OnInit makes
                // sure of by ending other requests.
                return currentOrderLines ?? (currentOrderLines = Lanvatro.B2B.Ecommerce.Services.WebOrder.GetItems(CurrentOrder.WebOrderId));
            }
        }

        private DeliveryAddressList currentDeliveryAddressList;
        public DeliveryAddressList CurrentDeliveryAddressList
        {
            get
            {
                return currentDeliveryAddressList ?? (currentDeliveryAddressList = Lanvatro.B2B.Ecommerce.Services.DeliveryAddress.Get(CurrentOrder.CustomerId));
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The null test short-circuits before CustomerId is read. Response.End stops the
            // request, so no binding happens for a missing order or another customer's order.
            if (CurrentOrder == null || CurrentOrder.CustomerId != new WebHelper().CurrentCustomer.CustomerId)
            {
                Response.Clear();
                Response.StatusCode = 401;
                Response.Flush();
                Response.End();
            }

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on the first request; on a postback the rendered values come back from
            // view state.
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }

        protected void rpt_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows have no data item, so only data rows are filled.
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item)
            {
                var item = e.Item.DataItem as System.Linq.IGrouping<dynamic, Lanvatro.B2B.Ecommerce.Domain.WebOrderLine>;
                var imgControl = e.Item.FindControl("Img") as System.Web.UI.WebControls.Image;
                var desControl = e.Item.FindControl("Description") as System.Web.UI.WebControls.Literal;
                var sizeControl = e.Item.FindControl("SizeList") as System.Web.UI.WebControls.Literal;
                var priceControl = e.Item.FindControl("Price") as System.Web.UI.WebControls.Literal;
                // The Article is taken from the first order line with the group's article id.
                var article = CurrentOrderLines.FindAll(ol => ol.ArticleID == item.Key.ArticleID).FirstOrDefault().Article;
                var logoControl = e.Item.FindControl("IncludeLogo") as System.Web.UI.WebControls.Literal;
                var price = 0m;

                imgControl.ImageUrl = WebHelper.GetArticleImage(article.ArticleCode, false);
                // If the description has two or more lines, the first two are joined with a dash;
                // otherwise only the first line is used. For example, "Shirt\nBlue\nCotton"
                // becomes "Shirt - Blue".
                if (WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, article.DescriptionList, article.ArticleCode, false).Split('\n').Count() > 1)
                {
                    desControl.Text = string.Format("{0} - {1}", WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, article.DescriptionList, article.ArticleCode, false).Split('\n')[0], WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, article.DescriptionList, article.ArticleCode, false).Split('\n')[1]);
                }
                else
                {
                    desControl.Text = WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, article.DescriptionList, article.ArticleCode, false).Split('\n')[0];
                }


                // The project code is appended only when the group key has a positive project id
                // that is found in the customer's project list.
                if (item.Key.CustomerProjectId != null && item.Key.CustomerProjectId > 0)
                {
                    int projectId = item.Key.CustomerProjectId;
                    var projectModel = ProjectList.Find(x => x.CustomerProjectID == projectId);
                    if (projectModel != null)
                    {
                        desControl.Text += " (" + projectModel.ProjectCD + ")";
                    }
                }

                var includeLogo = false;

                foreach (var l in item)
                {
                    // Builds text like "<strong>M</strong> (x2), <strong>L</strong> (x1), ",
                    // formatting the quantity without decimals; the trailing comma is trimmed
                    // after the loop.
                    sizeControl.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}<strong>{1}</strong> (x{2}), ", sizeControl.Text, l.SizeName, l.Quantity.ToString("0"));
                    if (l.IncludeLogo) includeLogo = true;
                    // The row price is the sum of quantity times unit price, e.g. 2 × 10.50 + 1 ×
                    // 10.50 = 31.50.
                    price += l.Quantity * l.Price;
                }

                // The logo label is shown when at least one line in the group has IncludeLogo set.
                logoControl.Text = (includeLogo) ? new WebHelper().CurrentSite.CurrentLiteralList.Find("order.includelogo", "Inclusief logo").Value : string.Empty;
                sizeControl.Text = sizeControl.Text.Trim().TrimEnd(',');
                priceControl.Text = WebHelper.ShowPrice(price);
            }
        }

        private void Bind()
        {
            // The host name is compared case-insensitively; on a match the header logo is swapped.
            if (Request.Url.Authority.Equals(Config.DForceHostname, StringComparison.InvariantCultureIgnoreCase))
            {
                HeaderLogo.Src = "/images/DFORCE_logoDEF_baseline.jpg";
                HeaderLogo.Attributes.Add("style", "max-width: 200px");
            }

            if (!string.IsNullOrEmpty(Request.QueryString["print"]))
            {
                // The header is shown only when print is exactly "1"; any other non-empty value
                // hides it.
                Header.Visible = Request.QueryString["print"].Equals("1");
                HeaderOrderId.Text = CurrentOrder.OrderNumber;
            }

            // The anonymous-type key compares ArticleID and CustomerProjectId by value, so the
            // same article in two projects gives two rows; rpt_ItemDataBound reads this key
            // through dynamic.
            rpt.DataSource = CurrentOrderLines.GroupBy(ol => new { ArticleID = ol.ArticleID, CustomerProjectId = ol.CustomerProjectId });
            rpt.DataBind();

            TotalOrderPrice.Text = WebHelper.ShowPrice(CurrentOrder.TotalPrice);
            // With TotalPrice 100 and DiscountPrice 15, the discount shows as "- 15" and the total
            // as 85; with no discount, TotalPrice is not set here.
            DiscountPanel.Visible = CurrentOrder.DiscountPrice > 0;

            if (DiscountPanel.Visible)
            {
                DiscountPrice.Text = string.Format("- {0}", WebHelper.ShowPrice(CurrentOrder.DiscountPrice));
                TotalPrice.Text = WebHelper.ShowPrice(CurrentOrder.TotalPrice - CurrentOrder.DiscountPrice);
            }

            // If no address matches the order's delivery address id, the DeliveryAddress literal
            // keeps its markup value.
            var address = CurrentDeliveryAddressList.Find(da => da.DeliveryAddressId == CurrentOrder.CustomerDeliveryAddressId);
            if (address != null)
            {
                DeliveryAddress.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", address.Name, address.Name2);
            }

            litReference.Text = CurrentOrder.Reference;
        }
    }
}
