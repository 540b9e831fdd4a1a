<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AddItem.aspx.cs" Inherits="CommonInterface_AddItem" %>
<html>
<head><title>添加商品</title></head>
<body>
<form runat="server" enctype="multipart/form-data">
    <asp:Label ID="ShopName" runat="server" /> <asp:HiddenField ID="HiddenShopType" runat="server" />
    <asp:Label ID="Result_tip" runat="server" ForeColor="Red" /><br />
    商品名称 <asp:TextBox ID="ItemName" runat="server" MaxLength="80" /><br />
    原价 <asp:TextBox ID="ListPrice" runat="server" />
    <asp:RegularExpressionValidator runat="server" ControlToValidate="ListPrice" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="原价格式错误" /><br />
    现价 <asp:TextBox ID="UnitPrice" runat="server" />
    <asp:RegularExpressionValidator runat="server" ControlToValidate="UnitPrice" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="现价格式错误" /><br />
    类别 <asp:DropDownList ID="TypesDropDownList" runat="server" />
    状态 <asp:DropDownList ID="StatusDropDownList" runat="server" />
    <asp:CheckBox ID="CheckHot" runat="server" Text="热卖" /><br />
    图片 <asp:FileUpload ID="ImgUpload" runat="server" /><br />
    描述 <asp:TextBox ID="DescTextBox" runat="server" TextMode="MultiLine" /><br />
    <asp:Button ID="publish_Button" runat="server" Text="发布" OnClick="publish_Button_Click" />
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" CausesValidation="false" />
</form>
</body>
</html>
