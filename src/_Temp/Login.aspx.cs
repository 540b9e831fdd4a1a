/*
 * Signs in by checking the login control's name and password against the Users table.
 */
using System;
using System.Web.UI.WebControls;

public partial class _Login : System.Web.UI.Page
{
    protected void Login1_Authenticate(object sender, AuthenticateEventArgs e)
    {
        e.Authenticated = new TuanStu.SQLServerDAL.User().SignIn(Login1.UserName, Login1.Password);
    }
}
