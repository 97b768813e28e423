/*
 * Script-callable login service that validates credentials and reports the outcome as a
 * LoginStatus with a localized message. On success it stores the customer on WebHelper, writes or
 * expires the remember-me cookies, and returns a Url to login.aspx with action=login, a page that
 * then redirects to the home page. login.aspx reads the two cookies written here to prefill the
 * user name and the language.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.Services;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce;
using static Lanvatro.B2B.Ecommerce.Enums;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.UI
{
    [WebService(Namespace = "http://lanvatro.b2b/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class login1 : System.Web.Services.WebService
    {
        [WebMethod(EnableSession = true)]
        public LoginStatus TryLogon(string login, string password, int languageId, bool rememberMe)
        {
            int customerLoginId = 0;
            // ValidLogin fills customerLoginId through the ref argument; the value is used only in
            // the Success case.
            eLoginStatus status = Ecommerce.Services.Customer.ValidLogin(ref customerLoginId, login, password);

            LoginStatus ls = new LoginStatus();
            // Any status other than the three handled here leaves ls with the values its
            // constructor set.
            switch (status)
            {
                case eLoginStatus.InvalidPassword:
                    ls.Failed = true;
                    ls.Message = Ecommerce.Engine.Instance().CurrentLiteralList.Find("login.invalidpassword", "Invalid password!").Value;
                    ls.Url = string.Empty;
                    break;
                case eLoginStatus.InvalidUserName:
                    ls.Failed = true;
                    ls.Message = Ecommerce.Engine.Instance().CurrentLiteralList.Find("login.invalidusername", "Invalid username!").Value;
                    ls.Url = string.Empty;
                    break;
                case eLoginStatus.Success:
                    ls.Failed = false;
                    ls.Message = string.Empty;
                    // The customer and cookies are set before the URL is built, so the login is
                    // already in place when the client follows the URL.
                    PerformLogin(customerLoginId, languageId, rememberMe);
                    // The action value "login" is what makes login.aspx's CheckAction redirect to
                    // default.aspx.
                    ls.Url = string.Format(CultureInfo.CurrentCulture, @"/login.aspx?{0}={1}&{2}={3}", Constants.QueryString.LanguageId, languageId, Constants.QueryString.Action, "login");
                    break;
            }

            return ls;
        }

        private void PerformLogin(int customerLoginId, int languageId, bool rememberMe)
        {
            WebHelper web = new WebHelper();
            web.CurrentCustomer = Ecommerce.Services.Customer.GetCustomer(customerLoginId);

            // Remember-me keeps the login name and the language id in cookies for one month.
            if (rememberMe)
            {
                // Only the login cookie's presence is checked. The Response.Cookies indexer
                // creates a cookie when it is missing, so the language cookie is written in either
                // case.
                if (HttpContext.Current.Request.Cookies.AllKeys.Contains("COOKIES:CUSTOMERLOGIN"))
                {
                    HttpContext.Current.Response.Cookies["COOKIES:CUSTOMERLOGIN"].Value = web.CurrentCustomer.LoginName;
                    HttpContext.Current.Response.Cookies["COOKIES:CUSTOMERLOGIN"].Expires = DateTime.Now.AddMonths(1);
                    HttpContext.Current.Response.Cookies["COOKIES:LANGUAGEID"].Value = languageId.ToString();
                    HttpContext.Current.Response.Cookies["COOKIES:LANGUAGEID"].Expires = DateTime.Now.AddMonths(1);
                }
                else
                {
                    HttpCookie cookie = new HttpCookie("COOKIES:CUSTOMERLOGIN");
                    cookie.Expires = DateTime.Now.AddMonths(1);
                    cookie.Value = web.CurrentCustomer.LoginName;
                    HttpContext.Current.Response.Cookies.Add(cookie);

                    cookie = new HttpCookie("COOKIES:LANGUAGEID");
                    cookie.Expires = DateTime.Now.AddMonths(1);
                    cookie.Value = languageId.ToString();
                    HttpContext.Current.Response.Cookies.Add(cookie);
                }
            }
            else
            {
                // Without remember-me, each existing cookie is sent back with yesterday's expiry
                // so the browser discards it; the login itself is not affected.
                if (HttpContext.Current.Request.Cookies.AllKeys.Contains("COOKIES:CUSTOMERLOGIN"))
                    HttpContext.Current.Response.Cookies["COOKIES:CUSTOMERLOGIN"].Expires = DateTime.Now.AddDays(-1);
                if (HttpContext.Current.Request.Cookies.AllKeys.Contains("COOKIES:LANGUAGEID"))
                    HttpContext.Current.Response.Cookies["COOKIES:LANGUAGEID"].Expires = DateTime.Now.AddDays(-1);
            }
        }
    }
}
