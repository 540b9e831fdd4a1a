/*
 * End-to-end tests of the shop back office. They drive the running site through the fixture's
 * signed-in boss Browser and check both the returned HTML and the SQLite rows. All tests share one
 * site and one database, so rows added by one test remain for the others. Tests therefore either
 * check rows by name or compare counts taken before and after.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace TuanStu.Tests;

[Collection("site")]
public class PagesTests(Site site)
{
    readonly Browser boss = site.Boss;

    /// <summary>
    /// Returns the HTML of one ad, from its detail text up to the next &lt;/p&gt;; empty when that
    /// detail is not on the page.
    /// </summary>
    string Ad(string detail) => Regex.Match(boss.Html, detail + " .*?</p>", RegexOptions.Singleline).Value;

    /// <summary>
    /// Name/value pairs for the add and edit item forms. TypesDropDownList 2, StatusDropDownList
    /// False and CheckHot on come back in the Item row as TypeId 2, Status 0 and Hot 1.
    /// </summary>
    string[] ItemForm(string name, string listPrice, string unitPrice) =>
        ["HiddenShopType", "Food", "ItemName", name, "ListPrice", listPrice, "UnitPrice", unitPrice, "TypesDropDownList", "2",
         "StatusDropDownList", "False", "CheckHot", "on", "DescTextBox", "冰镇", "publish_Button", "发布"];

    [Fact]
    public void SignInGuardsTheBackOffice()
    {
        // A new browser has no session cookie, so the back office sends it to Login.aspx.
        var browser = new Browser(site.Base);
        browser.Get("CommonInterface/Default.aspx");
        Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
        Assert.Contains("Your login attempt was not successful", browser.SignIn("wrong"));
        Assert.Contains("href=\"NoticeEdit.aspx\"", browser.SignIn("boss123"));
    }

    [Fact]
    public void NoticeIsPublishedAndDefaultsWhenEmpty()
    {
        boss.Get("CommonInterface/NoticeEdit.aspx");
        Assert.Contains("alert(\"发布、修改成功\")", boss.Post("NoticeEditTextBox", "今日八折", "publish_Button", "发布"));
        // The pattern allows whitespace between the textarea's opening tag and the saved notice.
        Assert.Matches(">\\s+今日八折</textarea>", boss.Get("CommonInterface/NoticeEdit.aspx"));
        // An empty notice is shown as 暂无公告 instead.
        Assert.Matches(">\\s+暂无公告</textarea>", boss.Post("NoticeEditTextBox", "", "publish_Button", "发布"));
    }

    [Fact]
    public void AdIsPublishedDeletedAndRecovered()
    {
        boss.Get("CommonInterface/AdManage.aspx");
        // Posts the page's hidden fields, the detail text and a small GIF body named ad.gif in the
        // ImgUpload field.
        boss.Upload("ad.gif", "Detail_Box", "新品上市", "publish_Button", "发布");
        Assert.Contains("alert(\"发布、修改成功\")", boss.Html);
        // The image gets a generated name under Images/Ad, and the ad shows today's date as its
        // end and is enabled.
        Assert.Matches("<img src=\"../Images/Ad/\\w+.gif\" />\\s+截止 " + DateTime.Today.ToString("yyyy-MM-dd") + " 已启用", Ad("新品上市"));
        // The first repeater row holds the ad just published. Button1 deletes it and Button2 below
        // brings it back.
        boss.Post("Ad_list_repeater$ctl00$Button1", "删除");
        Assert.Contains("已删除", Ad("新品上市"));
        boss.Post("Ad_list_repeater$ctl00$Button2", "恢复");
        Assert.Contains("已启用", Ad("新品上市"));
    }

    [Fact]
    public void AdIsRefusedWithoutDetailOrWithAFileThatIsNoImage()
    {
        // Counting before and after keeps ads left by other tests from mattering.
        string count = Site.Sql("SELECT COUNT(*) FROM Advertisement");
        boss.Get("CommonInterface/AdManage.aspx");
        Assert.Contains("添加失败，请确认填写内容正确！", boss.Post("Detail_Box", "", "publish_Button", "发布"));
        // The .txt name fails the extension check in WebUtility.UploadFile, whose message begins
        // 只能上传.
        Assert.Contains("只能上传", boss.Upload("ad.txt", "Detail_Box", "坏图", "publish_Button", "发布"));
        Assert.Equal(count, Site.Sql("SELECT COUNT(*) FROM Advertisement"));
    }

    [Fact]
    public void AdsArePagedAndLabelledByPriority()
    {
        // Replaces all ads with eleven enabled ads of shop 1: 广告1 with priority 10, 广告2 with
        // priority 5, and the rest with priority 1.
        Site.Sql("DELETE FROM Advertisement; INSERT INTO Advertisement (ShopId, Detail, Image, Priority, EndDate, Enabled) VALUES "
                 + string.Join(",", Enumerable.Range(1, 11).Select(i => $"(1, '广告{i}', '', {(i == 1 ? 10 : i == 2 ? 5 : 1)}, '2027-01-01', 1)")));
        boss.Get("CommonInterface/AdManage.aspx");
        // The first page holds ten ads, so the eleventh moves to the second page.
        Assert.Equal(10, Regex.Matches(boss.Html, "class=\"ad\"").Count);
        // Priority 1 is labelled 店铺广告 and shows Button1 and Button2. Priority 5 is labelled 首页广告
        // and shows only Button1, because [^B]*$ allows no B after it.
        Assert.Matches("(?s)店铺广告.*Button1.*Button2", Ad("广告3"));
        Assert.Matches("(?s)首页广告.*Button1[^B]*$", Ad("广告2"));
        // The first page has no previous-page button, and the last page, checked below, has no
        // next-page button.
        Assert.DoesNotContain("PreviewButton", boss.Html);
        boss.Post("NextButton", "下一页");
        Assert.Single(Regex.Matches(boss.Html, "class=\"ad\""));
        Assert.Matches("(?s)顶级广告.*Button1[^B]*$", Ad("广告1"));
        Assert.Contains("PreviewButton", boss.Html);
        Assert.DoesNotContain("NextButton", boss.Html);
    }

    [Fact]
    public void ItemIsAddedListedAndEdited()
    {
        boss.Get("CommonInterface/AddItem.aspx");
        boss.Upload("item.png", ItemForm("酸梅汤", "8", "6.5"));
        // sqlite3 joins columns with "|". The row reads ShopId 1, ListPrice 8, UnitPrice 6.5,
        // Status 0, TypeId 2, Descn, ShopType Food and Hot 1. The final 1 means the Image path
        // lies under ~/Images/Item and ends in .png.
        Assert.Equal("1|8|6.5|0|2|冰镇|Food|1|1", Site.Sql("SELECT ShopId, ListPrice, UnitPrice, Status, TypeId, Descn, ShopType, Hot, "
                                                           + "Image LIKE '~/Images/Item/%.png' FROM Item WHERE Name = '酸梅汤'"));
        // The new item's id is taken from its link in the item list.
        string id = Regex.Match(boss.Html, "id=(\\d+)'>酸梅汤</a>\\s+6.5 没有库存").Groups[1].Value;
        Assert.Matches("<img id=\"ItemImage\" src=\"../Images/Item/\\w+.png\"", boss.Get("CommonInterface/ItemEdit.aspx?id=" + id));
        // Post sends the form back to the edit page held in boss.Url, this time with a unit price
        // of 5.
        boss.Post(ItemForm("酸梅汤", "8", "5"));
        Assert.Contains("value=\"5\" name=\"UnitPrice\"", boss.Get("CommonInterface/ItemEdit.aspx?id=" + id));
    }

    [Fact]
    public void ItemFormsRefuseBadInputAndOtherShopsItems()
    {
        boss.Get("CommonInterface/AddItem.aspx");
        // A non-numeric list price and an empty name are each refused, and the check below shows
        // neither was stored.
        Assert.Contains("你填写的信息格式错误，请检查后重新提交", boss.Post(ItemForm("豆浆", "八元", "6")));
        Assert.Contains("请填写完整的商品信息和详细描述", boss.Post(ItemForm("", "8", "6")));
        Assert.Equal("0", Site.Sql("SELECT COUNT(*) FROM Item WHERE Name IN ('豆浆', '')"));
        // Inserts one item of shop 1 and one of shop 2. last_insert_rowid gives the second item's
        // id, so id - 1 is the first.
        int id = int.Parse(Site.Sql("INSERT INTO Item (ShopId, ListPrice, Name, Image) VALUES (1, 3, '油条', ''), (2, 3, '别家', ''); SELECT last_insert_rowid();"));
        boss.Get("CommonInterface/ItemEdit.aspx?id=" + (id - 1));
        // A bad list price on edit is refused, and the stored 3 is kept.
        Assert.Contains("你输入的原价不符合规范", boss.Post(ItemForm("油条", "三元", "2")));
        Assert.Equal("3", Site.Sql("SELECT ListPrice FROM Item WHERE Name = '油条'"));
        boss.Get("CommonInterface/ItemEdit.aspx?id=" + id);
        // Opening another shop's item sends the boss to the error page.
        Assert.Equal("/ErrorOperate.htm", boss.Url.AbsolutePath);
    }

    [Fact]
    public void TodaysOrdersAreAuditedThenReadiedForPrint()
    {
        // Three orders on one day: order 1 of shop 1 at 17:00, order 2 of shop 1 at 19:00 and
        // order 3 of shop 2 at 17:00. Order 1 has two line items, 2 × 10 and 1 × 2.5, making its
        // total 22.5.
        Site.Sql("INSERT INTO Orders VALUES (1, 2, 1, '2026-12-10 17:00:00', '张三', '一号楼', '101室', 22.5, 0, 0, '138'), "
                 + "(2, 2, 1, '2026-12-10 19:00:00', '李四', '', '', 5, 0, 0, ''), (3, 2, 2, '2026-12-10 17:00:00', '王五', '', '', 5, 0, 0, ''); "
                 + "INSERT INTO LineItem VALUES (1, 1, '牛肉面', 2, 10), (1, 2, '可乐', 1, 2.5), (2, 1, '米饭', 1, 5), (3, 1, '米饭', 1, 5);");
        // With an 18:00 deadline only order 1 is listed: order 2 is later and order 3 belongs to
        // another shop.
        boss.Get("CommonInterface/TodayOrders.aspx?deadline=2026-12-10 18:00");
        Assert.Single(Regex.Matches(boss.Html, "class=\"order\""));
        Assert.Contains("1. 牛肉面 × 2 单价 10<br />2. 可乐 × 1 单价 2.5", boss.Html);
        Assert.Contains("收货人 张三 电话 138 地址 一号楼 101室", boss.Html);
        // Showing the order sets its Status to 1, the value of Audited in EnumOrderStatus order,
        // while the others stay at 0.
        Assert.Equal("1|1\n2|0\n3|0", Site.Sql("SELECT OrderId, Status FROM Orders"));
        boss.Post("DeadLineOver", "截止，准备打印");
        Assert.Equal("/CommonInterface/ReadyPrint.aspx", boss.Url.AbsolutePath);
        Assert.Contains("收货人 张三", boss.Html);
        // Once the orders are readied for print, TodayOrders sends the boss to Orders.aspx.
        boss.Get("CommonInterface/TodayOrders.aspx");
        Assert.Equal("/CommonInterface/Orders.aspx", boss.Url.AbsolutePath);
    }
}
