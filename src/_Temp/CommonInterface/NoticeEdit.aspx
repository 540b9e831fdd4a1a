<%@ Page Language="C#" AutoEventWireup="true" CodeFile="NoticeEdit.aspx.cs" Inherits="CommonInterface_NoticeEdit" %>
<html>
<head><title>店铺公告</title></head>
<body>
<form runat="server">
    <asp:Label ID="ShopName" runat="server" /><br />
    <asp:TextBox ID="NoticeEditTextBox" runat="server" TextMode="MultiLine" MaxLength="250" /><br />
    <asp:Button ID="publish_Button" runat="server" Text="发布" OnClick="publish_Button_Click" />
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
</form>
</body>
</html>
