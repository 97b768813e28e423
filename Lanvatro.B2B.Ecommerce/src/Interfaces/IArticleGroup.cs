/*
 * Declares a single reader-returning query for article groups, by customer and group id.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface IArticleGroup
    {
        #region Public Methods
        IDataReader GetArticleGroupList(int customerId, int articleGroupId);
        #endregion
    }
}
