/*
 * Runs the article stored procedures through StoredProcedure: a search that returns matching
 * article ids, a fetch of article rows for a list of ids, and an autocomplete lookup by article
 * code. The ids from the search can be passed to GetArticleList, which sends them as a
 * table-valued parameter. The two reader methods return an open reader whose connection stays open
 * until the caller closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLArticle : Lanvatro.B2B.Ecommerce.Interfaces.IArticle
    {
        public List<int> SearchArticleList(int customerId, int articleGroupId, string selectedBrandList, string selectedProjectList)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspArticle_Search"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);

                // A group id of zero or below leaves @ArticleGroupId unsent.
                if (articleGroupId > 0)
                {
                    proc.AddParameter("@ArticleGroupId", ParameterDirection.Input, articleGroupId);
                }
                // Both lists must be non-null, because TrimEnd is called on them. Trailing commas
                // are stripped only for this test, so "3,7," is sent unchanged, while "," alone is
                // not sent.
                if (!string.IsNullOrEmpty(selectedBrandList.TrimEnd(',')))
                {
                    proc.AddParameter("@BrandList", ParameterDirection.Input, selectedBrandList, 1000);
                }
                if (!string.IsNullOrEmpty(selectedProjectList.TrimEnd(',')))
                {
                    proc.AddParameter("@ProjectList", ParameterDirection.Input, selectedProjectList, 1000);
                }

                System.Data.SqlClient.SqlDataReader rdr = proc.ExecuteReader();
                List<int> idArticleList = new List<int>();

                while (rdr.Read())
                {
                    // Each ArticleID is read through its string form and parsed with the current
                    // culture.
                    idArticleList.Add(int.Parse(rdr["ArticleID"].ToString(), CultureInfo.CurrentCulture));
                }
                // The reader was opened with CommandBehavior.CloseConnection, so closing it here
                // also closes the connection.
                if (!rdr.IsClosed)
                    rdr.Close();

                return idArticleList;
            }
        }



        /// <summary>
        /// Unlike the search, the lists are tested without trimming commas, so a list of "," is
        /// sent.
        /// </summary>
        public IDataReader GetArticleList(List<int> idList, int customerId, string selectedBrandList, string selectedProjectList)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspArticle_Get"))
            {
                proc.AddParameter("@idList", ParameterDirection.Input, SqlServerHelper.CreateIdListDataTable(idList));
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                if (!string.IsNullOrEmpty(selectedBrandList))
                {
                    proc.AddParameter("@BrandList", ParameterDirection.Input, selectedBrandList, 1000);
                }
                if (!string.IsNullOrEmpty(selectedProjectList))
                {
                    proc.AddParameter("@ProjectList", ParameterDirection.Input, selectedProjectList, 1000);
                }
                // The reader is returned open, and the caller must close it to release the
                // connection.
                return proc.ExecuteReader();
            }
        }

        public IDataReader GetArticleListByAutocomplete(int customerId, string searchString)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspArticle_Autocomplete"))
            {
                proc.AddParameter("@CustomerId", ParameterDirection.Input, customerId);
                // The parameter size is 50, so a longer search string is cut to 50 characters when
                // sent.
                proc.AddParameter("@ArticleCode", ParameterDirection.Input, searchString, 50);
                return proc.ExecuteReader();
            }
        }
    }
}
