/*
 * Lets the shop owner view and replace the shop notice. The first GET shows the current notice,
 * and the publish postback saves the edited text, putting in a fixed placeholder when the text is
 * empty. It then redirects back here with the post_result cookie, so the next load shows a
 * one-time alert.
 */
using System;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;

public partial class CommonInterface_NoticeEdit : System.Web.UI.Page
{
    private Shop shop = new Shop();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if ( String.Equals( WebUtility.GetCookies(Context, "post_result"), "true"))
            {
                WebUtility.SetCookies(Context, "post_result", "false", 1);
                ClientScript.RegisterClientScriptBlock(GetType() , "", "alert(\"发布、修改成功\");", true);
            }
            Initial();
        }
    }

    private void Initial()
    {
        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);

        if (shopInfo == null)
        {
            WebUtility.ReDirectToErrorOperate(Context);

            return;
        }

        ShopName.Text = shopInfo.Name;
        // The stored notice is trimmed for display in the edit box.
        NoticeEditTextBox.Text = shopInfo.Notice.Trim();
    }

    protected void publish_Button_Click(object sender, EventArgs e)
    {
        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);

            // The text passes through InputText with a limit of 250; if the result is empty, a
            // placeholder is saved instead, so the saved notice is never empty.
            shopInfo.Notice = WebUtility.InputText(NoticeEditTextBox.Text.Trim(), 250);
            if (string.IsNullOrEmpty(shopInfo.Notice))
            {
                shopInfo.Notice = "暂无公告";
            }


            // Only a return of exactly 1 counts as success; any other value leaves the page as it
            // is with no message.
            if (shop.ChangeShop(shopInfo) == 1)
            {
                WebUtility.SetCookies(Context, "post_result", "true", 1);
                Response.Redirect(Request.Url.ToString());
            }
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        ClientScript.RegisterClientScriptBlock(this.GetType(), "tag", "<script language=javascript>history.go(-2);</script>");
    }
}
