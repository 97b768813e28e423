/*
 * Supplies the SQL Server implementations for every abstract factory method of Engine, whose
 * CreateEngineInstance builds this class by reflection when the configured engine type names it.
 * The class adds no fields, so the only state that outlives a call is the language and literal
 * state inherited from Engine.
 */
using Lanvatro.B2B.Ecommerce.Interfaces;

namespace Lanvatro.B2B.Ecommerce.Data.MsSQL
{
    /// <summary>
    /// SQL Server engine. Each factory method returns a new data-access object on every call.
    /// </summary>
    class MsSQLEngine : Engine
    {
        /// <summary>
        /// Activator.CreateInstance in Engine relies on the implicit public parameterless
        /// constructor, so any constructor added here needs a parameterless one beside it.
        /// </summary>
        internal override ILanguage LanguageInstance()
        {
            return new MsSQLLanguage();
        }
        internal override ILiteral LiteralInstance()
        {
            return new MsSQLLiteral();
        }
        /// <summary>
        /// Each image call opens and closes its own connection, so the returned object holds no
        /// connection between calls.
        /// </summary>
        internal override IImage ImageInstance()
        {
            return new MsSQLImage();
        }        
        internal override ICustomer CustomerInstance()
        {
            return new MsSQLCustomer();
        }
        internal override IWebOrder WebOrderInstance()
        {
            return new MsSQLWebOrder();
        }

        internal override Lanvatro.B2B.Ecommerce.Interfaces.IArticle ArticleInstance()
        {
            return new MsSQLArticle();
        }

        internal override Lanvatro.B2B.Ecommerce.Interfaces.IArticleGroup ArticleGroupInstance()
        {
            return new MsSQLArticleGroup();
        }

        internal override Lanvatro.B2B.Ecommerce.Interfaces.IBrand BrandInstance()
        {
            return new Lanvatro.B2B.Ecommerce.Data.MsSQLBrand();
        }

        internal override Lanvatro.B2B.Ecommerce.Interfaces.ICompany CompanyInstance()
        {
            return new Lanvatro.B2B.Ecommerce.Data.MsSQLCompany();
        }

        internal override Lanvatro.B2B.Ecommerce.Interfaces.IDeliveryAddress DeliveryAddressInstance()
        {
            return new Lanvatro.B2B.Ecommerce.Data.MsSQLDeliveryAddress();
        }

        internal override Lanvatro.B2B.Ecommerce.Interfaces.ICustomerProject CustomerProjectInstance()
        {
            return new Lanvatro.B2B.Ecommerce.Data.MsSQLCustomerProject();
        }
    }
}
