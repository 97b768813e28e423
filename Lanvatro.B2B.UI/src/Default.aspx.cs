/*
 * Forwards every visit to the default page to the catalog in the site's current language, with
 * catalog type your. For example, language id 2 yields /catalog.aspx?l=2&ct=your.
 * Response.Redirect ends the current response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Services;

namespace Lanvatro.B2B.UI
{
    public partial class Default : BasePage
    {
        #region Page method

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect(string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}.aspx?{1}={2}&{3}={4}", 
                "catalog", 
                Constants.QueryString.LanguageId, 
                CurrentSite.CurrentLanguage.LanguageId, 
                Constants.QueryString.CatalogType, 
                "your"));
        }

        #endregion
    }
}
