namespace Lanvatro.B2B.UI.controls
{
    public partial class productgroup
    {
        protected global::System.Web.UI.WebControls.Repeater rpt;
        protected global::System.Web.UI.WebControls.Repeater rpt2;
    }
}
