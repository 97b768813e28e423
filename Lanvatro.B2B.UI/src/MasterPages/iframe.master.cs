/*
 * Master page for framed content that declares its head, form and content placeholders and adds no
 * load behavior; it only exposes the current language id so that content pages can read it through
 * their master.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Lanvatro.B2B.UI.MasterPages
{
    public class iframe : BaseMaster
    {
        #region "  Web Controls"

        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected ContentPlaceHolder ContentPlaceHolder1;

        #endregion

        #region "  Properties"

        /// <summary>
        /// Read-only; follows CurrentPage.CurrentSite.CurrentLanguage on every access and does not
        /// cache the value.
        /// </summary>
        public int LanguageId
        {
            get { return CurrentPage.CurrentSite.CurrentLanguage.LanguageId; }
        }

        #endregion
        #region "  Event Handlers"

        #region " Master"

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #endregion
    }
}
