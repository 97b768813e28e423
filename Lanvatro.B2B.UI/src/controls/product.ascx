<%@ Control Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.controls.product" %>
<%@ Register TagPrefix="uc" TagName="productgroup" Src="~/controls/productgroup.ascx" %>
<div id="product">
    <div id="filters">
        <uc:productgroup ID="ProductGroupList" runat="server" IsProductPage="true" />
    </div>
    <div id="article">
        <h2><asp:Literal ID="ProductTitle" runat="server" /></h2>
        <a id="img" runat="server" target="_blank"><asp:Image ID="ArticleImage" runat="server" /></a>
        <p><b2b:ContentHyperLink ID="cGoBack" runat="server" Code="product.goback" Text="Back" NavigateUrl="javascript:history.back()" /></p>
        <dl>
            <dt><b2b:ContentLiteral ID="cDescription" runat="server" Code="product.description" Text="Description" /></dt>
            <dd><asp:Literal ID="Description" runat="server" /></dd>
            <asp:PlaceHolder ID="MeasurementsPanel" runat="server">
                <dt><b2b:ContentLiteral ID="cMeasurements" runat="server" Code="product.measurements" Text="Sizes" /></dt>
                <dd><asp:Literal ID="Measurements" runat="server" /></dd>
            </asp:PlaceHolder>
            <dt><b2b:ContentLiteral ID="cComposition" runat="server" Code="product.composition" Text="Composition" /></dt>
            <dd><asp:Literal ID="Composition" runat="server" /></dd>
            <dt><b2b:ContentLiteral ID="cCode" runat="server" Code="product.code" Text="Article code" /></dt>
            <dd><asp:Literal ID="ArticleCode" runat="server" /></dd>
            <asp:PlaceHolder ID="TechnicalDocumentPanel" runat="server" Visible="false">
                <dt><b2b:ContentLiteral ID="cPdf" runat="server" Code="product.technicaldocument" Text="Technical sheet" /></dt>
                <dd><asp:Literal ID="TechnicalDocument" runat="server" /></dd>
            </asp:PlaceHolder>
            <asp:PlaceHolder ID="DeclarationOfConformityPanel" runat="server" Visible="false">
                <dt><b2b:ContentLiteral ID="cPdf2" runat="server" Code="product.conformitydocument" Text="Declaration of conformity" /></dt>
                <dd><asp:Literal ID="DeclarationOfConformityDocument" runat="server" /></dd>
            </asp:PlaceHolder>
        </dl>
        <asp:Repeater ID="NormList" runat="server" OnItemDataBound="NormList_ItemDataBound">
            <HeaderTemplate><ul class="norms"></HeaderTemplate>
            <ItemTemplate><li><asp:Literal ID="lit" runat="server" /></li></ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </asp:Repeater>
        <asp:Repeater ID="ScopeList" runat="server" OnItemDataBound="ScopeList_ItemDataBound">
            <HeaderTemplate><ul class="scopes"></HeaderTemplate>
            <ItemTemplate><li><asp:Literal ID="lit" runat="server" /></li></ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </asp:Repeater>
        <asp:PlaceHolder ID="ProjectPanel" runat="server" Visible="false">
            <div class="project">
                <b2b:ContentLiteral ID="ContentLiteral1" runat="server" Code="product.project" Text="Project" />:
                <strong><asp:Literal ID="Project" runat="server" /></strong>
                <p><asp:Literal ID="ProjectInfo" runat="server" /></p>
            </div>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="InfoPanel" runat="server" Visible="false">
            <p><asp:Literal ID="Info" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="OrderPanel" runat="server">
            <div id="order">
                <asp:Repeater ID="SizePrices" runat="server" OnItemDataBound="SizePrices_ItemDataBound">
                    <ItemTemplate>
                        <div class="sizeprice">
                            <span class="price"><asp:Literal ID="lit" runat="server" /></span>
                            <asp:Repeater ID="Sizes" runat="server" OnItemDataBound="Sizes_ItemDataBound">
                                <ItemTemplate>
                                    <span class="size">
                                        <span id="stock" runat="server"></span>
                                        <asp:Literal ID="lit" runat="server" />
                                        <input type="text" id="img" runat="server" size="3" />
                                    </span>
                                </ItemTemplate>
                            </asp:Repeater>
                        </div>
                    </ItemTemplate>
                </asp:Repeater>
                <p><b2b:ContentCheckBox ID="IncludeLogo" runat="server" ClientIDMode="Static" Code="product.includelogo" Text="Include logo" /></p>
                <asp:HiddenField ID="ProjectIdValue" runat="server" ClientIDMode="Static" />
                <b2b:ContentButton ID="Order" runat="server" ClientIDMode="Static" Code="product.order" Text="Add to cart" />
                <p class="legend">
                    <span class="inventory full-stock"></span><b2b:ContentLiteral ID="cLegendFullStock" runat="server" Code="product.legend.fullstock" Text="In stock" />
                    <span class="inventory limited-stock"></span><b2b:ContentLiteral ID="cLegendLimitedStock" runat="server" Code="product.legend.limitedstock" Text="Limited stock" />
                    <span class="inventory out-of-stock"></span><b2b:ContentLiteral ID="cLegendOutOfStock" runat="server" Code="product.legend.outofstock" Text="Out of stock" />
                </p>
            </div>
        </asp:PlaceHolder>
    </div>
</div>
