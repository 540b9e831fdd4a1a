<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AdManage.aspx.cs" Inherits="CommonInterface_AdManage" %>
<html>
<head><title>广告管理</title></head>
<body>
<form runat="server" enctype="multipart/form-data">
    <asp:Label ID="ShopName" runat="server" /> <asp:Label ID="Result_tip" runat="server" ForeColor="Red" /><br />
    <asp:TextBox ID="Detail_Box" runat="server" TextMode="MultiLine" MaxLength="200" /><br />
    <asp:FileUpload ID="ImgUpload" runat="server" /><br />
    截止日期 <asp:Calendar ID="CalendarEndDate" runat="server" />
    <asp:Button ID="publish_Button" runat="server" Text="发布" OnClick="publish_Button_Click" />
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
    <asp:Repeater ID="Ad_list_repeater" runat="server" OnItemDataBound="Ad_list_repeater_ItemDataBound">
        <ItemTemplate>
            <p class="ad"><%# Eval("Detail") %> <asp:Image runat="server" ImageUrl='<%# Eval("Image") %>' />
                截止 <%# Eval("EndDate", "{0:yyyy-MM-dd}") %> <%# (bool)Eval("Enabled") ? "已启用" : "已删除" %>
                <asp:Label ID="lbPriority" runat="server" />
                <asp:Button ID="Button1" runat="server" Text="删除" CommandName="Delete" CommandArgument='<%# Eval("AdId") %>' OnCommand="Ad_Command" />
                <asp:Button ID="Button2" runat="server" Text="恢复" CommandName="Recover" CommandArgument='<%# Eval("AdId") %>' OnCommand="Ad_Command" /></p>
        </ItemTemplate>
    </asp:Repeater>
    第 <asp:Label ID="CurrentPage" runat="server" Text="1" /> 页，共 <asp:Label ID="PageCount" runat="server" /> 页
    <asp:Button ID="PreviewButton" runat="server" Text="上一页" OnClick="PreviewButton_Click" />
    <asp:Button ID="NextButton" runat="server" Text="下一页" OnClick="NextButton_Click" />
</form>
</body>
</html>
