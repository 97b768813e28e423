/*
 * RadioButton whose label text is replaced from the engine's current literal list by Code, twice
 * per render: during pre-render, then again just before base.Render writes the input and label.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [ToolboxData("<{0}:ContentRadioButton runat=server></{0}:ContentRadioButton>"), DefaultProperty("Text")]
    public class ContentRadioButton : RadioButton, IContentControl {
        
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
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            // The second lookup receives the value produced by the first as Text.
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
