/*
 * Master page for the site's pages. During Init it sends visitors without a current customer to
 * the login page. On the first load it picks the stylesheet and logo variant, shows the customer
 * and navigation panels, and builds the navigation links with the current language id. The public
 * string properties give the markup site literals prepared by WebHelper.ScriptifyString, and
 * LanguageId gives it the current language. Which navigation link is highlighted follows the
 * PageType that the content page set before this master page loads.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using Lanvatro.B2B.Web.Webcontrols;

namespace Lanvatro.B2B.UI.MasterPages
{
    public class Main : BaseMaster
    {
        #region controls

        protected HtmlLink MainCss;
        protected HtmlLink AlertCss;
        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected PlaceHolder CustomerPanel;
        protected ContentHyperLink LogOut;
        protected HtmlImage headerLogo;
        protected PlaceHolder NavigationPanel;
        protected ContentHyperLink Catalog;
        protected ContentHyperLink OrderList;
        protected ContentHyperLink Cart;
        protected ContentPlaceHolder ContentPlaceHolder1;
        protected ContentLiteral popupMessage;

        #endregion

        #region public methods

        /// <summary>
        /// Each of these properties looks up one key in the current site's literal list, passing a
        /// default text as the second argument. It returns the Value through
        /// WebHelper.ScriptifyString, and the lookup runs again on every read.
        /// </summary>
        public String LogOutTitle
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("logout.title", "Uitloggen").Value); }
        }

        public String LogOutMessage
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("logout.message", "Wenst u uit te loggen?").Value); }
        }

        public String AddToBasketTitle
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("button.addtobasket.title", "Add to basket").Value); }
        }

        public String AddToBasketMessage
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("button.addtobasket.message", "Items added to basket").Value); }
        }

        public String DeleteFromBasketTitle
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("button.deletefrombasket.title", "Delete from basket").Value); }
        }

        public String DeleteFromBasketMessage
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("button.deletefrombasket.message", "Do you want to continue to delete the item from the basket?").Value); }
        }

        public String NothingToAddTitle
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("button.nothingtoadd.title", "Add to basket").Value); }
        }

        public String NothingToAddMessage
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("button.nothingtoadd.message", "Nothing to add, please fill in the correct quantity!").Value); }
        }

        public String OrderCouldNotBeSentTitle
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("ordersent.error.title", "Creating order").Value); }
        }

        public String OrderCouldNotBeSentMessage
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("ordersent.error.message", "Weborder could not be created!").Value); }
        }

        public String OrderSentTitle
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("ordersent.ok.title", "Creating order").Value); }
        }

        public String OrderSentMessage
        {
            get { return WebHelper.ScriptifyString(this.CurrentPage.CurrentSite.CurrentLiteralList.Find("ordersent.ok.message", "Order created!").Value); }
        }

        /// <summary>
        /// Read from the current page's site on each access, not from the WebHelper instance that
        /// Bind uses.
        /// </summary>
        public Int32 LanguageId
        {
            get { return this.CurrentPage.CurrentSite.CurrentLanguage.LanguageId; }
        }
        #endregion

        #region protected methods

        protected override void OnInit(EventArgs e)
        {
            // Paths are lower-cased and matched by substring, so any path containing login.aspx is
            // exempt, and a path without .aspx is never redirected. For example, /Catalog.aspx
            // becomes /catalog.aspx and redirects when CurrentCustomer is null.
            if (!HttpContext.Current.Request.Url.AbsolutePath.ToLowerInvariant().Contains("login.aspx") &&
                HttpContext.Current.Request.Url.AbsolutePath.ToLowerInvariant().Contains(".aspx") &&
                this.CurrentPage.CurrentCustomer == null)
            {
                // Response.Redirect with only a URL ends the response, so base.OnInit is not
                // reached on this path.
                this.Response.Redirect("/login.aspx");
            }

            base.OnInit(e);
        }

        protected void Page_Load(Object sender, EventArgs e)
        {
            // Links, classes and visibility are only assigned on the first request; postbacks rely
            // on view state to keep them.
            if (!Page.IsPostBack)
                this.Bind();
        }

        private void Bind()
        {
            // Replaces both stylesheets and the header logo when the page reports IsDForce;
            // otherwise the values from the markup stay.
            if (this.CurrentPage.IsDForce)
            {
                this.MainCss.Href = "/Styles/dforce.css?20130613";
                this.AlertCss.Href = "/Styles/dforce.jquery.alerts.css";
                this.headerLogo.Src = "/images/DFORCE_logoDEF_baseline.jpg";
            }
            var wh = new WebHelper();
            // The customer is read from a new WebHelper rather than from CurrentPage. Without a
            // customer, both panels keep their markup visibility and the links get no URLs.
            if (wh.CurrentCustomer != null)
            {
                this.CustomerPanel.Visible = true;
                this.NavigationPanel.Visible = true;

                this.LogOut.NavigateUrl = "javascript:logOut();";
                // InvariantCulture keeps the language id as plain digits; with language id 2 the
                // link becomes /catalog.aspx?l=2.
                this.Catalog.NavigateUrl = String.Format(CultureInfo.InvariantCulture,"/catalog.aspx?{0}={1}", "l", wh.CurrentSite.CurrentLanguage.LanguageId);
                this.OrderList.NavigateUrl = String.Format(CultureInfo.InvariantCulture,"/orderlist.aspx?{0}={1}", "l", wh.CurrentSite.CurrentLanguage.LanguageId);
                this.Cart.NavigateUrl = String.Format(CultureInfo.InvariantCulture,"/order.aspx?{0}={1}", "l", wh.CurrentSite.CurrentLanguage.LanguageId);
                // Marks at most one link active; page types other than these three leave every
                // link unmarked.
                switch (this.CurrentPage.PageType)
                {
                    case BasePage.ePageType.Catalog:
                        this.Catalog.CssClass = "active";
                        break;
                    case BasePage.ePageType.OrderList:
                        this.OrderList.CssClass = "active";
                        break;
                    case BasePage.ePageType.Cart:
                        this.Cart.CssClass = "active";
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
