<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Flash.aspx.cs" Inherits="EvneRo.Flash" %>
<!DOCTYPE html>
<html>
<head><title>Video</title></head>
<body style="margin: 0">
    <form id="form1" runat="server">
        <video src="uploaded-video/<%= Session["video"] %>" controls style="width: 100%"></video>
    </form>
</body>
</html>
