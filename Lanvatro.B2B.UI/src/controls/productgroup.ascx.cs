/*
 * Builds the product group navigation as two lists. rpt gets an "all articles" entry followed by
 * the groups in the order of Config.ProductGroupSequence, and rpt2 gets the groups in the order of
 * Config.ProductGroupSequence2. Bind loads the groups on the first request only, and
 * rpt_ItemDataBound turns each group into a list item whose click behaviour depends on
 * IsProductPage and on whether the visitor is logged in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Settings;
using System.Globalization;
using Literal = System.Web.UI.WebControls.Literal;

namespace Lanvatro.B2B.UI.controls
{
    public partial class productgroup : System.Web.UI.UserControl
    {
        /// <summary>
        /// Must be set before this control's Load, as product.Bind does; it makes Bind fetch groups
        /// for customer id 0.
        /// </summary>
        public bool IsIframe { get; set; }
        public bool IsProductPage { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
                Bind();
        }

        protected void rpt_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                ArticleGroup articleGroup = e.Item.DataItem as ArticleGroup;
                Literal lit = e.Item.FindControl("lit") as Literal;

                string onClick=string.Empty;

                // Outside a product page, a click calls the client function showProducts. On a
                // product page it navigates to the catalog instead, using the iframe catalog for
                // visitors who are not logged in.
                if (!IsProductPage)
                {
                    onClick = string.Format(CultureInfo.InvariantCulture," onclick=\"showProducts({0})\"",articleGroup.ArticleGroupId);
                }
                else if (new WebHelper().IsLoggedIn())
                {
                    onClick = string.Format(CultureInfo.InvariantCulture, " onclick=\"window.location='/catalog.aspx?l={0}&{1}={2}'\"", new WebHelper().CurrentSite.CurrentLanguage.LanguageId, "pg", articleGroup.ArticleGroupId);
                }
                else
                {
                    onClick = string.Format(CultureInfo.InvariantCulture, " onclick=\"window.location='/iframe/catalog.aspx?l={0}&{1}={2}'\"", new WebHelper().CurrentSite.CurrentLanguage.LanguageId, "pg", articleGroup.ArticleGroupId);
                }

                // onClick is empty or starts with a space, so it sits as an attribute inside the
                // li tag.
                lit.Text = string.Format(CultureInfo.InvariantCulture,
                    "<li data-id=\"{0}\" class=\"pg\"{2}><a>{1}</a></li>"
                    , articleGroup.ArticleGroupId,articleGroup.Description,onClick);
            }
        }

        private void Bind()
        {
            // Iframe mode passes customer id 0 and never reads the current customer.
            ArticleGroupList lijst = Ecommerce.Services.ArticleGroup.GetArticleGroupList(IsIframe ? 0 :
                                                               new WebHelper().CurrentCustomer.
                                                                   CustomerId, 0);

            List<ArticleGroup> groups = new List<ArticleGroup>();

            foreach (Lanvatro.B2B.Ecommerce.Domain.ArticleGroup domainGroup in lijst)
            {
                groups.Add(new ArticleGroup
                {
                    ArticleGroupId = domainGroup.ArticleGroupId,
                    ArticleGroupCode = domainGroup.ArticleGroupCode,
                    Description = WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, domainGroup.DescriptionList, domainGroup.ArticleGroupCode, false)
                });
            }

            // The inner join drops groups missing from the sequence and repeats groups listed more
            // than once. Item2 is matched to the group id and Item1 is the sort key, so (1, 40),
            // (2, 17) lists group 40 before group 17.
            var orderedList = (from item in groups
                               join key in Config.ProductGroupSequence on item.ArticleGroupId equals key.Item2
                               orderby key.Item1
                               select item).ToList();

            // The catch-all entry has id 0 and is inserted after sorting so it always comes first.
            // Its title falls back to the given default text when the literal is not found.
            orderedList.Insert(0, new ArticleGroup
                                      {
                                          ArticleGroupId = 0,
                                          ArticleGroupCode = "nvt",
                                          Description = new WebHelper().CurrentSite.CurrentLiteralList.Find("productgroup.all.title", "Alle artikelen").Value
                                      });

            rpt.DataSource = orderedList;
            rpt.DataBind();

            // The second list uses the same join rule but gets no catch-all entry.
            var orderedList2 = (from item in groups
                                join key in Config.ProductGroupSequence2 on item.ArticleGroupId equals key.Item2
                                orderby key.Item1
                                select item).ToList();
            rpt2.DataSource = orderedList2;
            rpt2.DataBind();
        }
    }
}
