/*
 * Stores the current request's HttpContext in one static field shared by all requests and threads.
 */
using System.Web;

namespace Lanvatro.B2B.UI
{
    public static class WebContext
    {
        private static System.Web.HttpContext currentContext;

        public static void FillContext()
        {
            currentContext = System.Web.HttpContext.Current;
        }
    }
}
