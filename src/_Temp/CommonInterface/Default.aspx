<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="CommonInterface_Default" %>
<html>
<head><title>店铺管理</title></head>
<body>
    <a href="AdManage.aspx">广告管理</a>
    <a href="AddItem.aspx">添加商品</a>
    <a href="ItemManage.aspx">商品管理</a>
    <a href="NoticeEdit.aspx">店铺公告</a>
    <a href="Orders.aspx">订单</a>
</body>
</html>
