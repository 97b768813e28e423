/*
 * Application-level hooks for the site. Each new session gets a 180-minute timeout, since
 * Session.Timeout counts minutes. Every request begins by handing its HttpContext to
 * WebContext.FillContext. The start, authentication, error and end handlers are empty, so those
 * events do nothing extra.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce;
using System.Web.Routing;

namespace Lanvatro.B2B.UI
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            Session.Timeout = 180;
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
            WebContext.FillContext();
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }
    }
}
