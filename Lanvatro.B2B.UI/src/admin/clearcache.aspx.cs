/*
 * Removes the cached literal list from the ASP.NET application cache if it is present, then calls
 * Image.CleanWebImages on every load of this page.
 */
using System;
using Lanvatro.B2B.Ecommerce.Services;

namespace Lanvatro.B2B.UI.admin
{
    public partial class clearcache : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (System.Web.HttpContext.Current.Cache["B2B::LITERALLIST"] != null)
            {
                System.Web.HttpContext.Current.Cache.Remove("B2B::LITERALLIST");
            }

            Image.CleanWebImages();
        }
    }
}
