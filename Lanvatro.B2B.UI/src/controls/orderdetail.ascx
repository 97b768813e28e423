<%@ Control Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.controls.orderdetail" %>
<asp:PlaceHolder ID="Header" runat="server" Visible="false">
    <div class="print-header">
        <img id="HeaderLogo" runat="server" src="/images/logo.jpg" alt="" />
        <h2><b2b:ContentLiteral ID="cHeaderOrderId" runat="server" Code="orderdetail.ordernumber" Text="Order" />&nbsp;<asp:Literal ID="HeaderOrderId" runat="server" /></h2>
    </div>
</asp:PlaceHolder>
<p>
    <b2b:ContentLiteral ID="cDeliveryAddress" runat="server" Code="orderdetail.deliveryaddress" Text="Delivery address" />:
    <asp:Literal ID="DeliveryAddress" runat="server" />
</p>
<p>
    <b2b:ContentLiteral ID="info" runat="server" Code="orderdetail.reference" Text="Reference" />:
    <asp:Literal ID="litReference" runat="server" />
</p>
<table class="cart">
    <tr>
        <th><b2b:ContentLiteral ID="cImage" runat="server" Code="order.list.image.title" Text="Image" /></th>
        <th><b2b:ContentLiteral ID="cDescription" runat="server" Code="order.list.desscription.title" Text="Description" /></th>
        <th><b2b:ContentLiteral ID="cPrice" runat="server" Code="order.list.price.title" Text="Price" /></th>
    </tr>
    <asp:Repeater ID="rpt" runat="server" OnItemDataBound="rpt_ItemDataBound">
        <ItemTemplate>
            <tr>
                <td><asp:Image ID="Img" runat="server" /></td>
                <td>
                    <span class="order-description"><asp:Literal ID="Description" runat="server" /></span>
                    <span class="order-size-list"><asp:Literal ID="SizeList" runat="server" /></span>
                    <span class="order-logo"><asp:Literal ID="IncludeLogo" runat="server" /></span>
                </td>
                <td class="price"><asp:Literal ID="Price" runat="server" /></td>
            </tr>
        </ItemTemplate>
    </asp:Repeater>
    <tr class="total">
        <td colspan="2"></td>
        <td class="price"><asp:Literal ID="TotalOrderPrice" runat="server" /></td>
    </tr>
    <asp:PlaceHolder ID="DiscountPanel" runat="server">
        <tr class="discount">
            <td colspan="2"><b2b:ContentLiteral ID="ContentLiteral1" runat="server" Code="cart.dicountprice.title" Text="Discount" /><asp:Literal ID="Literal1" runat="server" /></td>
            <td class="price"><asp:Literal ID="DiscountPrice" runat="server" /></td>
        </tr>
        <tr class="total">
            <td colspan="2"><b2b:ContentLiteral ID="ContentLiteral2" runat="server" Code="cart.totalprice.title" Text="Total" /><asp:Literal ID="Literal3" runat="server" /></td>
            <td class="price"><asp:Literal ID="TotalPrice" runat="server" /></td>
        </tr>
    </asp:PlaceHolder>
</table>
