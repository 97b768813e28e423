/*
 * Describes article lookups for a customer, narrowed by brand and project strings. The ids from
 * SearchArticleList match the List<int> input of GetArticleList, which returns its rows as a
 * reader.
 */
using System.Collections.Generic;
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface IArticle
    {
        #region Public Methods
        List<int> SearchArticleList(int customerId, int articleGroupId, string selectedBrandList, string selectedProjectList);
        IDataReader GetArticleList(List<int> idList, int customerId, string selectedBrandList, string selectedProjectList);
        IDataReader GetArticleListByAutocomplete(int customerId, string searchString);
        #endregion
    }
}
