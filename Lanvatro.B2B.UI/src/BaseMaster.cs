/*
 * Base master page that gives typed access to its content page as a BasePage. The cast throws
 * InvalidCastException when the page derives from anything else, and OnInit passes through to
 * MasterPage.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Lanvatro.B2B.UI
{
    public class BaseMaster : MasterPage
    {
        #region Properties

        public BasePage CurrentPage
        {
            get
            {
                return (BasePage)Page;
            }
        }

        #endregion

        #region Page methods

        protected override void OnInit(EventArgs e)
        {
            if (typeof(BasePage).IsAssignableFrom(Page.GetType()))
            {
            }

            base.OnInit(e);
        }

        #endregion
    }
}
