/*
 * Code-behind for the catalog page. OnInit marks the page as Catalog before base initialization
 * runs. ProductGroupId reads pg from the request: missing or empty gives 0, and non-numeric text
 * throws FormatException.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Lanvatro.B2B.UI
{
    public partial class catalog : BasePage
    {
        public int ProductGroupId { get
            {
                return string.IsNullOrEmpty(Request[Constants.QueryString.ProductGroupId]) ? 0 : int.Parse(Request[Constants.QueryString.ProductGroupId]);
            } }

        protected override void OnInit(EventArgs e)
        {
            PageType = ePageType.Catalog;

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
