<%@ Control Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.controls.catalog" %>
<%@ Register TagPrefix="uc" TagName="productgroup" Src="~/controls/productgroup.ascx" %>
<div id="catalog">
    <div id="filters">
        <uc:productgroup ID="ProductGroupList" runat="server" />
        <h3><b2b:ContentLiteral ID="Brand" runat="server" Code="catalog.brands" Text="Brands" /></h3>
        <ul class="brands">
            <asp:Repeater ID="rpt" runat="server" OnItemDataBound="rpt_ItemDataBound">
                <ItemTemplate><li><asp:CheckBox ID="chk" runat="server" /> <asp:Literal ID="lit" runat="server" /></li></ItemTemplate>
            </asp:Repeater>
        </ul>
        <ul class="brands">
            <asp:Repeater ID="rpt2" runat="server" OnItemDataBound="rpt_ItemDataBound">
                <ItemTemplate><li><asp:CheckBox ID="chk" runat="server" /> <asp:Literal ID="lit" runat="server" /></li></ItemTemplate>
            </asp:Repeater>
        </ul>
        <asp:Repeater ID="rptProject" runat="server" OnItemDataBound="rptProject_ItemDataBound">
            <HeaderTemplate><ul class="projects"></HeaderTemplate>
            <ItemTemplate><li><asp:RadioButton ID="chk" runat="server" /> <asp:Literal ID="lit" runat="server" /></li></ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </asp:Repeater>
    </div>
    <div id="search">
        <input type="text" id="SearchBox" autocomplete="off" />
        <ul id="suggestions"></ul>
    </div>
    <div id="articles"></div>
</div>
