<%@ Page Language="C#" MasterPageFile="~/MasterPages/iframe.master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.iframe.catalog" %>
<%@ Register TagPrefix="uc" TagName="catalog" Src="~/controls/catalog.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:catalog ID="ArticleCatalog" runat="server" IsIframe="true" />
    <script type="text/javascript">
        $(function () { showProducts(<%= ProductGroupId %>); });
    </script>
</asp:Content>
