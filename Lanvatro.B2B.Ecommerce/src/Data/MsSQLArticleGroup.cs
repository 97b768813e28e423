/*
 * Fetches article groups for a customer through a stored procedure, optionally narrowed to one
 * group, and returns an open reader.
 */
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLArticleGroup : Lanvatro.B2B.Ecommerce.Interfaces.IArticleGroup
    {
        public IDataReader GetArticleGroupList(int customerId, int articleGroupId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspArticleGroup_Get"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                // A group id of zero or below sends no @ArticleGroupId.
                if (articleGroupId > 0)
                {
                    proc.AddParameter("@ArticleGroupId", ParameterDirection.Input, articleGroupId);
                }
                return proc.ExecuteReader();
            }
        }
    }
}
