/*
 * Iframe page hosting the catalog control. OnInit marks the page as a catalog page before base
 * initialisation runs, and ProductGroupId reads the request value pg.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Lanvatro.B2B.UI.iframe
{
    public class catalog : BasePage
    {
        #region controls

        protected Lanvatro.B2B.UI.controls.catalog ArticleCatalog;

        #endregion

        #region public properties

        public Int32 ProductGroupId
        {
            get
            {
                // A missing or empty pg gives 0; a non-numeric value makes Int32.Parse throw.
                if (String.IsNullOrEmpty(this.Request["pg"]))
                    return 0;
                else
                    return Int32.Parse(this.Request["pg"]);
            }
        }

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
