/*
 * Image whose alternate text is looked up in the engine's current literal list by Code, then
 * copied into ToolTip so both attributes carry the same string. Both steps run in pre-render and
 * again in Render.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [ToolboxData("<{0}:ContentImage runat=server></{0}:ContentImage>"), DefaultProperty("Text")]
    public class ContentImage : Image, IContentControl {
        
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
            // Here the lookup uses Code with AlternateText rather than Text, and AlternateText is
            // both the second argument and the target, so the Render pass gets the pre-render
            // result.
            this.AlternateText = Engine.Instance().CurrentLiteralList.Find(this.code, this.AlternateText).Value;
            this.ToolTip = this.AlternateText;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            // The tooltip is assigned before base.Render, so the drawn tooltip matches the
            // alternate text.
            this.AlternateText = Engine.Instance().CurrentLiteralList.Find(this.code, this.AlternateText).Value;
            this.ToolTip = this.AlternateText;
            base.Render(writer);
        }
    }
}
