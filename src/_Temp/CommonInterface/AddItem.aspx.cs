/*
 * Lets a shop owner add a product to their shop. The first GET fills the status list and a
 * category list limited to the shop's type, and the publish postback validates, parses and uploads
 * before it saves the item. The shop type's flag name is kept in a hidden field between the two
 * requests and saved with the item. After a successful save, the code sets the post_result cookie
 * and sends the browser to ItemManage.aspx.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using TuanStu.BLL;
using TuanStu.Model;
using TuanStu.Web;

public partial class CommonInterface_AddItem : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            if (String.Equals(WebUtility.GetCookies(Context, "post_result"), "true"))
            {
                WebUtility.SetCookies(Context, "post_result", "false", 1);
                ClientScript.RegisterClientScriptBlock(GetType(), "", "alert(\"修改成功\");", true);
            }
            Initial();
        }
    }

    private void Initial()
    {
        // The bool values bind as the strings True and False, which publish_Button_Click turns
        // back into bools with bool.Parse.
        Dictionary<String, bool> newDic = new Dictionary<string, bool>();
        newDic.Add("营业中", true);
        newDic.Add("没有库存", false);

        StatusDropDownList.DataSource = newDic;
        StatusDropDownList.DataTextField = "Key";
        StatusDropDownList.DataValueField = "Value";
        StatusDropDownList.DataBind();


        Shop shop = new Shop();
        ShopInfo shopInfo = shop.GetShopByBossId(Profile.UserId);

        ShopName.Text = shopInfo.Name;

        ShopType shopType = new ShopType();
        ShopTypeInfo sTypeInfo = shopType.GetShopType(shopInfo.ShopTypeId);
        HiddenShopType.Value = sTypeInfo.FlagName;

        ItemType itemType = new ItemType();
        // Only categories that belong to the shop type's flag name are offered.
        IList<ItemTypeInfo> typeList = itemType.GetTypesByBelongs(sTypeInfo.FlagName);

        TypesDropDownList.DataSource = typeList;
        TypesDropDownList.DataValueField = "TypeId";
        TypesDropDownList.DataTextField = "Name";
        TypesDropDownList.DataBind();
    }

    protected void publish_Button_Click(object sender, EventArgs e)
    {
        // Runs the page validators explicitly, so a failure stops before any parsing.
        Validate();
        if (!IsValid)
        {
            Result_tip.Text = "你填写的信息格式错误，请检查后重新提交";
            return;
        }

        // ShopName is the label filled in Initial, so this mainly checks the item name and both
        // prices; the description may be empty.
        if (string.IsNullOrEmpty(ItemName.Text)  || string.IsNullOrEmpty(ShopName.Text) 
            || string.IsNullOrEmpty(this.ListPrice.Text) || string.IsNullOrEmpty(this.UnitPrice.Text) )
        {
            Result_tip.Text = "请填写完整的商品信息和详细描述";
            return;
        }

        // int.MinValue is the id placeholder for an item that is not stored yet.
        int ItemId = int.MinValue;
        int ShopId = new Shop().GetShopByBossId(Profile.UserId).ShopId;
        decimal ListPrice = decimal.Parse(this.ListPrice.Text.Trim());
        decimal UnitPrice = decimal.Parse(this.UnitPrice.Text.Trim());
        bool Status = bool.Parse(StatusDropDownList.SelectedValue);
        int TypeId = int.Parse(TypesDropDownList.SelectedValue);
        string Name = WebUtility.InputText(ItemName.Text.Trim(), 80);
        // The name is given a limit of 80, while the description gets int.MaxValue as its limit.
        string Descn = WebUtility.InputText(DescTextBox.Text, int.MaxValue);
        bool isHot = CheckHot.Checked;

        string fileUrl = ConfigurationManager.AppSettings["ItemImgUrl"].ToString();
        string img = "";
        if (ImgUpload.HasFile)
        {
            string errMsg = "";
            if (!WebUtility.UploadFile(ref ImgUpload, fileUrl, ref img, ref errMsg))
            {
                Result_tip.Text = errMsg;
                return;
            }
        }

        // Quantity starts at 1 and the extra-image list starts empty; img is empty when no file
        // was uploaded.
        ItemInfo item = new ItemInfo(ItemId, ShopId, ListPrice, UnitPrice,
                                    1/*quantity*/, Status, Name, TypeId, img,
                                    Descn, new List<ItemImageInfo>(), HiddenShopType.Value/*shopType*/, isHot);

        Item itemDal = new Item();
        // AddItem returning zero counts as failure and keeps the user on the form.
        if (itemDal.AddItem(item) == 0)
        {
            Result_tip.Text = "添加失败";
            return;
        }
        WebUtility.SetCookies(Context, "post_result", "true", 1);
        Response.Redirect("ItemManage.aspx");
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        ClientScript.RegisterClientScriptBlock(this.GetType(), "tag", "<script language=javascript>history.go(-2);</script>");
    }
}
