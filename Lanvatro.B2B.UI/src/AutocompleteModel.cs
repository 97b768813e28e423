using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.UI
{
    /// <summary>
    /// IRequiresSessionState is needed so that WebHelper can read the logged-in customer from the
    /// session. Anonymous users search with customerId 0.
    /// </summary>
    public class AutocompleteModel : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return false; } }
        public void ProcessRequest(HttpContext context)
        {
            var container = new AutoComplete();

            //get current user info
            WebHelper webHelper = new WebHelper(context);
            int customerId = webHelper.IsLoggedIn() ? webHelper.CurrentCustomer.CustomerId : 0;
            
            // get the query typed in by the user ( this will be a url encoded string )
            container.query = HttpContext.Current.Request["query"];

            container.suggestions = new List<string>();
            container.data = new List<string>();

            // Suggestions and data are filled in the same loop, so index i of each list refers to
            // the same article.
            foreach(var item in Lanvatro.B2B.Ecommerce.Services.Article.GetArticleListByAutocomplete(customerId, container.query))
            {
                container.suggestions.Add(item.Value);
                container.data.Add(item.Key.ToString(System.Globalization.CultureInfo.CurrentCulture));
            }

            // serialize the object as a json string
            System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            //serialize the c# object (which in this case is a list) as json, so it can be fed to the page as a json object
            String JSONString = oSerializer.Serialize(container);

            // return the result to the page
            context.Response.Clear();
            context.Response.ContentType = "application/json";
            // The length header counts the bytes of the JSON in the response encoding. The headers
            // are flushed before the body is written.
            context.Response.AddHeader("content-disposition", "attachment; filename=export.json");
            context.Response.AddHeader("content-length", context.Response.ContentEncoding.GetByteCount(JSONString).ToString(System.Globalization.CultureInfo.CurrentCulture));
            context.Response.Flush();
            context.Response.Write(JSONString);
        }

    }
}
