/*
 * HyperLink whose link text is replaced from the engine's current literal list by Code;
 * NavigateUrl and its other properties are left as set.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [DefaultProperty("Text"), ToolboxData("<{0}:ContentHyperLink runat=server></{0}:ContentHyperLink>")]
    public class ContentHyperLink : HyperLink, IContentControl {
        
        /// <summary>
        /// Defaults to empty rather than null, matching DefaultValue("") on Code; the setter stores
        /// any value, null included, without checking.
        /// </summary>
        private string code = string.Empty;
        
        [Bindable(false), DefaultValue(""), Category("Appearance")]
        public string Code {
            get {
                return this.code;
            }
            set {
                this.code = value;
            }
        }
        
        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            // Reads Text after base.OnPreRender, so any text set in PreRender handlers feeds the
            // lookup.
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
