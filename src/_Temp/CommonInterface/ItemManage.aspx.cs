/*
 * On the first load, lists the items of the signed-in boss's shop. It also shows a one-time
 * success alert when the post_result cookie is "true", and resets the cookie so a reload does not
 * repeat the alert.
 */
using System;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;

public partial class CommonInterface_ItemManage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (String.Equals(WebUtility.GetCookies(Context, "post_result"), "true"))
            {
                WebUtility.SetCookies(Context, "post_result", "false", 1);
                ClientScript.RegisterClientScriptBlock(GetType(), "", "alert(\"发布、修改成功\");", true);
            }

            // A user without a shop goes to the error page; the return keeps the binding below
            // from running.
            ShopInfo shopInfo = new Shop().GetShopByBossId(Profile.UserId);
            if (shopInfo == null)
            {
                WebUtility.ReDirectToErrorOperate(Context);
                return;
            }

            ItemRepeater.DataSource = new Item().GetItemsByShop(shopInfo.ShopId);
            ItemRepeater.DataBind();
        }
    }
}
