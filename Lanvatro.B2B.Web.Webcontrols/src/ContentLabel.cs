/*
 * Label whose text is replaced with the value the engine's current literal list returns for Code
 * and the current Text, in pre-render and again in Render.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [DefaultProperty("Text"), ToolboxData("<{0}:ContentLabel runat=server></{0}:ContentLabel>")]
    public class ContentLabel : Label, IContentControl {
        
        private string code = string.Empty;
        
        [Category("Appearance"), Bindable(false), DefaultValue("")]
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
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            // Must precede base.Render, which writes Text; the pre-render value is what reaches
            // this call as the second argument.
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
