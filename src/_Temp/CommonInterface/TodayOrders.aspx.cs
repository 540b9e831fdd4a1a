/*
 * Lists the owner's unhandled orders placed before a deadline given in the request and moves them
 * along the order status flow. Every request, postbacks included, rebuilds the query, binds the
 * list and marks each listed order Audited. The deadline-over button then marks the same orders
 * ReadyPrint and redirects to ReadyPrint.aspx, which lists orders in that status. A missing or
 * invalid deadline sends the user back to Orders.aspx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using TuanStu.SQLServerDAL;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;


public partial class CommonInterface_TodayOrders : System.Web.UI.Page
{
    private TuanStu.SQLServerDAL.Order order = new TuanStu.SQLServerDAL.Order();
    private TuanStu.SQLServerDAL.Shop shop = new TuanStu.SQLServerDAL.Shop();
    private string sql;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The Request indexer searches the query string, the form and other collections, so the
        // deadline may come from any of them.
        string deadLine = this.Context.Request["deadline"];

        if (string.IsNullOrEmpty(deadLine))
        {
            // Response.Redirect ends the response, so nothing below runs when the deadline is
            // missing or cannot be parsed.
            BackToOrderPage();
        }

        DateTime deadLineTime;
        if (!DateTime.TryParse(deadLine, out deadLineTime))
        {
            BackToOrderPage();
        }

        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);

        // Selects this shop's orders in NotAudited or Audited status, joined with their line
        // items. DATEDIFF in seconds from OrderTime to the deadline must be positive, so only
        // orders strictly earlier than the deadline are kept; the deadline is written in the
        // sortable yyyy-MM-ddTHH:mm:ss form.
        sql = @"SELECT [Orders].[OrderId] as [OrderId] 
                      ,[UserId]
                      ,[ShopId]
                      ,[OrderTime]
                      ,[ReceiverName]
                      ,[ShipAddr1]
                      ,[ShipAddr2]
                      ,[TotalPrice]
                      ,[AuthorizationNumber]
                      ,[Status]
                      ,[Phone]
                      ,[Quantity]
                      ,[UnitPrice]
                      ,[Name] 
                      ,[LineNum]
                    FROM [Orders],[LineItem] WHERE ShopId = "
                    + shopInfo.ShopId
                    + @" and [LineItem].OrderId = [Orders].OrderId and ([Status] = "
                    + (int)EnumOrderStatus.NotAudited
                    + " or [Status] = " + (int)EnumOrderStatus.Audited
                    + ") and (DATEDIFF(second, [OrderTime], '"
                    + deadLineTime.ToString("s")
                    + @"') > 0)";

        OrderDataBind(sql);
    }
    private void OrderDataBind(string sql)
    {
        OrdersRepeater.DataSource = order.GetOrdersBySQL(sql);
        OrdersRepeater.DataBind();

        // Every bind marks all listed orders Audited, so just opening or reloading this page
        // changes their status.
        SetOrderStatus(EnumOrderStatus.Audited);
    }

    protected void OrdersRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item ||
            e.Item.ItemType == ListItemType.AlternatingItem)
        {
            TuanStu.Controls_OrderDisplay oD = e.Item.FindControl("OrderDisplay") as TuanStu.Controls_OrderDisplay;
            oD.ShowUserNav = true;
            oD.Order = (OrderInfo)e.Item.DataItem;
        }
    }
    protected void DeadLineOver_Click(object sender, EventArgs e)
    {
        // Page_Load has already bound the list again on this postback, so these are the orders
        // that match the query as it is read now.
        SetOrderStatus(EnumOrderStatus.ReadyPrint);
    }

    private void SetOrderStatus(EnumOrderStatus enumOrderStatus)
    {
        // The list comes from this request's binding; it is not carried over from the earlier view
        // of the page.
        IList<OrderInfo> orderInfoList = OrdersRepeater.DataSource as IList<OrderInfo>;

        foreach (OrderInfo orderInfo in orderInfoList)
        {
            order.ChangeOrderStatus(orderInfo.OrderId, (int)enumOrderStatus);
        }
        // Only the move to ReadyPrint leaves the page; the Audited update lets the page go on
        // rendering.
        if (enumOrderStatus == EnumOrderStatus.ReadyPrint)
        {
            Response.Redirect("~/CommonInterface/ReadyPrint.aspx");
        }
    }

    protected void Back_Click(object sender, EventArgs e)
    {
        BackToOrderPage();
    }

    private void BackToOrderPage()
    {
        Response.Redirect("~/CommonInterface/Orders.aspx");
        return;
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
    }
}
