/*
 * Request-bound helper combined with static formatting utilities. An instance wraps one
 * HttpContext and lazily loads, then caches for its own lifetime, the logged-in customer (found
 * through the session login id), the site engine, that customer's current web order and the
 * company. BasePage creates a fresh instance on each property access, so nothing is cached across
 * those calls. The static members build image and URL paths, pick translated texts, trim and
 * escape strings, hash values, generate random codes and format prices. GetUserIP and
 * GetArticleImage read HttpContext.Current, so they need a live request.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.Security;
using Lanvatro.B2B.Ecommerce;
using static Lanvatro.B2B.Ecommerce.Enums;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.UI
{
    public class WebHelper
    {
        /// <summary>
        /// One generator shared by every instance and thread; NextRandom draws four bytes from it
        /// per call.
        /// </summary>
        static System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create();
        /// <summary>
        /// Set once by a constructor. The parameterless constructor takes HttpContext.Current,
        /// which is null outside a request, and in that case the customer-based properties throw.
        /// </summary>
        HttpContext currentContext;

        #region  Properties

        private Customer currentCustomer;
        public Customer CurrentCustomer
        {
            get
            {
                // Loads only when nothing is cached and the session holds a login id, turning the
                // stored value back into an int through its string form. A logged-in user
                // therefore costs one service call per WebHelper instance. Where no session
                // exists, as in a handler without session state, the result stays null.
                if (currentCustomer == null && (currentContext.Session != null && currentContext.Session[Constants.Session.CustomerLoginId] != null))
                {
                    int customerLoginId = int.Parse(currentContext.Session[Constants.Session.CustomerLoginId].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    currentCustomer = Lanvatro.B2B.Ecommerce.Services.Customer.GetCustomer(customerLoginId);
                }
                return currentCustomer;
            }
            set
            {
                currentCustomer = value;
                // Assigning null clears only this instance's cache and leaves the session entry as
                // it was, so a later WebHelper still loads the previous customer.
                if (value != null)
                {
                    currentContext.Session[Constants.Session.CustomerLoginId] = value.CustomerLoginId;
                }
            }
        }

        private Engine currentSite;
        public Engine CurrentSite
        {
            get
            {
                // Cached per instance, so Engine.Instance runs at most once per WebHelper.
                if (currentSite == null) {
                    currentSite = Engine.Instance();
                }
                return currentSite;
            }
        }

        private WebOrder currentWebOrder;
        public WebOrder CurrentWebOrder
        {
            get
            {
                // Reads CurrentCustomer without a null check, so this property needs a logged-in
                // customer. The order is fetched by that customer's login id and then cached on
                // the instance.
                if (currentWebOrder == null)
                {
                    currentWebOrder = Lanvatro.B2B.Ecommerce.Services.WebOrder.GetCurrent(CurrentCustomer.CustomerLoginId);
                }
                return currentWebOrder;
            }
        }

        private Company currentCompany;
        public Company CurrentCompany
        {
            get
            {
                // Cached per instance like the other lazy properties, so the company service is
                // called at most once per WebHelper.
                if (currentCompany == null)
                {
                    currentCompany = Lanvatro.B2B.Ecommerce.Services.Company.Get();
                }

                return currentCompany;
            }
        }
        #endregion

        #region  Constructors

        public WebHelper()
        {
            currentContext = HttpContext.Current;
        }

        public WebHelper(HttpContext context)
        {
            currentContext = context;
        }

        #endregion

        #region  Methods & Function
        /// <summary>
        /// Check if the customer is already been logged in to the system.
        /// </summary>
        /// <returns></returns>
        public bool IsLoggedIn()
        {
            // Triggers CurrentCustomer's lazy session lookup, so the first call on an instance may
            // reach the customer service.
            return CurrentCustomer != null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a site-relative jpg path from optional size segments, the numeric enum value of
        /// imageType, the entity id and a URL-safe form of description. Take n as the value of
        /// eImageType.Product, with entity 12 and Red Shirt: full gives
        /// /img/800/800/n/12/Red-Shirt.jpg, and otherwise /img/190/190/n/12/Red-Shirt.jpg. Other
        /// image types without full get no size segment, as in /img/m/12/Red-Shirt.jpg.
        /// </summary>
        public static string GetImagePath(eImageType imageType, int entityId, string description, bool full = false, bool model190View = false, bool model90View = false)
        {
            string result = "/img";

            if (full)
            {
                result = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/800/800", result);
            }
            else
            {
                if (imageType == eImageType.Product)
                {
                    result = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}/{2}", result, Constants.Image.DefaultWidth, Constants.Image.DefaultHeight);
                }
            }

	    // description passes through PrepareStringForUrl, so a null description throws there.
	    result = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}/{2}/{3}.jpg", result, ((int)imageType).ToString(System.Globalization.CultureInfo.CurrentCulture), entityId, PrepareStringForUrl(description));
            return result;
        }

        /// <summary>
        /// Turns text into a hyphenated slug. Spaces become hyphens, ASCII letters, digits and
        /// hyphens are kept, accented Latin-1 letters fold to one plain lowercase letter, and
        /// everything else is dropped. For example, Café  Noir! becomes Café Noir!, then
        /// Café-Noir!, and finally Cafe-Noir.
        /// </summary>
        public static string PrepareStringForUrl(string value)
        {
            // A single pass over non-overlapping pairs: four spaces become two, then two hyphens,
            // which the final collapse turns into one.
            value = value.Replace("  ", " ");
            value = value.Replace(" ", "-");

            StringBuilder sb = new StringBuilder();

            foreach (char c in value)
            {
                // Convert.ToInt16 throws OverflowException for characters above 32767, so text
                // containing them makes the whole call throw.
                short charCode = Convert.ToInt16(c);

                // 45 is the hyphen, 48 to 57 are the digits, and 65 to 90 and 97 to 122 are the
                // ASCII letters; these are copied unchanged, case included.
                if (charCode == 45 || (charCode >= 48 && charCode <= 57) || (charCode >= 65 && charCode <= 90) || (charCode >= 97 && charCode <= 122))
                {
                    sb.Append(c);
                }
                else if ((charCode >= 192 && charCode <= 198) || (charCode >= 224 && charCode <= 230))
                {
                    sb.Append('a');
                }
                else if (charCode == 199 || charCode == 231)
                {
                    sb.Append('c');
                }
                else if ((charCode >= 200 && charCode <= 203) || (charCode >= 232 && charCode <= 235))
                {
                    sb.Append('e');
                }
                else if ((charCode >= 204 && charCode <= 207) || (charCode >= 236 && charCode <= 239))
                {
                    sb.Append('i');
                }
                else if (charCode == 208 || charCode == 240)
                {
                    sb.Append('d');
                }
                else if (charCode == 209 || charCode == 241)
                {
                    sb.Append('n');
                }
                else if ((charCode >= 210 && charCode <= 214) || (charCode >= 242 && charCode <= 246))
                {
                    sb.Append('o');
                }
                else if ((charCode >= 217 && charCode <= 220) || (charCode >= 249 && charCode <= 252))
                {
                    sb.Append('u');
                }
                else if (charCode == 221 || charCode == 253 || charCode == 255)
                {
                    sb.Append('y');
                }
                else if (charCode == 223 || charCode == 254)
                {
                    sb.Append('b');
                }
                else
                {
                    //this is not a valid char...
                }
            }

            // Collapses double hyphens once and strips trailing ones. A leading hyphen stays, so
            // an input of space then Shoe gives -Shoe.
            return sb.ToString().Replace("--", "-").TrimEnd('-');
        }

        /// <summary>
        /// Looks up the translation whose LanguageCode equals languageCode exactly, case-sensitive
        /// under the current culture, and returns defaultValue when none matches. With
        /// includeDefault both texts are joined, so Blouse with a found Blusa gives Blouse - Blusa.
        /// </summary>
        public static string GetDescription(string languageCode, TranslationList l, string defaultValue, bool includeDefault = false)
        {
            Translation val = l.Find(d => d.LanguageCode.Equals(languageCode, StringComparison.CurrentCulture));

            if (val == null)
            {
                return defaultValue;
            }

            if (includeDefault)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} - {1}", defaultValue, val.Description);
            }
            return val.Description;

        }

        /// <summary>
        /// Same lookup and result rules as the TranslationList overload, applied to article
        /// translations.
        /// </summary>
        public static string GetDescription(string languageCode, ArticleTranslationList l, string defaultValue, bool includeDefault = false)
        {
            ArticleTranslation val = l.Find(d => d.LanguageCode.Equals(languageCode, StringComparison.CurrentCulture));

            if (val == null)
            {
                return defaultValue;
            }

            if (includeDefault)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} - {1}", defaultValue, val.Description);
            }
            return val.Description;
        }

        /// <summary>
        /// Returns the part of the subtitle before the first space-hyphen-space separator, or the
        /// whole subtitle when that separator is absent or starts the text. A missing translation
        /// or an empty subtitle gives an empty string. For example, Summer - 2 pieces yields
        /// Summer.
        /// </summary>
        public static string GetSubTitle(string languageCode, ArticleTranslationList l)
        {
            ArticleTranslation val = l.Find(d => d.LanguageCode.Equals(languageCode, StringComparison.CurrentCulture));
            if (val == null)
            {
                return string.Empty;
            }
            
            if(!string.IsNullOrEmpty(val.SubTitle))
            {
                if( val.SubTitle.IndexOf(" - ") > 0)
                {
                    return val.SubTitle.Substring(0, val.SubTitle.IndexOf(" - "));
                }
                else
                {
                    return val.SubTitle;
                }
            }

            return string.Empty;       
        }

        /// <summary>
        /// Text longer than the limit is cut so that the result, including "...", is exactly
        /// maxLength. For example, "abcdefgh" with a limit of 6 gives "abc...". The limit must be
        /// at least 3.
        /// </summary>
        public static string GetMaxString(string value, int maxLength)
        {
            // Null and empty input both return string.Empty rather than null.
            if (!string.IsNullOrEmpty(value))
            {
                if (value.Length <= maxLength)
                {
                    return value;
                }
                else
                {
                    // With maxLength 3, any longer text yields just the three dots.
                    return value.Substring(0, maxLength - 3) + "...";
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the MD5 digest of the UTF-8 bytes of value as 32 lowercase hex characters, two
        /// for each byte of the 16-byte hash.
        /// </summary>
        public static string CreateMD5Hash(string value)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();

            byte[] bs = System.Text.Encoding.UTF8.GetBytes(value);

            bs = x.ComputeHash(bs);

            System.Text.StringBuilder s = new System.Text.StringBuilder();

            foreach (byte b in bs)
            {
                s.Append(b.ToString("x2", System.Globalization.CultureInfo.CurrentCulture).ToLowerInvariant());
            }

            return s.ToString();
        }

        /// <summary>
        /// Escapes text for a single-quoted JavaScript string literal, as showAlert builds.
        /// Backslashes are doubled first so that the backslashes added by the later replacements
        /// are not doubled again; It's becomes It\'s.
        /// </summary>
        public static string ScriptifyString(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Returns a value from minValue inclusive to maxValue exclusive by reducing four random
        /// bytes modulo the range width. For example, NextRandom(65, 91) covers 26 values, 65 to
        /// 90. maxValue must exceed minValue, because equal bounds divide by zero.
        /// </summary>
        private static int NextRandom(int minValue, int maxValue)
        {
            byte[] bytes = new byte[4];
            random.GetBytes(bytes);
            return minValue + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(maxValue - minValue));
        }

        /// <summary>
        /// Builds size characters, each picked by a two-way draw between an uppercase letter A to Z
        /// and a digit 1 to 9. Zero never appears, and a size of 0 or less gives an empty string.
        /// </summary>
        public static string GetRandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < size; i++)
            {
                int number = NextRandom(0, 2);
                switch (number)
                {
                    case 0:
                        char ch = Convert.ToChar(NextRandom(65, 91));
                        builder.Append(ch);
                        break;

                    case 1:
                        int value = NextRandom(1, 10);
                        builder.Append(value);
                        break;
                    default: break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// bool.ToString yields True or False, so the src is /images/True.png or /images/False.png
        /// with that capitalization.
        /// </summary>
        public static string GetBoolImage(bool value)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, @"<img src=""/images/{0}.png"" />", value.ToString());
        }

        /// <summary>
        /// Takes the first comma-separated entry of the X-Forwarded-For header when one is present,
        /// without trimming spaces, and otherwise the connection's REMOTE_ADDR.
        /// </summary>
        public static string GetUserIP()
        {
            string ipList = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

            if (!string.IsNullOrEmpty(ipList))
            {
                return ipList.Split(',')[0];
            }

            return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        }

        /// <summary>
        /// Maps the virtual path to disk and returns it only if the file exists there, and
        /// otherwise returns the placeholder. showOriginal picks the original subfolder, and each
        /// call checks the file system.
        /// </summary>
        public static string GetArticleImage(string articleCode, bool showOriginal = false)
        {
            string image = string.Empty;

            if (showOriginal)
            {
                image = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/articleimages/original/{0}.jpg", articleCode);
            }
            else
            {
                image = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/articleimages/{0}.jpg", articleCode);
            }

            if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(image)))
            {
                return image;
            }
            else
            {
                return "/images/no-image-available.jpg";
            }
        }

        /// <summary>
        /// The euro entity prefixes the amount, and the 0.## format keeps at most two decimals and
        /// drops trailing zeros. So 12.50 gives &amp;euro; 12.5, and 12 gives &amp;euro; 12. The
        /// number itself is formatted with the current culture, since only the outer format call is
        /// invariant.
        /// </summary>
        public static string ShowPrice(decimal value)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "&euro; {0}", value.ToString("0.##"));
        }

        /// <summary>
        /// Fetches the language list on each call and returns the code of the entry with this id.
        /// </summary>
        public static string GetLanguageCodeFromId(int languageId)
        {
            return Lanvatro.B2B.Ecommerce.Services.Language.GetLanguageList().Find(l => l.LanguageId == languageId).LanguageCode;
        }

        #endregion
    }
}
