<%@ Control Language="C#" AutoEventWireup="true" CodeFile="OrderDisplay.ascx.cs" Inherits="TuanStu.Controls_OrderDisplay" %>
<div class="order">
    订单 <%# Order.OrderId %> 下单时间 <%# Order.OrderTime %> 总价 <%# Order.TotalPrice %> 状态 <%# (TuanStu.Model.EnumOrderStatus)Order.Status %>
    <asp:Repeater runat="server" DataSource='<%# Order.LineItems %>'>
        <ItemTemplate><br /><%# Eval("LineNum") %>. <%# Eval("Name") %> × <%# Eval("Quantity") %> 单价 <%# Eval("UnitPrice") %></ItemTemplate>
    </asp:Repeater>
    <asp:PlaceHolder runat="server" Visible='<%# ShowUserNav %>'>
        <br />买家 <%# Order.UserId %> 收货人 <%# Order.ReceiverName %> 电话 <%# Order.Phone %> 地址 <%# Order.ShipAddr1 + " " + Order.ShipAddr2 %>
    </asp:PlaceHolder>
</div>
