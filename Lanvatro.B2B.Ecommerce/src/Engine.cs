using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Interfaces;
using Lanvatro.B2B.Ecommerce.Settings;
using System;
using System.Globalization;
using System.Linq;
using System.Web;

namespace Lanvatro.B2B.Ecommerce
{
    /// <summary>
    /// Abstract factory for the data-access objects. The concrete type is chosen from
    /// configuration. It also holds the current language and literal lists.
    /// </summary>
    public abstract class Engine
    {
        private Language currentLanguage;
        private LanguageList currentLanguageList;
        private LiteralList currentLiteralList;

        #region Abstract methods

        internal abstract ILanguage LanguageInstance();
        internal abstract ILiteral LiteralInstance();
        internal abstract ICompany CompanyInstance();
        internal abstract IImage ImageInstance();
        internal abstract ICustomer CustomerInstance();
        internal abstract IDeliveryAddress DeliveryAddressInstance();
        internal abstract IWebOrder WebOrderInstance();
        internal abstract ICustomerProject CustomerProjectInstance();
        internal abstract IArticle ArticleInstance();
        internal abstract IArticleGroup ArticleGroupInstance();
        internal abstract IBrand BrandInstance();

        #endregion

        protected Engine() { }

        /// <summary>
        /// Return EngineInstance
        /// </summary>
        public static Engine Instance()
        {
            return CreateEngineInstance();
        }
        /// <summary>
        /// Return engine instance based on configured EngineType.
        /// </summary>
        private static Engine CreateEngineInstance()
        {
            string engineType = Config.B2BCommunicationType;

            // The setting must be an assembly-qualified type name unless the type is in this
            // assembly. An unknown name gives null, and IsAssignableFrom(null) is false, so it
            // throws below.
            Type pluginType = Type.GetType(engineType);
            Type expected = typeof(Engine);

            if (!expected.IsAssignableFrom(pluginType))
            {
                throw new ArgumentException("The requested EngineType can not be derived, therefor can not be created by this abstract enginemethod.");
            }
            // Needs a public parameterless constructor.
            return (Engine)Activator.CreateInstance(pluginType);
        }

        /// <summary>
        /// Get the current language
        /// Searches for querystring param first.
        /// </summary>
        /// <remarks>
        /// Normally we want the language from the session.
        /// However, if the session is not yet created we want to attempt to get the language
        /// from theQueryString. Note this value can not be trusted however. Therefor we first
        /// attempt to set the value to the current session before we use it.
        /// </remarks>
        public Language CurrentLanguage
        {
            // Resolved once per engine instance and then kept.
            get 
            {
                if (currentLanguage == null)
                {
                    LanguageList languageList = CurrentLanguageList;

                    int languageId;
                    if (HttpContext.Current != null && int.TryParse(HttpContext.Current.Request.QueryString["l"], NumberStyles.Integer, CultureInfo.CurrentCulture, out languageId))
                    {
                        // The query value "l" is matched against the loaded language ids. If it is
                        // not an integer or has no match, the first language is used instead.
                        Language match = languageList.Find(l => l.LanguageId == languageId);
                        if (match != null)
                        {
                            currentLanguage = match;
                        }
                    }

                    if (currentLanguage == null)
                    {
                        // Falls back to the first listed language. An empty list gives null.
                        currentLanguage = languageList.FirstOrDefault<Language>();
                    }
                }

                return currentLanguage;
            }
        }

        /// <summary>
        /// Retrieve current LanguageList from Cache or SQL
        /// </summary>
        public LanguageList CurrentLanguageList
        {
            get 
            {
                // The shared cache is read only inside a request, because HttpContext.Current is
                // null outside one.
                if (currentLanguageList == null && HttpContext.Current != null)
                {
                    currentLanguageList = LanguageListCache.GetCacheItem("B2B::LANGUAGELIST");
                }
                if (currentLanguageList == null)
                {
                    currentLanguageList = Services.Language.GetLanguageList();
                    if (currentLanguageList != null && HttpContext.Current != null)
                    {
                        // A list loaded outside a request is not cached, so each such engine
                        // queries again.
                        LanguageListCache.SetCacheItem("B2B::LANGUAGELIST", currentLanguageList);
                    }
                }

                return currentLanguageList;
            }
            set
            {
                currentLanguageList = value;
            }
        }
        /// <summary>
        /// Retrieve LiteralList from cache or SQL
        /// </summary>
        public LiteralList CurrentLiteralList
        {
            get
            {
                // Unlike the language list, this getter uses HttpContext.Current without a null
                // check, so it needs a running request.
                if (currentLiteralList == null)
                {
                    currentLiteralList = LiteralListCache.GetCacheItem("B2B::LITERALLIST");
                }
                if (currentLiteralList == null)
                {
                    currentLiteralList = Services.Literal.GetLiteralList();
                    if (currentLiteralList != null)
                    {
                        LiteralListCache.SetCacheItem("B2B::LITERALLIST", currentLiteralList);
                    }
                }

                return currentLiteralList;
            }
            set
            {
                currentLiteralList = value;
            }
        }
    }
}
