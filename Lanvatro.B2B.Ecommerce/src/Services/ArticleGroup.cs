/*
 * Loads a customer's article groups and attaches their translated descriptions, reading two result
 * sets from one data reader.
 */
using Lanvatro.B2B.Ecommerce.Domain;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class ArticleGroup : BaseManager
    {
        public static ArticleGroupList GetArticleGroupList(int customerId, int articleGroupId)
        {
            ArticleGroupList agList = new ArticleGroupList();

            // The reader must return groups first and translations second. Each translation's Id
            // is matched against an ArticleGroupId.
            IDataReader dr = Engine.Instance().ArticleGroupInstance().GetArticleGroupList(customerId, articleGroupId);

            while (dr.Read())
            {
                agList.Add(new Domain.ArticleGroup(dr));
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    Translation translation = new Translation(dr);

                    // Find searches the list linearly, so a translation whose Id matches no group
                    // is simply dropped.
                    Domain.ArticleGroup ag = agList.Find(a => a.ArticleGroupId == translation.Id);

                    if (ag != null)
                        ag.DescriptionList.Add(translation);
                }
            }

            if (!dr.IsClosed)
            {
                dr.Close();
            }

            return agList;
        }

        #region private methods

        #endregion
    }
}
