namespace Lanvatro.B2B.UI
{
    public partial class catalog
    {
        protected global::Lanvatro.B2B.UI.controls.catalog ArticleCatalog;
    }
}
