<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ReadyPrint.aspx.cs" Inherits="CommonInterface_ReadyPrint" %>
<%@ Register Src="~/Controls/OrderDisplay.ascx" TagPrefix="uc" TagName="OrderDisplay" %>
<html>
<head><title>待打印订单</title></head>
<body>
<form runat="server">
    <asp:Repeater ID="OrdersRepeater" runat="server" OnItemDataBound="OrdersRepeater_ItemDataBound">
        <ItemTemplate><uc:OrderDisplay ID="OrderDisplay" runat="server" /></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnPrint" runat="server" Text="打印" OnClick="btnPrint_Click" OnClientClick="window.print();" />
    <asp:Button ID="Back" runat="server" Text="返回" OnClick="Back_Click" />
</form>
</body>
</html>
