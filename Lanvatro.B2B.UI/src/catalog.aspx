<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.Master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.catalog" %>
<%@ Register TagPrefix="uc" TagName="catalog" Src="~/controls/catalog.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:catalog ID="ArticleCatalog" runat="server" />
    <script type="text/javascript">
        $(function () { showProducts(<%= ProductGroupId %>); });
    </script>
</asp:Content>
