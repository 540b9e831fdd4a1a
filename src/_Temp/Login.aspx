<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Login.aspx.cs" Inherits="_Login" %>
<html>
<head><title>登录</title></head>
<body>
<form runat="server">
    <asp:Login ID="Login1" runat="server" DestinationPageUrl="~/CommonInterface/Default.aspx" OnAuthenticate="Login1_Authenticate" />
</form>
</body>
</html>
