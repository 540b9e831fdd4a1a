/*
 * Lists the signed-in shop owner's advertisements ten per page and lets the owner publish a new
 * one with an optional image and an end date. It also handles edit, disable and re-enable commands
 * from the list. The paging state is the CurrentPage text control, which holds a 1-based page
 * number; AdDataBind reads it, and the previous and next handlers change it before rebinding.
 * After a successful publish, the code sets the post_result cookie and redirects back here, and on
 * the next GET Page_Load reads that cookie to show a one-time alert. Every list command ends with
 * a redirect to this page, so the list is rebuilt from fresh data.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;


public partial class CommonInterface_AdManage : System.Web.UI.Page
{
    /// <summary>
    /// Paging wrapper over the shop's advertisement list; it is filled again on every bind because
    /// a new page object is created for each request.
    /// </summary>
    private PagedDataSource pd = new PagedDataSource();
    private Advertisement advertisement = new Advertisement();
    private Shop shop = new Shop();
    private Address address = new Address();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the presence of the succeed query key is checked, not its value.
        if (Request.QueryString["succeed"] != null)
        {
            Result_tip.Text = "添加成功";
        }

        if (!IsPostBack)
        {
            // The cookie is reset before the alert is registered, so reloading this page does not
            // show the alert a second time.
            if (String.Equals(WebUtility.GetCookies(Context, "post_result"), "true"))
            {
                WebUtility.SetCookies(Context, "post_result", "false", 1);
                ClientScript.RegisterClientScriptBlock(GetType(), "", "alert(\"发布、修改成功\");", true);
            }


            // Opens the end-date calendar on the current month with today preselected, so an ad
            // published without picking a date ends today.
            CalendarEndDate.VisibleDate = System.DateTime.Now;
            CalendarEndDate.SelectedDate = System.DateTime.Today;

            AdDataBind();
        }
    }

    private void AdDataBind()
    {
        // An owner without a shop is sent to the error page and nothing is bound.
        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);

        if (shopInfo == null)
        {
            WebUtility.ReDirectToErrorOperate(Context);

            return;
        }

        pd.DataSource = advertisement.GetAdvertisementsByShop(shopInfo.ShopId, -1, true);
        pd.AllowPaging = true;
        pd.PageSize = 10;
        // CurrentPage holds a 1-based number, so page 1 maps to index 0; a non-numeric value makes
        // int.Parse throw.
        pd.CurrentPageIndex = int.Parse(CurrentPage.Text.Trim()) - 1;
        Ad_list_repeater.DataSource = pd;
        Ad_list_repeater.DataBind();

        PageCount.Text = pd.PageCount.ToString();


        // Previous is hidden on the first page, where the index is 0.
        if (pd.CurrentPageIndex <= 0)
        {
            PreviewButton.Visible = false;
        }
        else
        {
            PreviewButton.Visible = true;
        }

        // With 23 ads and 10 per page, PageCount is 3; on page 3 the index is 2, so 2 + 1 >= 3
        // hides Next while Previous stays visible.
        if (pd.CurrentPageIndex + 1 >= pd.PageCount)
        {
            NextButton.Visible = false;
        }
        else
        {
            NextButton.Visible = true;
        }

        ShopName.Text = shopInfo.Name;
    }

    protected void publish_Button_Click(object sender, EventArgs e)
    {

        if (shop == null)
        {
            shop = new Shop();
        }

        // An empty description skips the whole publish and shows the failure tip, and the image
        // upload is only tried after this check.
        if (!string.IsNullOrEmpty(this.Detail_Box.Text))
        {
            ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);
            int ShopId = shopInfo.ShopId;
            string ShopName = shopInfo.Name;
            // The description goes through InputText with a limit of 200 before it is stored.
            string Detail = WebUtility.InputText(Detail_Box.Text, 200);


            // Stays empty when no file is chosen, so the ad is saved without an image; UploadFile
            // fills it through its ref argument when an upload succeeds.
            string img = "";
            if (ImgUpload.HasFile)
            {
                string fileUrl = ConfigurationManager.AppSettings["AdImgUrl"].ToString();
                string errMsg = "";
                if (!WebUtility.UploadFile(ref ImgUpload, fileUrl, ref img, ref errMsg))
                {
                    Result_tip.Text = errMsg;
                    return;
                }
            }

            int shopTypeId = shopInfo.ShopTypeId;
            int priority = 1;
            DateTime endDate = CalendarEndDate.SelectedDate;

            // short.MinValue is passed as the id of an ad that is not stored yet. New ads start at
            // priority 1, which ItemDataBound labels as a shop ad, and they run from now until the
            // chosen end date.
            AdvertisementInfo newAd = new AdvertisementInfo(short.MinValue, ShopId, ShopName, shopTypeId,
                                                            Detail, img, priority, DateTime.Now, endDate, true);

            if (advertisement == null)
            {
                advertisement = new Advertisement();
            }
            // A zero result leaves the form as it is with no message. Otherwise the cookie and a
            // redirect to the same URL turn the post into a GET, so a refresh does not submit the
            // ad again.
            if (advertisement.InsertAdvertisement(newAd) != 0)
            {
                WebUtility.SetCookies(Context, "post_result", "true", 1);
                Response.Redirect(Request.Url.ToString());
            }
        }
        else
        {
            Result_tip.Text = "添加失败，请确认填写内容正确！";
        }
    }


    protected void Ad_Command(object sender, CommandEventArgs e)
    {
        if (advertisement == null)
        {
            advertisement = new Advertisement();
        }

        string command = e.CommandName;
        // Every command argument must be an integer ad id, or int.Parse throws before the switch.
        int AdId = int.Parse(e.CommandArgument.ToString());

        switch (command)
        {
            case "Edit":
                // Response.Redirect ends the response here, so the redirect after the switch is
                // not reached for Edit.
                Response.Redirect("~/CommonInterface/AdEdit.aspx?id=" + AdId);
                break;
            case "Delete":
                // Delete and Recover both call DisabledAdvertisement and differ only in the flag:
                // true for Delete, false for Recover.
                advertisement.DisabledAdvertisement(AdId, true);
                break;
            case "Recover":
                advertisement.DisabledAdvertisement(AdId, false);
                break;
            default:
                break;
        }
        // A redirect instead of a rebind reloads the list as a fresh GET that shows the changed
        // state.
        Response.Redirect("~/CommonInterface/AdManage.aspx");
    }

    protected void PreviewButton_Click(object sender, EventArgs e)
    {
        // Only the text changes here; AdDataBind then derives the page index from it and shows or
        // hides the buttons.
        CurrentPage.Text = (int.Parse(CurrentPage.Text.Trim()) - 1).ToString();
        AdDataBind();
    }
    protected void NextButton_Click(object sender, EventArgs e)
    {
        CurrentPage.Text = (int.Parse(CurrentPage.Text.Trim()) + 1).ToString();
        AdDataBind();
    }

    protected void Ad_list_repeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem ||
            e.Item.ItemType == ListItemType.Item)
        {
            // Button2 is the recover button; it is hidden and disabled for ads of priority 5 or
            // more.
            Button btnRecover = e.Item.FindControl("Button2") as Button;

            Label PriorityLabel = e.Item.FindControl("lbPriority") as Label;

            AdvertisementInfo adInfo = e.Item.DataItem as AdvertisementInfo;
            // Priority 10 reads as a top ad, 5 to 9 as a home-page ad, and anything below 5 as a
            // shop ad; for example, priority 1, which publish uses, shows the shop label.
            if (adInfo.Priority >= 5)
            {
                PriorityLabel.Text = adInfo.Priority == 10 ? "顶级广告" : "首页广告";
                btnRecover.Visible = false;
                btnRecover.Enabled = false;
            }
            else
            {
                PriorityLabel.Text = "店铺广告";
            }
        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        // The script string already contains its own script tags, so the three-argument overload,
        // which adds no tags, is used. Going back two entries skips the history entry that this
        // button's own postback adds.
        ClientScript.RegisterClientScriptBlock(this.GetType(), "tag", "<script language=javascript>history.go(-2);</script>");
    }
}
