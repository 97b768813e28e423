/*
 * ImageButton whose AlternateText and ToolTip are filled from the engine's current literal list,
 * found by Code with Text as the second argument, in pre-render and again before rendering.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Lanvatro.B2B.Ecommerce;
    
    [ToolboxData("<{0}:ContentImageButton runat=server></{0}:ContentImageButton>"), DefaultProperty("Text")]
    public class ContentImageButton : ImageButton, IContentControl {
        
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
            // Find is called once for each attribute with the same Code and Text, rather than
            // copying AlternateText into ToolTip as ContentImage does.
            this.AlternateText = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            this.ToolTip = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
        }
        
        protected override void Render(HtmlTextWriter writer) {
            // Repeated after view state is saved, so these values reach the written markup but not
            // the saved state.
            this.AlternateText = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            this.ToolTip = Engine.Instance().CurrentLiteralList.Find(this.code, this.Text).Value;
            base.Render(writer);
        }
    }
}
