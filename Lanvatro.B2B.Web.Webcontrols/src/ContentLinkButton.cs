/*
 * LinkButton whose caption comes from the engine's current literal list keyed by Code; the
 * postback behaviour of the base LinkButton is untouched.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [ToolboxData("<{0}:ContentLinkButton runat=server></{0}:ContentLinkButton>"), DefaultProperty("Text")]
    public class ContentLinkButton : LinkButton, IContentControl {
        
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
            // Set after base.OnPreRender and before view state is saved, so the looked-up caption
            // is what the control restores on the next postback before this lookup runs again.
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
