<%@ Page Language="C#" MasterPageFile="~/MasterPages/iframe.master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.iframe.product" %>
<%@ Register TagPrefix="uc" TagName="product" Src="~/controls/product.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:product ID="Product" runat="server" IsIframe="true" />
</asp:Content>
