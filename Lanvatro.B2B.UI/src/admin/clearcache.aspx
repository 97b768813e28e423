<%@ Page Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.admin.clearcache" %>
<!DOCTYPE html>
<html>
<head>
    <title>Clear cache</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>The cached wording and the resized images are dropped.</p>
    </form>
</body>
</html>
