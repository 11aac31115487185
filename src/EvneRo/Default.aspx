<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="defaultPage" %>
<!DOCTYPE html>
<html>
<head>
    <title>EvneRo</title>
    <link rel="stylesheet" href="site.css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="top">
            <h1 id="cvLogoText" runat="server"></h1>
            <a href="Login.aspx"><asp:Image ID="loginlogoImage" runat="server" AlternateText="Login" /><br /><span id="cvLoginNote" runat="server"></span></a>
        </div>
        <h2 id="cvHeader" runat="server"></h2>
        <div class="houses">
            <div><asp:Image ID="houseImage1" runat="server" /><p id="cvHouse1Price" runat="server" class="price"></p><p id="cvHouse1PriceSub" runat="server"></p></div>
            <div><asp:Image ID="houseImage2" runat="server" /><p id="cvHouse2Price" runat="server" class="price"></p><p id="cvHouse2PriceSub" runat="server"></p></div>
            <div><asp:Image ID="houseImage3" runat="server" /><p id="cvHouse3Price" runat="server" class="price"></p><p id="cvHouse3PriceSub" runat="server"></p></div>
            <div><asp:Image ID="houseImage4" runat="server" /><p id="cvHouse4Price" runat="server" class="price"></p><p id="cvHouse4PriceSub" runat="server"></p></div>
        </div>
        <div class="blue">
            <h2 id="cvBlueHeader" runat="server"></h2>
            <h3 id="cvBlueSubHeader" runat="server"></h3>
            <p id="cvBlueNormal" runat="server"></p>
        </div>
        <div class="videos">
            <iframe src="https://www.youtube.com/embed/<%= _ytvideoid %>" allowfullscreen></iframe>
            <iframe src="<%= _website %>/Flash.aspx"></iframe>
        </div>
        <p id="cvBlack" runat="server"></p>
        <p id="cvBlackBold" runat="server" class="bold"></p>
    </form>
    <form action="Default.aspx" method="post">
        <input type="hidden" name="m" value="subscribe" />
        <input type="text" name="name" placeholder="Name" />
        <input type="email" name="email" placeholder="Email" />
        <input type="submit" value="Subscribe" />
    </form>
    <div id="divMsg" runat="server"></div>
    <div id="cvContact" runat="server"></div>
    <div id="cvAddress" runat="server"></div>
    <p id="cvCopyRights" runat="server"></p>
</body>
</html>
