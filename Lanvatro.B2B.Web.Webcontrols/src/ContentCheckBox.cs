/*
 * CheckBox whose label text comes from the engine's current literal list, looked up by Code with
 * the current Text as the second argument, in pre-render and again in Render.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [DefaultProperty("Text"), ToolboxData("<{0}:ContentCheckBox runat=server></{0}:ContentCheckBox>")]
    public class ContentCheckBox : CheckBox, IContentControl {
        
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
            // This second lookup runs after view state is saved and receives the Text already
            // replaced during pre-render. It must precede base.Render for the output to show it.
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
