/*
 * Login page that carries the caller's ReturnUrl over to the registration link.
 */
using System;
using System.Web;
using System.Web.UI;

namespace ConnexionAPIWEB.Account
{
    public class Login : Page
    {
        protected System.Web.UI.WebControls.HyperLink RegisterHyperLink;
        protected System.Web.UI.WebControls.Login LoginUser;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Encoding stops any ?, & or = inside the return URL from splitting this link's own
            // query string.
            RegisterHyperLink.NavigateUrl = "Register.aspx?ReturnUrl=" + HttpUtility.UrlEncode(Request.QueryString["ReturnUrl"]);
        }
    }
}
