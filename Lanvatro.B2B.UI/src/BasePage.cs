/*
 * Shared base for the site's pages. It keeps view state in its own compressed,
 * machine-key-protected hidden field __CVS, and it exposes customer, site and order data through a
 * new WebHelper on each access. It also offers helpers for head tags, redirects and jQuery alerts.
 * Saving state runs serialize, gzip and MachineKey.Encode in that order, and loading runs the
 * exact reverse, with both directions using the one ObjectStateFormatter in _formatter. The head
 * helpers need a server-side head element.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Web.Security;
using System.Web.SessionState;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Settings;
using System.IO;

namespace Lanvatro.B2B.UI
{
    public class BasePage : Page
    {
        /// <summary>
        /// Per-page-instance formatter used both when state is saved and when it is loaded.
        /// </summary>
        private ObjectStateFormatter _formatter = new ObjectStateFormatter();

        #region Enums

        /// <summary>
        /// Page kinds a derived page can store in PageType. catalog sets Catalog in OnInit, and a
        /// page that sets nothing keeps Unknown, the default value 0.
        /// </summary>
        public enum ePageType
        {
            Unknown,
            Catalog,
            OrderList,
            Cart,
        }

        #endregion

        #region Properties

        public ePageType PageType { get;set;}

        /// <summary>
        /// True when the request authority (the host, plus the port when it is not the default)
        /// equals Config.DForceHostname, ignoring case.
        /// </summary>
        public bool IsDForce
        {
            get
            {
                return Request.Url.Authority.Equals(Config.DForceHostname, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        #endregion

        #region Shared Properties

        /// <summary>
        /// Each get or set builds a new WebHelper on HttpContext.Current, so nothing is cached
        /// between accesses. Every read may reload the customer from the session login id, and a
        /// set stores that id in session.
        /// </summary>
        public Customer CurrentCustomer
        {
            get
            {
                return new WebHelper().CurrentCustomer;
            }
            set
            {
                new WebHelper().CurrentCustomer = value;
            }
        }

        public Engine CurrentSite
        {
            get
            {
                return new WebHelper().CurrentSite;
            }
        }

        /// <summary>
        /// Needs a logged-in customer, because WebHelper.CurrentWebOrder reads the customer's login
        /// id without a null check.
        /// </summary>
        public WebOrder CurrentWebOrder
        {
            get
            {
                return new WebHelper().CurrentWebOrder;
            }
        }

        public System.Web.UI.MasterPage CurrentMasterPage
        {
            get
            {
                return Master;
            }
        }

        #endregion
        #region Page methods

        /// <summary>
        /// Serializes state with _formatter and gzips the bytes. It then protects them with
        /// MachineKey.Encode, where MachineKeyProtection.All both encrypts and signs, and writes
        /// the resulting text into the hidden field __CVS. LoadPageStateFromPersistenceMedium must
        /// undo these steps in reverse order.
        /// </summary>
        protected override void SavePageStateToPersistenceMedium(object state)
        {

            //give this crippled HTTP protocol enough information to deal with the ASP.NET view state, with our compression
            MemoryStream ms = new MemoryStream();
            _formatter.Serialize(ms, state);
            Byte[] buffer = ms.ToArray();
            ClientScript.RegisterHiddenField("__CVS", MachineKey.Encode(Compress(buffer), MachineKeyProtection.All));
        }


        /// <summary>
        /// Reverses the save: it decodes and verifies __CVS with the same protection level, then
        /// gunzips. The bytes are re-encoded as Base64 because the string overload of
        /// ObjectStateFormatter.Deserialize expects Base64 text.
        /// </summary>
        protected override object LoadPageStateFromPersistenceMedium()
        {
            //fetch the ASP.NET view state from our crippled HTTP POST by decompressing it.
            byte[] buffer = MachineKey.Decode(Request.Form["__CVS"], MachineKeyProtection.All);
            buffer = Decompress(buffer);
            return _formatter.Deserialize(Convert.ToBase64String(buffer));
        }

        #endregion

        #region GZip Methods

        /// <summary>
        /// leaveOpen is true so that Close can flush the gzip footer into output without disposing
        /// it. ToArray must come after Close, or the compressed data would be incomplete.
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            var gzip = new System.IO.Compression.GZipStream(output, System.IO.Compression.CompressionMode.Compress, true);
            gzip.Write(data, 0, data.Length);
            gzip.Close();
            return output.ToArray();
        }

        /// <summary>
        /// Copies the input into a stream, then reads the decompressed data in 64-byte chunks until
        /// Read returns 0, so the output size need not be known in advance.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            MemoryStream input = new MemoryStream();
            input.Write(data, 0, data.Length);
            input.Position = 0;
            var gzip = new System.IO.Compression.GZipStream(input, System.IO.Compression.CompressionMode.Decompress, true);
            MemoryStream output = new MemoryStream();
            byte[] buff = new byte[64];
            int read = gzip.Read(buff, 0, buff.Length);
            while (read > 0)
            {
                output.Write(buff, 0, read);
                read = gzip.Read(buff, 0, buff.Length);
            }

            gzip.Close();
            return output.ToArray();
        }

        #endregion

        #region HTML Control methods

        /// <summary>
        /// Inserts the meta tag at index 1 of the head's controls, so the page needs a server-side
        /// head that already holds at least one control. Both lang and xml:lang receive the
        /// lowercased language, and a null language throws.
        /// </summary>
        public void SetMetaTags(string name, string content, string language)
        {
            var meta = new System.Web.UI.HtmlControls.HtmlMeta();
            meta.Name = name;
            meta.Content = content;
            meta.Attributes.Add("lang", language.ToLower());
            meta.Attributes.Add("xml:lang", language.ToLower());

            Header.Controls.AddAt(1, meta);
        }

        /// <summary>
        /// Appends a stylesheet link to the head. A null or empty media becomes all.
        /// </summary>
        public void AddCssPage(string page, string media)
        {
            var g = new System.Web.UI.HtmlControls.HtmlLink();
            g.Href = page;

            g.Attributes.Add("rel", "Stylesheet");
            g.Attributes.Add("type", "text/css");
            if (string.IsNullOrEmpty(media))
            {
                g.Attributes.Add("media", "all");
            }
            else
            {
                g.Attributes.Add("media", media);
            }
            Header.Controls.Add(g);
        }

        /// <summary>
        /// Appends an external script element pointing at page to the end of the head.
        /// </summary>
        public void AddScriptPage(string key, string page)
        {
            var g = new System.Web.UI.HtmlControls.HtmlGenericControl("script");
            g.Attributes.Add("type", "text/javascript");
            g.Attributes.Add("src", page);
            
            Header.Controls.Add(g);
        }

        #endregion

        #region  Methods

        /// <summary>
        /// Sends a permanent 301 status with a Location header but does not end the response, so
        /// the rest of the page lifecycle still runs and renders a body.
        /// </summary>
        public void Redirect(string page)
        {
            Response.Status = "301 Moved Permanently";
            Response.AddHeader("Location", page);
        }

        public void SetPageTitle(string value)
        {
            this.Page.Title = value;
        }

        #endregion

        #region Show Messages
        /// <summary>
        /// Queues a jQuery ready handler that calls jAlert with the message first and the title
        /// second, both escaped by ScriptifyString for single-quoted literals. Because the key is
        /// fixed, RegisterStartupScript ignores later calls with the same type and key, so each
        /// page request shows at most one such alert.
        /// </summary>
        public void showAlert(string title, string message)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("$(document).ready(function () {");
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "jAlert('{1}', '{0}', null);", WebHelper.ScriptifyString(title), WebHelper.ScriptifyString(message));
            sb.AppendLine("});");

            ClientScript.RegisterStartupScript(this.GetType(), "Alert.Message", sb.ToString(), true);
        }

        #endregion
    }
}
