namespace Lanvatro.B2B.UI.admin
{
    public partial class clearcache
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
