/*
 * Login page that handles a query-string action before anything else and otherwise renders the
 * login form. During OnInit on a first request, action=login redirects to the home page and
 * action=logout clears the session login. Bind then fills the language list and prefills the form
 * from the remember-me cookies. The log-in button runs the client script tryToLogOn, so this class
 * never checks credentials itself.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce;
using static Lanvatro.B2B.Ecommerce.Enums;
using Lanvatro.B2B.Ecommerce.Domain;
using System.Globalization;
using System.Security.AccessControl;
using System.Collections.Generic;
using Lanvatro.B2B.Web.Webcontrols;

namespace Lanvatro.B2B.UI
{
    public class login : BasePage
    {
        #region "  Event Handlers"

        #region " Page"

        protected override void OnInit(EventArgs e)
        {
            // CheckAction runs before base.OnInit, so the action=login redirect happens before the
            // base page initializes.
            if (!Page.IsPostBack)
            {
                this.CheckAction();
            }
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.Bind();
            }
        }

        #endregion " Page"

        #endregion

        #region "  Web Controls"

        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral cLogin;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral ml4;
        protected DropDownList LanguageList;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral ml1;
        protected TextBox UserName;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral ml2;
        protected TextBox Password;
        protected Lanvatro.B2B.Web.Webcontrols.ContentLiteral ml5;
        protected CheckBox RememberMe;
        protected ContentButton LogIn;

        #endregion

        #region "  Private Functions"

        private void Bind()
        {
            this.LanguageList.Items.Clear();
            foreach (Ecommerce.Domain.Language li in this.CurrentSite.CurrentLanguageList)
            {
                this.LanguageList.Items.Add(new ListItem(li.LanguageDescription, li.LanguageId.ToString()));
            }

            // Language selection order: the "l" query value comes first, then the language cookie.
            // A value not found in the list leaves the default selection in place.
            if (!string.IsNullOrEmpty(Request.QueryString["l"]))
            {
                ListItem li = this.LanguageList.Items.FindByValue(Request.QueryString["l"]);
                if (li != null)
                {
                    this.LanguageList.ClearSelection();
                    li.Selected = true;
                }
            }
            else if (Request.Cookies.AllKeys.Contains("COOKIES:LANGUAGEID"))
            {
                ListItem li = this.LanguageList.Items.FindByValue(Request.Cookies["COOKIES:LANGUAGEID"].Value);
                if (li != null)
                {
                    this.LanguageList.ClearSelection();
                    li.Selected = true;
                }
            }

            // The onclick returns the script's result, so the button posts back only when
            // tryToLogOn returns true.
            this.LogIn.Attributes.Add("onclick", "return tryToLogOn()");

            // A login cookie exists only when remember-me was chosen at an earlier login, so the
            // box is checked along with filling in the name.
            if (Request.Cookies.AllKeys.Contains("COOKIES:CUSTOMERLOGIN"))
            {
                this.UserName.Text = Request.Cookies["COOKIES:CUSTOMERLOGIN"].Value;
                this.RememberMe.Checked = true;
            }
        }

        private void CheckAction()
        {
            if (!string.IsNullOrEmpty(Request.QueryString["action"]))
            {
                string action = Request.QueryString["action"];
                switch (action)
                {
                    case "login":
                        this.PerformLogIn();
                        break;
                    case "logout":
                        this.PerformLogOut();
                        break;
                    default: break;
                }
            }
        }

        private void PerformLogIn()
        {
            // Carries the "l" query value over. Response.Redirect ends the response here, so Bind
            // does not run on this path.
            string redirectUrl = string.Format(CultureInfo.CurrentCulture, @"/default.aspx?l={0}", Request.QueryString["l"]);
            this.Response.Redirect(redirectUrl);
        }

        private void PerformLogOut()
        {
            // Logout acts only when the session holds a customer login id; afterwards the page
            // renders the login form as usual.
            if (Session != null && Session["SESSION:CUSTOMERLOGINID"] != null)
            {
                Session.Remove("SESSION:CUSTOMERLOGINID");
                this.CurrentCustomer = null;
            }
        }

        #endregion
    }
}
