/*
 * Button whose caption is swapped for a value from the engine's current literal list, keyed by
 * Code. The swap happens once during pre-render and again just before its markup is written.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [ToolboxData("<{0}:ContentButton runat=server></{0}:ContentButton>"), DefaultProperty("Text")]
    public class ContentButton : Button, IContentControl {
        
        private string code = string.Empty;
        
        [Bindable(false), Category("Appearance"), DefaultValue("")]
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
            // Runs after base.OnPreRender, so any Text set by PreRender handlers is what Find
            // receives. Because this comes before view state is saved, the result carries across
            // postbacks.
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            this.Text = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
