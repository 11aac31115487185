<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="EvneRo.Login" %>
<!DOCTYPE html>
<html>
<head>
    <title>EvneRo - Login</title>
    <link rel="stylesheet" href="site.css" />
</head>
<body>
    <form id="form1" runat="server">
        <asp:Login ID="Login1" runat="server" OnAuthenticate="Login1_Authenticate" />
    </form>
</body>
</html>
