<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AdminPage.aspx.cs" Inherits="EvneRo.AdminPage" %>
<!DOCTYPE html>
<html>
<head>
    <title>EvneRo - Admin</title>
    <link rel="stylesheet" href="site.css" />
</head>
<body class="admin">
    <form id="form1" runat="server">
        <p>
            <asp:LinkButton ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /> |
            <asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /> |
            <asp:LinkButton ID="btnReport" runat="server" Text="Subscribers (CSV)" OnClick="btnReport_Click" /> |
            <asp:LinkButton ID="btnLogout" runat="server" Text="Log out" OnClick="btnLogout_Click" />
        </p>
        <p>Click a text to edit it; it is saved when you leave it. Pictures and the video are kept by Save.</p>
        <div class="top">
            <h1 id="cvLogoText" runat="server" contenteditable="true"></h1>
            <div><asp:Image ID="loginlogoImage" runat="server" /><br /><span id="cvLoginNote" runat="server" contenteditable="true"></span><br />
                <img src="<%= GetImageName("loginlogo") %>" height="24" /> <input type="file" onchange="upload(this, 'ImageUpload.aspx?key=loginlogo')" /></div>
        </div>
        <h2 id="cvHeader" runat="server" contenteditable="true"></h2>
        <div class="houses">
            <div><asp:Image ID="houseImage1" runat="server" /><p id="cvHouse1Price" runat="server" class="price" contenteditable="true"></p><p id="cvHouse1PriceSub" runat="server" contenteditable="true"></p>
                <img src="<%= GetImageName("house1") %>" height="24" /> <input type="file" onchange="upload(this, 'ImageUpload.aspx?key=house1')" /></div>
            <div><asp:Image ID="houseImage2" runat="server" /><p id="cvHouse2Price" runat="server" class="price" contenteditable="true"></p><p id="cvHouse2PriceSub" runat="server" contenteditable="true"></p>
                <img src="<%= GetImageName("house2") %>" height="24" /> <input type="file" onchange="upload(this, 'ImageUpload.aspx?key=house2')" /></div>
            <div><asp:Image ID="houseImage3" runat="server" /><p id="cvHouse3Price" runat="server" class="price" contenteditable="true"></p><p id="cvHouse3PriceSub" runat="server" contenteditable="true"></p>
                <img src="<%= GetImageName("house3") %>" height="24" /> <input type="file" onchange="upload(this, 'ImageUpload.aspx?key=house3')" /></div>
            <div><asp:Image ID="houseImage4" runat="server" /><p id="cvHouse4Price" runat="server" class="price" contenteditable="true"></p><p id="cvHouse4PriceSub" runat="server" contenteditable="true"></p>
                <img src="<%= GetImageName("house4") %>" height="24" /> <input type="file" onchange="upload(this, 'ImageUpload.aspx?key=house4')" /></div>
        </div>
        <div class="blue">
            <h2 id="cvBlueHeader" runat="server" contenteditable="true"></h2>
            <h3 id="cvBlueSubHeader" runat="server" contenteditable="true"></h3>
            <p id="cvBlueNormal" runat="server" contenteditable="true"></p>
        </div>
        <p>YouTube video id: <span id="cvYouTubeVideoID" runat="server" contenteditable="true"></span></p>
        <p>Video: <input type="file" accept="video/*" onchange="upload(this, 'VideoUpload.aspx')" /></p>
        <div class="videos">
            <iframe src="https://www.youtube.com/embed/<%= _ytvideoid %>" allowfullscreen></iframe>
            <iframe src="<%= _website %>/Flash.aspx"></iframe>
        </div>
        <p id="cvBlack" runat="server" contenteditable="true"></p>
        <p id="cvBlackBold" runat="server" class="bold" contenteditable="true"></p>
        <div id="cvContact" runat="server" class="html" contenteditable="true"></div>
        <div id="cvAddress" runat="server" class="html" contenteditable="true"></div>
        <p id="cvCopyRights" runat="server" contenteditable="true"></p>
    </form>
    <script>
        document.querySelectorAll('[contenteditable]').forEach(function (el) {
            var html = el.classList.contains('html');
            el.addEventListener('blur', function () {
                var body = new URLSearchParams({ id: el.id, value: html ? el.innerHTML : el.textContent });
                fetch('SaveText.aspx', { method: 'POST', body: body }).then(function (r) { if (!r.ok || r.redirected) throw r; return r.text(); })
                    .then(function (value) { if (html) el.innerHTML = value; else el.textContent = value; }, function () { alert('The text was not saved.'); });
            });
        });
        function upload(input, url) {
            var data = new FormData();
            data.append('file', input.files[0]);
            fetch(url, { method: 'POST', body: data }).then(function (r) {
                if (!r.ok || r.redirected) alert('The file was not saved.');
                location = 'AdminPage.aspx?mode=edit';
            });
        }
    </script>
</body>
</html>
