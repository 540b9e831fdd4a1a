/*
 * Edits one product that belongs to the signed-in owner's shop. The first GET reads the item id
 * from the query string, checks that the item belongs to the owner's shop, and fills the form
 * through Initial; any failure in that step leads to the error page. The loaded ItemInfo is kept
 * in ViewState, so the publish postback can change that same object field by field and pass it to
 * ChangeItem. Fields the form does not replace, such as the image when no file is uploaded, keep
 * their values. A successful save sets the post_result cookie and goes to ItemManage.aspx.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;

public partial class CommonInterface_ItemEdit : System.Web.UI.Page
{
    private Shop shop = new Shop();
    /// <summary>
    /// Null at the start of each request; Page_Load fills it from the data layer on the first GET
    /// and from ViewState on postbacks.
    /// </summary>
    private ItemInfo itemInfo;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (String.Equals(WebUtility.GetCookies(Context, "post_result"), "true"))
            {
                WebUtility.SetCookies(Context, "post_result", "false", 1);
                ClientScript.RegisterClientScriptBlock(GetType(), "", "alert(\"修改成功\");", true);
            }

            // A missing or non-numeric id, an unknown item or an owner without a shop all throw
            // here and fall into the catch, which sends the user to the error page.
            try
            {
                int ItemId = int.Parse(Request.QueryString["id"].Trim());
                                itemInfo = new Item().GetItem(ItemId);

                int CurrentShopId = shop.GetShopByBossId(Profile.UserId).ShopId;
                
                // Blocks editing another shop's item even when the id is valid.
                if (itemInfo.ShopId != CurrentShopId)
                {
                    WebUtility.ReDirectToErrorOperate(Context);
                }
            }
            catch{
                WebUtility.ReDirectToErrorOperate(Context);
                return;
            }

            Initial();
        }
        // Runs on every request: the first GET stores the loaded item and later postbacks restore
        // it, so publish_Button_Click gets the item without a second lookup. For this, ItemInfo
        // has to be serializable for ViewState.
        if (ViewState["itemInfo"] == null)
        {
            ViewState["itemInfo"] = itemInfo;
        }
        else
        {
            itemInfo = (ItemInfo)ViewState["itemInfo"];
        }

    }


    public void Initial()
    {
        ItemType itemType = new ItemType();
        

        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);
        ShopType shopType = new ShopType();
        ShopTypeInfo sTypeInfo = shopType.GetShopType(shopInfo.ShopTypeId);

        IList<ItemTypeInfo> typeList = itemType.GetTypesByBelongs(sTypeInfo.FlagName);
        TypesDropDownList.DataSource = typeList;
        TypesDropDownList.DataTextField = "Name";
        TypesDropDownList.DataValueField = "TypeId";
        TypesDropDownList.DataBind();

        // Selects the first category only as a default; the item's own type is selected further
        // down.
        if (TypesDropDownList.Items.Count > 0)
        {
            TypesDropDownList.SelectedIndex = 0;
        }


        Dictionary<String, bool> newDic = new Dictionary<string, bool>();
        newDic.Add("营业中", true);
        newDic.Add("没有库存", false);

        StatusDropDownList.DataSource = newDic;
        StatusDropDownList.DataTextField = "Key";
        StatusDropDownList.DataValueField = "Value";
        StatusDropDownList.DataBind();

        CheckHot.Checked = itemInfo.Hot;
        this.ItemName.Text = itemInfo.Name;
        this.ShopName.Text = shop.GetShopByBossId(Profile.UserId).Name;
        this.ListPrice.Text = itemInfo.ListPrice.ToString().Trim();
        this.UnitPrice.Text = itemInfo.UnitPrice.ToString().Trim();
        // Status.ToString gives True or False, which matches the values bound from the dictionary,
        // so the item's current status is selected.
        this.StatusDropDownList.SelectedValue = itemInfo.Status.ToString();
        this.TypesDropDownList.SelectedValue = itemInfo.TypeId.ToString();
        this.ItemImage.ImageUrl = itemInfo.Image.Trim();
        this.DescTextBox.Text = itemInfo.Descn;
    }

    protected void publish_Button_Click(object sender, EventArgs e)
    {
        
        itemInfo.Name =  WebUtility.InputText(ItemName.Text.Trim(), 80);
        // Each price is parsed in its own try, so the tip says which one was wrong; the name has
        // already been written to itemInfo when a failed parse returns.
        try
        {
            itemInfo.ListPrice = decimal.Parse(this.ListPrice.Text.Trim());
        }
        catch
        {
            Result_tip.Text = "你输入的原价不符合规范";

            return;
        }
        try
        {
            itemInfo.UnitPrice = decimal.Parse(this.UnitPrice.Text.Trim());
        }
        catch
        {
            Result_tip.Text = "你输入的现价不符合规范，请重新输入";

            return;
        }

        itemInfo.Status = bool.Parse(this.StatusDropDownList.SelectedValue);

        itemInfo.Hot = CheckHot.Checked;

        itemInfo.TypeId = int.Parse(this.TypesDropDownList.SelectedValue.Trim());

        // Without a new file, the item keeps its current image; a failed upload stops before
        // ChangeItem.
        if (ImgUpload.HasFile)
        {
            string fileUrl = ConfigurationManager.AppSettings["ItemImgUrl"].ToString();
            string img = "";
            string errMsg = "";
            if (!WebUtility.UploadFile(ref ImgUpload, fileUrl, ref img, ref errMsg))
            {
                Result_tip.Text = errMsg;

                return;
            }
            itemInfo.Image = img;
        }
        itemInfo.Descn = WebUtility.InputText(DescTextBox.Text.Trim(), int.MaxValue);

        Item itemDal = new Item();
        // ChangeItem returning zero counts as failure and leaves the form showing.
        if (itemDal.ChangeItem(itemInfo) == 0)
        {
            Result_tip.Text = "修改失败";

            return;
        }

        WebUtility.SetCookies(Context, "post_result", "true", 1);
        Response.Redirect("~/CommonInterface/ItemManage.aspx");
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        ClientScript.RegisterClientScriptBlock(this.GetType(), "tag", "<script language=javascript>history.go(-2);</script>");
    }
}
