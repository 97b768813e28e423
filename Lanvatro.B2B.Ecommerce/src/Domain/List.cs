/*
 * Declares named collection types. Each derives through BaseList<T> from List<T> and adds no
 * members, so it behaves exactly like the generic list under its own name.
 */
namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Collections.Generic;

    /// <summary>
    /// Any member added here reaches every list type below.
    /// </summary>
    public class BaseList<T> : List<T>
    { }

    public class ArticleList : BaseList<Article>
    { }

    public class ArticleGroupList : BaseList<ArticleGroup>
    { }

    public class TranslationList : BaseList<Translation>
    { }

    public class BrandList : BaseList<Brand>
    { }

    public class ScopeList : BaseList<Scope>
    { }

    public class NormList : BaseList<Norm>
    { }

    public class SizeList : BaseList<Size>
    { }

    public class CustomerList : BaseList<Customer>
    { }

    public class CustomerProjectList : BaseList<CustomerProject>
    { }

    public class DeliveryAddressList : BaseList<DeliveryAddress>
    { }
}
