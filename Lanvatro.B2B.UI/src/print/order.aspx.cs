/*
 * Stand-alone page, derived from Page rather than BasePage, that hosts the order detail control,
 * switches its stylesheet for one configured host and shows the print panel only on request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Lanvatro.B2B.UI.print
{
    public class order : System.Web.UI.Page
    {
        #region "  Web Controls"

        protected HtmlLink MainCss;
        protected PlaceHolder PrintPanel;
        protected HtmlForm form1;
        protected Lanvatro.B2B.UI.controls.orderdetail OrderDetail;

        #endregion

        #region "  Event Handlers"

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Compares the request authority (the host plus any non-default port)
            // case-insensitively with the configured host name setting.
            if (Request.Url.Authority.Equals(Lanvatro.B2B.Ecommerce.Settings.Config.DForceHostname, StringComparison.InvariantCultureIgnoreCase))
                this.MainCss.Href = "/Styles/dforce.css?20130613";
            // Only the exact value "1" shows the panel; any other value, or none, hides it.
            if (!string.IsNullOrEmpty(Request.QueryString["print"]) && Request.QueryString["print"].Equals("1"))
                this.PrintPanel.Visible = true;
            else
                this.PrintPanel.Visible = false;
        }

        #endregion
    }
}
