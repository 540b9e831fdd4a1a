/*
 * Shows the signed-in owner's orders that have the ReadyPrint status, each rendered by an
 * OrderDisplay control. Page_Load builds the query from the shop id and the status on every
 * request, postbacks included, so the repeater's DataSource is set again before click handlers
 * run. The back button returns to Orders.aspx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using TuanStu.SQLServerDAL;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;


public partial class CommonInterface_ReadyPrint : System.Web.UI.Page
{
    /// <summary>
    /// Uses the SQL Server data classes directly instead of the business-layer ones.
    /// </summary>
    private TuanStu.SQLServerDAL.Order order = new TuanStu.SQLServerDAL.Order();
    private TuanStu.SQLServerDAL.Shop shop = new TuanStu.SQLServerDAL.Shop();
    private string sql;
    protected void Page_Load(object sender, EventArgs e)
    {
        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);

        // Joins Orders with LineItem, so an order appears in the result once for each of its line
        // items; the shop id and the status value are concatenated into the text as numbers.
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
                    + @" and [LineItem].OrderId = [Orders].OrderId and [Status] = "
                    + (int)EnumOrderStatus.ReadyPrint;

        OrderDataBind(sql);
    }

    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // DataSource is set only because Page_Load bound it again during this postback; it is not
        // kept between requests.
        IList<OrderInfo> orderInfoList = OrdersRepeater.DataSource as IList<OrderInfo>;

        foreach (OrderInfo orderInfo in orderInfoList)
        {

        }
    }



    protected void OrdersRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item ||
            e.Item.ItemType == ListItemType.AlternatingItem)
        {
            TuanStu.Controls_OrderDisplay oD = e.Item.FindControl("OrderDisplay") as TuanStu.Controls_OrderDisplay;
            oD.ShowUserNav = true;
            // Each data item is an OrderInfo, so the control receives the whole order with user
            // navigation shown.
            oD.Order = (OrderInfo)e.Item.DataItem;
        }
    }

    private void OrderDataBind(string sql)
    {
        OrdersRepeater.DataSource = order.GetOrdersBySQL(sql);
        OrdersRepeater.DataBind();
    }

    protected void Back_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/CommonInterface/Orders.aspx");
    }
}
