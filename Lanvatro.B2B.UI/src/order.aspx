<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.Master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.order" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:PlaceHolder ID="OrderPanel" runat="server">
        <table class="cart">
            <tr>
                <th><b2b:ContentLiteral ID="cImage" runat="server" Code="order.list.image.title" Text="Image" /></th>
                <th><b2b:ContentLiteral ID="cDescription" runat="server" Code="order.list.desscription.title" Text="Description" /></th>
                <th><b2b:ContentLiteral ID="cPrice" runat="server" Code="order.list.price.title" Text="Price" /></th>
                <th></th>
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
                        <td><b2b:ContentHyperLink ID="Delete" runat="server" Code="order.delete" Text="Delete" NavigateUrl="#" /></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
            <tr class="total">
                <td colspan="2"></td>
                <td class="price"><asp:Literal ID="TotalOrderPrice" runat="server" /></td>
                <td></td>
            </tr>
            <asp:PlaceHolder ID="HasDiscount" runat="server">
                <tr class="discount">
                    <td colspan="2"><b2b:ContentLiteral ID="ContentLiteral1" runat="server" Code="cart.dicountprice.title" Text="Discount" /></td>
                    <td class="price"><asp:Literal ID="CartDiscountPrice" runat="server" /></td>
                    <td></td>
                </tr>
                <tr class="total">
                    <td colspan="2"><b2b:ContentLiteral ID="ContentLiteral2" runat="server" Code="cart.totalprice.title" Text="Total" /></td>
                    <td class="price"><asp:Literal ID="CartTotalPrice" runat="server" /></td>
                    <td></td>
                </tr>
            </asp:PlaceHolder>
        </table>
        <p>
            <label><b2b:ContentLiteral ID="cDeliveryAddressa" runat="server" Code="order.deliveryaddress.title" Text="Delivery address" /></label>
            <asp:DropDownList ID="DeliveryAddress" runat="server" />
        </p>
        <p>
            <label><b2b:ContentLiteral ID="cReference" runat="server" Code="order.reference" Text="Reference" /></label>
            <asp:TextBox ID="Reference" runat="server" MaxLength="255" />
        </p>
        <p>
            <label><b2b:ContentLiteral ID="cOrderFile" runat="server" Code="order.file" Text="File" /></label>
            <asp:FileUpload ID="OrderFile" runat="server" />
        </p>
        <p><b2b:ContentButton ID="Order" runat="server" Code="order.button" Text="Place order" OnClick="Order_Click" /></p>
    </asp:PlaceHolder>
    <asp:PlaceHolder ID="EmptyOrderPanel" runat="server">
        <p><b2b:ContentLiteral ID="cEmptyOrder" runat="server" Code="order.empty" Text="Your cart is empty." /></p>
    </asp:PlaceHolder>
    <asp:PlaceHolder ID="ConfirmPanel" runat="server">
        <p class="confirm"><asp:Literal ID="ConfirmationComment" runat="server" /></p>
        <p class="confirm"><asp:Literal ID="ConfirmationPrint" runat="server" /></p>
    </asp:PlaceHolder>
</asp:Content>
