<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.Master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.orderlist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table class="orders">
        <tr>
            <th><b2b:ContentLiteral ID="cOrderCode" runat="server" Code="orderlist.ordercode" Text="Order" /></th>
            <th><b2b:ContentLiteral ID="cDate" runat="server" Code="orderlist.date" Text="Date" /></th>
            <th><b2b:ContentLiteral ID="cDeliveryAddress" runat="server" Code="orderlist.deliveryaddress" Text="Delivery address" /></th>
            <th><b2b:ContentLiteral ID="cTotal" runat="server" Code="orderlist.total" Text="Total" /></th>
            <th></th>
        </tr>
        <asp:Repeater ID="rpt" runat="server" OnItemDataBound="rpt_ItemDataBound">
            <ItemTemplate>
                <tr>
                    <td id="LineCellA" runat="server"><asp:Literal ID="OrderCode" runat="server" /></td>
                    <td id="LineCellB" runat="server"><asp:Literal ID="OrderDate" runat="server" /></td>
                    <td id="LineCellC" runat="server"><asp:Literal ID="DeliveryAddress" runat="server" /></td>
                    <td id="LineCellD" runat="server" class="price"><asp:Literal ID="Total" runat="server" /></td>
                    <td><asp:Literal ID="Actions" runat="server" /></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
