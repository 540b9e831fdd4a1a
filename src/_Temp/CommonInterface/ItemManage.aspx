<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ItemManage.aspx.cs" Inherits="CommonInterface_ItemManage" %>
<html>
<head><title>商品管理</title></head>
<body>
<form runat="server">
    <a href="AddItem.aspx">添加商品</a>
    <asp:Repeater ID="ItemRepeater" runat="server">
        <ItemTemplate>
            <p class="item"><a href='ItemEdit.aspx?id=<%# Eval("ItemId") %>'><%# Eval("Name") %></a>
                <%# Eval("UnitPrice") %> <%# (bool)Eval("Status") ? "营业中" : "没有库存" %></p>
        </ItemTemplate>
    </asp:Repeater>
</form>
</body>
</html>
