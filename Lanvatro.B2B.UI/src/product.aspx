<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.Master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.product" %>
<%@ Register TagPrefix="uc" TagName="product" Src="~/controls/product.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:product ID="Product" runat="server" />
</asp:Content>
