/*
 * Hosts the password-change control and, after a successful change, sends the browser to the
 * control's configured success page.
 */
using System;
using System.Web.UI;

namespace ConnexionAPIWEB.Account
{
    public class ChangePassword : Page
    {
        protected System.Web.UI.WebControls.ChangePassword ChangeUserPassword;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        // Mono's ChangePassword control ignores SuccessPageUrl.
        protected void ChangeUserPassword_ChangedPassword(object sender, EventArgs e)
        {
            // Redirect ends the current response, so no page code after this line runs.
            Response.Redirect(ChangeUserPassword.SuccessPageUrl);
        }
    }

}
