/*
 * Groups string keys and defaults used across the UI as nested classes of constants, so pages and
 * helpers share one spelling for each cookie, session entry, image size and query-string name.
 */
using System;

namespace Lanvatro.B2B.UI
{
    public class Constants
    {
        public class Cookies
        {
            public const string CustomerLogin = "COOKIES:CUSTOMERLOGIN";
            public const string LanguageId = "COOKIES:LANGUAGEID";
        }

        public class Session
        {
            /// <summary>
            /// WebHelper.CurrentCustomer stores and reads the customer's login id under this key.
            /// </summary>
            public const string CustomerLoginId = "SESSION:CUSTOMERLOGINID";

            public const string FilterProductgroupId = "SESSION:PRODUCTGROUPID";
            public const string FilterBrandList = "SESSION:BRANDLIST";
            public const string FilterProjectList = "SESSION:PROJECTLIST";
        }

        public class Image
        {
            /// <summary>
            /// Kept as strings because GetImagePath inserts them straight into the path, giving
            /// /img/190/190/...
            /// </summary>
            public const string DefaultWidth = "190";
            public const string DefaultHeight = "190";
        }

        public class QueryString
        {
            public const string Action = "action";
            public const string CustomerId = "custid";
            /// <summary>
            /// Default.aspx builds the catalog link from l and ct, and catalog reads pg.
            /// </summary>
            public const string LanguageId = "l";
            public const string Parameters = "params";
            public const string CatalogType = "ct";
            public const string ProductId = "p";
            public const string ProductGroupId = "pg";
            public const string OrderId = "oid";
        }
    }

}
