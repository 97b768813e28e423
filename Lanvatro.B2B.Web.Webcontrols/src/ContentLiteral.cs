/*
 * Literal whose text is swapped for a value from the engine's current literal list, keyed by Code,
 * before the base Literal writes it out.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [DefaultProperty("Text"), ToolboxData("<{0}:ContentLiteral runat=server></{0}:ContentLiteral>")]
    public class ContentLiteral : Literal, IContentControl {
        
        private string code = string.Empty;
        
        /// <summary>
        /// Code is the key for the lookup; with no code set it stays the empty string, which is
        /// also what the designer treats as the default.
        /// </summary>
        [Category("Appearance"), DefaultValue(""), Bindable(false)]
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
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
