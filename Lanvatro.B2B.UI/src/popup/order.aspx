<%@ Page Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.print.order" %>
<%@ Register TagPrefix="uc" TagName="orderdetail" Src="~/controls/orderdetail.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Order</title>
    <link id="MainCss" runat="server" rel="stylesheet" type="text/css" href="/Styles/main.css" />
</head>
<body class="popup">
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="PrintPanel" runat="server">
            <p class="print"><button type="button" onclick="window.print()"><img src="/images/print.png" alt="" /> Print</button></p>
        </asp:PlaceHolder>
        <uc:orderdetail ID="OrderDetail" runat="server" />
    </form>
</body>
</html>
