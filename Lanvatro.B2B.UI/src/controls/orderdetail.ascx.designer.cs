namespace Lanvatro.B2B.UI.controls
{
    public partial class orderdetail
    {
        protected global::System.Web.UI.WebControls.PlaceHolder Header;

        protected global::System.Web.UI.HtmlControls.HtmlImage HeaderLogo;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cHeaderOrderId;

        protected global::System.Web.UI.WebControls.Literal HeaderOrderId;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cDeliveryAddress;

        protected global::System.Web.UI.WebControls.Literal DeliveryAddress;

        protected global::System.Web.UI.WebControls.Literal TotalOrderPrice;

        protected global::System.Web.UI.WebControls.PlaceHolder DiscountPanel;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral ContentLiteral1;

        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.WebControls.Literal DiscountPrice;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral ContentLiteral2;

        protected global::System.Web.UI.WebControls.Literal Literal3;

        protected global::System.Web.UI.WebControls.Literal TotalPrice;

        protected global::System.Web.UI.WebControls.Literal litReference;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral info;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cImage;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cDescription;

        protected global::Lanvatro.B2B.Web.Webcontrols.ContentLiteral cPrice;

        protected global::System.Web.UI.WebControls.Repeater rpt;
    }
}
