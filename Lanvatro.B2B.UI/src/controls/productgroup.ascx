<%@ Control Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.controls.productgroup" %>
<div class="productgroups">
    <ul>
        <asp:Repeater ID="rpt" runat="server" OnItemDataBound="rpt_ItemDataBound">
            <ItemTemplate><asp:Literal ID="lit" runat="server" /></ItemTemplate>
        </asp:Repeater>
    </ul>
    <ul>
        <asp:Repeater ID="rpt2" runat="server" OnItemDataBound="rpt_ItemDataBound">
            <ItemTemplate><asp:Literal ID="lit" runat="server" /></ItemTemplate>
        </asp:Repeater>
    </ul>
</div>
