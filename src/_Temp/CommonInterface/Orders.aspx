<%@ Page Language="C#" %>
<html>
<head><title>订单</title></head>
<body>
<form action="TodayOrders.aspx" method="get">
    截止时间 <input name="deadline" /> <input type="submit" value="今日订单" />
</form>
<a href="ReadyPrint.aspx">待打印订单</a>
</body>
</html>
