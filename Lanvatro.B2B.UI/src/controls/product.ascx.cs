/*
 * Renders the detail view of one article, picked by the numeric "p" request parameter. In normal
 * mode it is an ordering view; when IsIframe is set it is a reduced view that shows measurements
 * instead of prices and leaves out the document links, the info panel and the order panel. Bind
 * runs only on the first request: it loads the article lazily through CurrentArticle, fills the
 * literals and panels, and data-binds the norm, scope and price repeaters, whose ItemDataBound
 * handlers format each row. The project list kept in session both filters the article lookup and
 * drives the project panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Settings;
using System.Globalization;
using System.IO;
using Literal = System.Web.UI.WebControls.Literal;

namespace Lanvatro.B2B.UI.controls
{
    public partial class product : BaseControl
    {
        /// <summary>
        /// Set by the hosting page before Load. Bind passes it on to ProductGroupList and uses it
        /// to choose between the iframe view and the ordering view.
        /// </summary>
        public bool IsIframe { get; set; }

        private Ecommerce.Domain.Article currentArticle;

		/// <summary>
		/// Loaded on first access and then kept for the life of this control instance, so Bind and
		/// the document lookups share one lookup. int.Parse throws when "p" is missing or not a
		/// number, and the result is null when the service returns no article.
		/// </summary>
		public Ecommerce.Domain.Article CurrentArticle
        {
            get
            {
                // In iframe mode customer id 0 is passed and the current customer is never read.
                // Otherwise the logged-in customer and the session project list are passed along
                // with the article id.
                return currentArticle ?? (currentArticle =
                         Ecommerce.Services.Article.GetArticleList(new List<int> {
                         int.Parse(Request["p"]) },
                         (IsIframe ? 0 : new  WebHelper().CurrentCustomer.CustomerId),
                         string.Empty,SelectedProjectList).FirstOrDefault());
               

            }
		}

        private WebHelper currentWeb;

        public WebHelper CurrentWeb
        {
            get { return currentWeb ?? (currentWeb = new WebHelper()); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Controls filled here are not rebound on postbacks; they depend on view state to keep
            // their content.
            if (!Page.IsPostBack)
                Bind();
        }

        protected void NormList_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no Norm, so only data rows are formatted.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Norm norm = e.Item.DataItem as Norm;
                Literal lit = e.Item.FindControl("lit") as Literal;
                lit.Text = WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, norm.DescriptionList, norm.Code, false);
            }
        }

        protected void ScopeList_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Scope scope = e.Item.DataItem as Scope;
                Literal lit = e.Item.FindControl("lit") as Literal;
                lit.Text = WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, scope.DescriptionList, scope.Code, false);
            }
        }

        protected void Sizes_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Size size = e.Item.DataItem as Size;
                Literal lit = e.Item.FindControl("lit") as Literal;
                HtmlInputText hit = e.Item.FindControl("img") as HtmlInputText;
                HtmlGenericControl stock = e.Item.FindControl("stock") as HtmlGenericControl;
                lit.Text = size.SizeName;
                hit.Attributes.Add("data-name", size.SizeName);
                // The invariant culture keeps a decimal point for client script, so a price of
                // 12.50 becomes "12.5" and 12.00 becomes "12".
                hit.Attributes.Add("data-price", size.Price.ToString("0.##", CultureInfo.InvariantCulture));
                hit.Attributes.Add("data-key", size.ArticleSizeId.ToString());

                // Example with ThresholdLow 5 and ThresholdHigh 20: inventory 3 gives
                // out-of-stock, 5 through 20 gives limited-stock, and 21 gives full-stock. The
                // next check reads the currentWeb field directly, which works only because the
                // CurrentWeb call in this condition has already filled it.
                if (size.Inventory < CurrentWeb.CurrentCompany.ThresholdLow)
                {
                    stock.Attributes.Add("class", "inventory out-of-stock");
                }
                else if (size.Inventory <= currentWeb.CurrentCompany.ThresholdHigh)
                {
                    stock.Attributes.Add("class", "inventory limited-stock");
                }
                else
                {
                    stock.Attributes.Add("class", "inventory full-stock");
                }
            }
        }

        protected void SizePrices_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                // Each row is one price group built in Bind. Its key becomes the heading, and its
                // sizes are bound into the nested Sizes repeater, which Sizes_ItemDataBound
                // formats.
                IGrouping<decimal, Size> group = e.Item.DataItem as IGrouping<decimal, Size>;
                Literal lit = e.Item.FindControl("lit") as Literal;
                Repeater rpt = e.Item.FindControl("Sizes") as Repeater;
                lit.Text = string.Format(CultureInfo.InvariantCulture, "&euro; {0}", group.Key.ToString("0.##"));
                rpt.DataSource = group;
                rpt.DataBind();
            }
        }

        string _SelectedProjectList = string.Empty;
        public string SelectedProjectList
        {
            get
            {
                // The session value is read again on each call while the field is still empty.
                // Once a non-empty value has been read, it stays fixed for this instance.
                if (string.IsNullOrEmpty(_SelectedProjectList))
                {
                    if (Session["SESSION:PROJECTLIST"] != null)
                    {
                        _SelectedProjectList = Session["SESSION:PROJECTLIST"].ToString();
                    }
                }
                return _SelectedProjectList;
            }
        }
		#region Private Methods

		private	void Bind()
		{
            // ASP.NET raises Load on a parent before its children, so this runs before
            // ProductGroupList's own Page_Load binds with the flag.
            ProductGroupList.IsIframe = IsIframe;

            OrderPanel.Visible = !IsIframe;
            MeasurementsPanel.Visible = IsIframe;
            
			// This is the first use of CurrentArticle, so the article lookup happens here.
			ProductTitle.Text = CurrentArticle.Brand.BrandTitle;
			ArticleImage.ImageUrl = WebHelper.GetArticleImage(CurrentArticle.ArticleCode, false);
            img.HRef = WebHelper.GetArticleImage(CurrentArticle.ArticleCode, true);
            Description.Text = WebHelper.GetDescription(new WebHelper().CurrentSite.CurrentLanguage.LanguageCode, CurrentArticle.DescriptionList, CurrentArticle.ArticleCode, false);
            Composition.Text = CurrentArticle.Composition;

            ArticleCode.Text = CurrentArticle.ArticleCode;

            string technicalDocument = GetTechnicalDocument();
            // A link is shown only outside iframe mode, and only when a file was found. The link
            // text is always the article code plus ".pdf", even when the language-specific file
            // was found.
            if (!string.IsNullOrEmpty(technicalDocument) && !IsIframe)
            {
                TechnicalDocument.Text = string.Format(CultureInfo.InvariantCulture,
                              "<a href=\"{0}\" target=\"_blank\">{1}.pdf</a>",
                              technicalDocument,
                              CurrentArticle.ArticleCode);
                TechnicalDocumentPanel.Visible = true;
            }

            string declarationOfConformity = GetConformDocument();
            if (!string.IsNullOrEmpty(declarationOfConformity) && !IsIframe)
            {
                DeclarationOfConformityDocument.Text = string.Format(CultureInfo.InvariantCulture,
                              "<a href=\"{0}\" target=\"_blank\">{1}.pdf</a>",
                              declarationOfConformity,
                              CurrentArticle.ArticleCode);
                DeclarationOfConformityPanel.Visible = true;
            }

            // Each list starts hidden and is shown only when the article has entries, so an empty
            // list renders nothing.
            NormList.Visible = false;
            if (CurrentArticle.NormList.Count > 0)
            {
                NormList.DataSource = CurrentArticle.NormList;
                NormList.DataBind();
                NormList.Visible = true;
            }
            
            ScopeList.Visible = false;
            if (CurrentArticle.ScopeList.Count > 0)
            {
                ScopeList.DataSource = CurrentArticle.ScopeList;
                ScopeList.DataBind();
                ScopeList.Visible = true;
            }

            //Show measurements if iframe
            if (IsIframe)
            {
                // Sizes are taken in their stored order. One size gives "M", and two give "S - M".
                // With more sizes, a trailing MTW is set apart: S, M, L, MTW gives "S - L (MTW)",
                // while S, M, L gives "S - L".
                if (CurrentArticle.ArticleSizeList.Count > 0)
                {
                    if (CurrentArticle.ArticleSizeList.Count == 1)
                    {
                        Measurements.Text = CurrentArticle.ArticleSizeList.First().SizeName;
                    }
                    else if (CurrentArticle.ArticleSizeList.Count == 2)
                    {
                        Measurements.Text = string.Format(CultureInfo.InvariantCulture, "{0} - {1}",
                           CurrentArticle.ArticleSizeList.First().SizeName, CurrentArticle.ArticleSizeList.Last().SizeName);
                    }
                    else
                    {
                        if (CurrentArticle.ArticleSizeList.Last().SizeName.Equals("MTW", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Measurements.Text = string.Format(CultureInfo.InvariantCulture, "{0} - {1} ({2})",
                               CurrentArticle.ArticleSizeList.First().SizeName, CurrentArticle.ArticleSizeList[CurrentArticle.ArticleSizeList.Count - 2].SizeName,
                                CurrentArticle.ArticleSizeList.Last().SizeName);

                        }
                        else
                        {
                            Measurements.Text = string.Format(CultureInfo.InvariantCulture, "{0} - {1}",
                               CurrentArticle.ArticleSizeList.First().SizeName, CurrentArticle.ArticleSizeList.Last().SizeName);

                        }
                    }
                }
				else
				{
					MeasurementsPanel.Visible = false;
				}


                // Prices are not shown in iframe mode; the price repeater stays unbound and
                // hidden.
                SizePrices.Visible = false;
            }
            else
            {
                //Group prices
                SizePrices.DataSource = CurrentArticle.ArticleSizeList.GroupBy(s => s.Price);
                // Sizes are grouped by price, so sizes sharing one price appear under a single
                // price heading, in the order each price first occurs.
                SizePrices.DataBind();
            }
            
            //project
            try
            {
                // Any exception in this block is swallowed. When that happens, the project panel
                // and the logo checkbox keep whatever state they already had.
                if (Session["SESSION:PROJECTLIST"] != null)
                {
                    if (!string.IsNullOrEmpty(Session["SESSION:PROJECTLIST"].ToString()))
                    {
                        int projectId;
                        // Commas are stripped before parsing, so a stored "7," yields project id
                        // 7. A value that still does not parse skips the lookup but still hides
                        // IncludeLogo.
                        string strProjectId = Session["SESSION:PROJECTLIST"].ToString().Replace(",", "");
                        if (!string.IsNullOrEmpty(strProjectId) && int.TryParse(strProjectId, out projectId))
                        {
                            CustomerProject project = Ecommerce.Services.CustomerProject.Get(new WebHelper().CurrentCustomer.CustomerId).
                              Find(x => x.CustomerProjectID == projectId);
                            if (project != null)
                            {
                                ProjectPanel.Visible = true;
                                Project.Text = project.ProjectCD;
                                ProjectInfo.Text = (CurrentArticle.GeneralText ?? string.Empty).Replace("\n", "<br />");
                            }
                            // The parsed id is stored in the hidden field even when the customer
                            // has no matching project.
                            ProjectIdValue.Value = projectId.ToString();
                        }
                        // The logo option is hidden whenever a non-empty project value is in
                        // session.
                        IncludeLogo.Visible = false;
                    }
                }
            }
            catch
            {
            }

            //info
            if (!string.IsNullOrEmpty(CurrentArticle.Info) && !IsIframe)
            {
                InfoPanel.Visible = true;
                Info.Text = CurrentArticle.Info.Replace("\n", "<br />");
            }

            // The button posts back only if the client-side addToCart returns a truthy value;
            // returning false from onclick cancels it.
            Order.Attributes.Add("onclick", "return addToCart()");
		}

        /// <summary>
        /// The language-specific file is tried first and the generic file second. For article ABC
        /// with language "en", the order is /pdf/ABC_en.pdf, then /pdf/ABC.pdf, then an empty
        /// string, which Bind treats as no document.
        /// </summary>
        private string GetTechnicalDocument()
        {
            string physical = string.Format(CultureInfo.InvariantCulture, "/pdf/{0}_{1}.pdf", CurrentArticle.ArticleCode, new WebHelper().CurrentSite.CurrentLanguage.LanguageCode);
            if (File.Exists(Server.MapPath(physical)))
                return physical;

            physical = string.Format(CultureInfo.InvariantCulture, "/pdf/{0}.pdf", CurrentArticle.ArticleCode);
            if (File.Exists(Server.MapPath(physical)))
                return physical;

            return string.Empty;
        }

        /// <summary>
        /// Uses the same two-step lookup as GetTechnicalDocument, but under /pdfConform.
        /// </summary>
        private string GetConformDocument()
        {
            string physical = string.Format(CultureInfo.InvariantCulture, "/pdfConform/{0}_{1}.pdf", CurrentArticle.ArticleCode, new WebHelper().CurrentSite.CurrentLanguage.LanguageCode);
            if (File.Exists(Server.MapPath(physical)))
                return physical;

            physical = string.Format(CultureInfo.InvariantCulture, "/pdfConform/{0}.pdf", CurrentArticle.ArticleCode);
            if (File.Exists(Server.MapPath(physical)))
                return physical;

            return string.Empty;
        }
		#endregion
    }
}
