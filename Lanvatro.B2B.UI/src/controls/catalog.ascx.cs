/*
 * User control that lists brands in two repeaters, each filtered and ordered by its own configured
 * sequence, and lists the current customer's projects as radio buttons. On the first request,
 * Page_Load passes IsIframe on to the product group list and calls Bind. The item-bound handlers
 * write each row's title and put the record id in a data-id attribute on its checkbox or radio
 * button.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Lanvatro.B2B.Ecommerce;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Settings;
using Lanvatro.B2B.Web.Webcontrols;
using Literal = System.Web.UI.WebControls.Literal;
using BrandService = Lanvatro.B2B.Ecommerce.Services.Brand;
using CustomerProjectService = Lanvatro.B2B.Ecommerce.Services.CustomerProject;

namespace Lanvatro.B2B.UI.controls
{
    public class catalog : BaseControl
    {
        #region controls

        protected productgroup ProductGroupList;
        protected Repeater rptProject;
        protected ContentLiteral Brand;
        protected Repeater rpt;
        protected Repeater rpt2;

        #endregion

        #region public properties

        public Boolean IsIframe
        {
            get;
            set;
        }
        #endregion

        #region protected methods

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The parent's Load runs before the child's, so the product group list already has
                // this value when it loads.
                this.ProductGroupList.IsIframe = this.IsIframe;
                this.Bind();
            }
        }

        protected void rpt_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no DataItem, so only data rows are filled.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Brand brand = e.Item.DataItem as Brand;
                CheckBox chk = e.Item.FindControl("chk") as CheckBox;
                Literal lit = e.Item.FindControl("lit") as Literal;
                lit.Text = brand.BrandTitle;
                chk.Attributes.Add("data-id", brand.BrandId.ToString());
            }
        }

        protected void rptProject_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                CustomerProject project = e.Item.DataItem as CustomerProject;
                RadioButton chk = e.Item.FindControl("chk") as RadioButton;
                Literal lit = e.Item.FindControl("lit") as Literal;
                lit.Text = project.ProjectCD;
                chk.Attributes.Add("data-id", project.CustomerProjectID.ToString());
            }
        }

        private void Bind()
        {
            BrandList list;
            // In iframe mode the brand list is fetched with customer id 0 instead of the current
            // customer's id.
            if (this.IsIframe)
            {
                list = BrandService.GetBrandList(0);
            }
            else
            {
                list = BrandService.GetBrandList(new WebHelper().CurrentCustomer.CustomerId);
            }
            // Inner join of BrandId against each tuple's Item2, ordered by Item1. With sequence
            // (1, 7), (2, 3) and brands 3, 7 and 9, the repeater shows 7 then 3, and brand 9 is
            // dropped. A brand listed twice in the sequence appears twice, and rpt2 below does the
            // same with BrandSequence2.
            rpt.DataSource = list.Join(Config.BrandSequence, item => item.BrandId, key => key.Item2, (item, key) => new { item, key }).OrderBy(d => d.key.Item1).Select(d => d.item).ToList();
            rpt.DataBind();
            rpt2.DataSource = list.Join(Config.BrandSequence2, item => item.BrandId, key => key.Item2, (item, key) => new { item, key }).OrderBy(d => d.key.Item1).Select(d => d.item).ToList();
            rpt2.DataBind();
            // The project list starts hidden and is only shown when the customer has at least one
            // project.
            rptProject.Visible = false;
            if (new WebHelper().CurrentCustomer != null)
            {
                var projects = CustomerProjectService.Get(new WebHelper().CurrentCustomer.CustomerId);
                if (projects.Count > 0)
                {
                    // Prepends an entry with CustomerProjectID 0 and a fixed label, so the first
                    // radio button carries data-id 0.
                    projects.Insert(0, new CustomerProject { CustomerID = new WebHelper().CurrentCustomer.CustomerId, CustomerProjectID = 0, ProjectCD = "Alle artikelen" });
                    rptProject.DataSource = projects;
                    rptProject.DataBind();
                    rptProject.Visible = true;
                }
            }
        }
        #endregion
    }
}
