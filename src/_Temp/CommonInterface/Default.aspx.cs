/*
 * Backs a page whose Page_Load does nothing, so it runs no server logic.
 */
using System;
using TuanStu.SQLServerDAL;
using TuanStu.BLL;
using TuanStu.Model;

public partial class CommonInterface_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
