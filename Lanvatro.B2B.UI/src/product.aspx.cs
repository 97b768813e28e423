/*
 * Catalog product page whose content comes entirely from the Product user control; the code-behind
 * only sets the page type to Catalog before the base page initializes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.UI
{
    public class product : BasePage
    {
        #region "  Event Handlers"

        #region " Page"

        protected override void OnInit(EventArgs e)
        {
            this.PageType = ePageType.Catalog;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion " Page"

        #endregion

        #region "  Web Controls"

        protected Lanvatro.B2B.UI.controls.product Product;

        #endregion
    }
}
