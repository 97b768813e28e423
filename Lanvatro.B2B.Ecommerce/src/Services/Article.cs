/*
 * Turns the engine's article queries into domain objects. SearchArticleList passes its arguments
 * through and returns ids. GetArticleList reads one reader that holds several result sets in a
 * fixed order: articles, article translations, sizes, norms, norm translations, scopes, scope
 * translations, then type translations. It hangs each child row on its parent by id. Each
 * NextResult call moves to the next set, so the query must return the sets in exactly this order.
 * GetArticleListByAutocomplete maps article ids to article codes.
 */
using System.Collections.Generic;
using Lanvatro.B2B.Ecommerce.Domain;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Article : BaseManager
    {
        public static List<int> SearchArticleList(int customerId, int articleGroupId, string selectedBrandList, string selectedProjectList)
        {
            return Engine.Instance().ArticleInstance().SearchArticleList(customerId, articleGroupId, selectedBrandList, selectedProjectList);
        }

        public static Domain.ArticleList GetArticleList(List<int> idList, int customerId, string selectedBrandList, string selectedProjectList)
        {
            ArticleList articleList = new ArticleList();
            
            IDataReader dr = Engine.Instance().ArticleInstance().GetArticleList(idList, customerId, selectedBrandList, selectedProjectList);

            // Each row of the first set becomes an article through Domain.Article's reader
            // constructor, so this set must carry the columns it reads, including BrandID and
            // BrandTitle.
            while (dr.Read())
            {
                articleList.Add(new Domain.Article(dr));
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    ArticleTranslation translation = new ArticleTranslation(dr);

                    // Rows are matched by a linear Find on ArticleId, and a translation whose
                    // article is not in the first set is dropped.
                    Domain.Article article = articleList.Find(a => a.ArticleId == translation.Id);

                    if (article != null)
                        article.DescriptionList.Add(translation);
                }
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    Size articleSize = new Size(dr);

                    Domain.Article article = articleList.Find(a => a.ArticleId == articleSize.ArticleId);
                    
                    if (article != null)
                        article.ArticleSizeList.Add(articleSize);
                }
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    Norm norm = new Norm(dr);

                    Domain.Article article = articleList.Find(a => a.ArticleId == norm.ArticleId);

                    if (article != null)
                        article.NormList.Add(norm);
                }
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    Translation normTranslation = new Translation(dr);
                    // A norm translation row carries only the norm id, so every article's norm
                    // list is searched. Each article holding that norm gets the translation, and
                    // within one list Find stops at the first matching norm.
                    foreach (var item in articleList)
                    {
                        NormList normList = item.NormList;
                        Norm norm = normList.Find(n => n.NormId == normTranslation.Id);

                        if (norm != null)
                            norm.DescriptionList.Add(normTranslation);
                    }
                }
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    Scope scope = new Scope(dr);

                    Domain.Article article = articleList.Find(a => a.ArticleId == scope.ArticleId);
                    
                    if (article != null)
                        article.ScopeList.Add(scope);
                }
            }

            if (dr.NextResult())
            {
                while (dr.Read())
                {
                    Translation scopeTranslation = new Translation(dr);
                    foreach (var item in articleList)
                    {
                        ScopeList scopeList = item.ScopeList;
                        Scope scope = scopeList.Find(n => n.ScopeId == scopeTranslation.Id);

                        if (scope != null)
                            scope.DescriptionList.Add(scopeTranslation);
                    }
                }
            }

            #region TypeDescription

            if (dr.NextResult())
            {
                // Type translations are collected first because one type can serve many articles.
                // For example, two articles with TypeId 4 both receive every row whose Id is 4.
                TranslationList types = new TranslationList();

                while (dr.Read())
                {
                    types.Add(new Translation(dr));
                }

                foreach (Domain.Article item in articleList)
                {
                    if (item.TypeId > 0)
                    {
                        List<Translation> TypeDescriptionList = types.FindAll(x => x.Id == item.TypeId);

                        // FindAll returns an empty list rather than null, so the count check
                        // decides. With no match the article keeps its lazily created empty list.
                        if (TypeDescriptionList != null && TypeDescriptionList.Count > 0)
                            item.TypeDescriptionList = TypeDescriptionList;
                    }
                }
            }


            #endregion

            // Closing the reader ends the multi-set read. Any result sets that were absent simply
            // leave their lists empty.
            if (!dr.IsClosed)
            {
                dr.Close();
            }

            return articleList;
        }

        public static Dictionary<int,string> GetArticleListByAutocomplete(int customerId, string searchString)
        {
            Dictionary<int, string> articleList = new Dictionary<int, string>();

            IDataReader dr = Engine.Instance().ArticleInstance().GetArticleListByAutocomplete(customerId, searchString);

            while (dr.Read())
            {
                // Keys are article ids and values are article codes. Dictionary.Add throws an
                // ArgumentException if the same ArticleID comes back twice.
                articleList.Add(int.Parse(dr["ArticleID"].ToString()), dr["ArticleCD"].ToString());
            }

            if (!dr.IsClosed)
            {
                dr.Close();
            }

            return articleList;
        }

        #region private methods

        #endregion
    }
}
