namespace Lanvatro.B2B.UI.controls
{
    public partial class product
    {
        protected global::Lanvatro.B2B.UI.controls.productgroup ProductGroupList;
        protected global::System.Web.UI.WebControls.Literal ProductTitle;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor img;
        protected global::System.Web.UI.WebControls.Image ArticleImage;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentHyperLink cGoBack;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cDescription;
        protected global::System.Web.UI.WebControls.Literal Description;
        protected global::System.Web.UI.WebControls.PlaceHolder MeasurementsPanel;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cMeasurements;
        protected global::System.Web.UI.WebControls.Literal Measurements;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cComposition;
        protected global::System.Web.UI.WebControls.Literal Composition;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cCode;
        protected global::System.Web.UI.WebControls.Literal ArticleCode;
        protected global::System.Web.UI.WebControls.PlaceHolder TechnicalDocumentPanel;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cPdf;
        protected global::System.Web.UI.WebControls.Literal TechnicalDocument;
        protected global::System.Web.UI.WebControls.PlaceHolder DeclarationOfConformityPanel;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cPdf2;
        protected global::System.Web.UI.WebControls.Literal DeclarationOfConformityDocument;
        protected global::System.Web.UI.WebControls.Repeater NormList;
        protected global::System.Web.UI.WebControls.Repeater ScopeList;
        protected global::System.Web.UI.WebControls.PlaceHolder ProjectPanel;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral ContentLiteral1;
        protected global::System.Web.UI.WebControls.Literal Project;
        protected global::System.Web.UI.WebControls.Literal ProjectInfo;
        protected global::System.Web.UI.WebControls.PlaceHolder InfoPanel;
        protected global::System.Web.UI.WebControls.Literal Info;
        protected global::System.Web.UI.WebControls.PlaceHolder OrderPanel;
        protected global::System.Web.UI.WebControls.Repeater SizePrices;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentButton Order;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentCheckBox IncludeLogo;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cLegendFullStock;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cLegendLimitedStock;
        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cLegendOutOfStock;
        protected global::System.Web.UI.WebControls.HiddenField ProjectIdValue;
    }
}
