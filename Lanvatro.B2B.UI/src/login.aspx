<%@ Page Language="C#" MasterPageFile="~/MasterPages/Main.Master" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.login" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="login">
        <h1><b2b:ContentLiteral ID="cLogin" runat="server" Code="login.title" Text="Log in" /></h1>
        <p>
            <label for="LanguageList"><b2b:ContentLiteral ID="ml4" runat="server" Code="login.language" Text="Language" /></label>
            <asp:DropDownList ID="LanguageList" runat="server" ClientIDMode="Static" />
        </p>
        <p>
            <label for="UserName"><b2b:ContentLiteral ID="ml1" runat="server" Code="login.username" Text="User name" /></label>
            <asp:TextBox ID="UserName" runat="server" ClientIDMode="Static" />
        </p>
        <p>
            <label for="Password"><b2b:ContentLiteral ID="ml2" runat="server" Code="login.password" Text="Password" /></label>
            <asp:TextBox ID="Password" runat="server" TextMode="Password" ClientIDMode="Static" />
        </p>
        <p>
            <asp:CheckBox ID="RememberMe" runat="server" ClientIDMode="Static" />
            <label for="RememberMe"><b2b:ContentLiteral ID="ml5" runat="server" Code="login.rememberme" Text="Remember me" /></label>
        </p>
        <p>
            <b2b:ContentButton ID="LogIn" runat="server" ClientIDMode="Static" Code="login.button" Text="Log in" />
        </p>
    </div>
</asp:Content>
