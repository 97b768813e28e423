/*
 * Script-callable web service that returns article lists in the requested language for a catalog
 * view. The search filters (product group, brand list, project list) are written to session state
 * before searching. The customer id comes from WebHelper and is 0 when nobody is logged in. The
 * search yields article ids, the domain service loads those articles, and each one is mapped to a
 * flat UI.Article with a translated type, description and subtitle, shortened strings and an image
 * path. GetArticleListIds and GetArticleListByIdList split the same flow into two calls: first the
 * ids, then the articles for a chosen set of ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.UI.Services
{
    [WebService(Namespace = "http://lanvatro.b2b/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class article : System.Web.Services.WebService
    {
        [WebMethod(EnableSession = true)]
        public List<Article> GetArticleList(int languageId, int productGroupId, string selectedBrandList, string selectedProjectList)
        {
            // The three filters are stored in session before searching, so later requests in the
            // same session can read back the last selection under these keys.
            this.Session["SESSION:PRODUCTGROUPID"] = productGroupId;
            this.Session["SESSION:BRANDLIST"] = selectedBrandList;
            this.Session["SESSION:PROJECTLIST"] = selectedProjectList;

            WebHelper web = new WebHelper();
            int customerId = ((web.IsLoggedIn()) ? web.CurrentCustomer.CustomerId : 0);

            ArticleList al = new ArticleList();
            List<int> aidList = Lanvatro.B2B.Ecommerce.Services.Article.SearchArticleList(customerId, productGroupId, selectedBrandList, selectedProjectList);
            // An empty id list skips the load and leaves al as an empty ArticleList, so the method
            // returns an empty list without calling GetArticleList with no ids.
            if (aidList.Count > 0)
                al = Lanvatro.B2B.Ecommerce.Services.Article.GetArticleList(aidList, customerId, selectedBrandList, selectedProjectList);

            List<UI.Article> avList = new List<Article>();
            foreach (Ecommerce.Domain.Article a in al)
            {
                // Picks the type translation whose LanguageCode matches the code derived from
                // languageId; when none matches, ArticleType stays an empty string.
                Translation t = a.TypeDescriptionList.Find(x => x.LanguageCode == WebHelper.GetLanguageCodeFromId(languageId));
                string articleType = string.Empty;
                if (t != null)
                    articleType = t.Description;

                // Brand, Description and SubTitle go through GetMaxString with a limit of 22; the
                // description lookup also receives the article code and false.
                avList.Add(new Article()
                {
                    ArticleId = a.ArticleId,
                    ArticleCode = a.ArticleCode,
                    Composition = a.Composition,
                    Model = a.Model,
                    Color = a.Color,
                    Image = WebHelper.GetArticleImage(a.ArticleCode, false),
                    Brand = WebHelper.GetMaxString(a.Brand.BrandTitle, 22),
                    LanguageId = languageId,
                    Description = WebHelper.GetMaxString(WebHelper.GetDescription(WebHelper.GetLanguageCodeFromId(languageId), a.DescriptionList, a.ArticleCode, false), 22),
                    ArticleType = articleType,
                    SubTitle = WebHelper.GetMaxString(WebHelper.GetSubTitle(WebHelper.GetLanguageCodeFromId(languageId), a.DescriptionList), 22)
                });
            }

            return avList;
        }

        [WebMethod(EnableSession = true)]
        public List<int> GetArticleListIds(int languageId, int productGroupId, string selectedBrandList, string selectedProjectList)
        {
            // Writes the same session keys as GetArticleList, so both entry points leave the same
            // filter state behind.
            this.Session["SESSION:PRODUCTGROUPID"] = productGroupId;
            this.Session["SESSION:BRANDLIST"] = selectedBrandList;
            this.Session["SESSION:PROJECTLIST"] = selectedProjectList;

            WebHelper web = new WebHelper();
            int customerId = ((web.IsLoggedIn()) ? web.CurrentCustomer.CustomerId : 0);

            // Returns the raw search result; articles are neither loaded nor translated here.
            return Lanvatro.B2B.Ecommerce.Services.Article.SearchArticleList(customerId, productGroupId, selectedBrandList, selectedProjectList);
        }

        [WebMethod(EnableSession = true)]
        public List<Article> GetArticleListByIdList(int languageId, string idList, string selectedBrandList, string selectedProjectList)
        {
            WebHelper web = new WebHelper();
            int customerId = ((web.IsLoggedIn()) ? web.CurrentCustomer.CustomerId : 0);

            // Splits idList on commas, drops empty entries and parses each entry as an int:
            // "12,7," becomes [12, 7]. A non-numeric entry makes int.Parse throw. Unlike the other
            // two methods, this one writes nothing to session.
            ArticleList al = Lanvatro.B2B.Ecommerce.Services.Article.GetArticleList(idList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item => int.Parse(item)).ToList(), customerId, selectedBrandList, selectedProjectList);

            List<UI.Article> avList = new List<Article>();
            foreach (Ecommerce.Domain.Article a in al)
            {

                Translation t = a.TypeDescriptionList.Find(x => x.LanguageCode == WebHelper.GetLanguageCodeFromId(languageId));
                string articleType = string.Empty;
                if (t != null)
                    articleType = t.Description;

                // Uses the same mapping as GetArticleList, so both calls return items of the same
                // shape.
                avList.Add(new Article()
                {
                    ArticleId = a.ArticleId,
                    ArticleCode = a.ArticleCode,
                    Composition = a.Composition,
                    Model = a.Model,
                    Color = a.Color,
                    Image = WebHelper.GetArticleImage(a.ArticleCode, false),
                    Brand = WebHelper.GetMaxString(a.Brand.BrandTitle, 22),
                    LanguageId = languageId,
                    Description = WebHelper.GetMaxString(WebHelper.GetDescription(WebHelper.GetLanguageCodeFromId(languageId), a.DescriptionList, a.ArticleCode, false), 22),
                    ArticleType = articleType,
                    SubTitle = WebHelper.GetMaxString(WebHelper.GetSubTitle(WebHelper.GetLanguageCodeFromId(languageId), a.DescriptionList), 22)
                });
            }

            return avList;
        }
    }
}
