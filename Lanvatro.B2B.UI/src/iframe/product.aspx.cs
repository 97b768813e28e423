/*
 * Iframe page hosting the product control; OnInit sets PageType to Catalog before base.OnInit, so
 * it is classed as a catalog page like the iframe catalog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Lanvatro.B2B.UI.iframe
{
    public class product : BasePage
    {
        #region controls

        protected Lanvatro.B2B.UI.controls.product Product;

        #endregion

        #region protected methods

        protected override void OnInit(EventArgs e)
        {
            this.PageType = ePageType.Catalog;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
