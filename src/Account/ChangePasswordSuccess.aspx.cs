/*
 * Confirmation page shown after a password change; it runs no code.
 */
using System;
using System.Web.UI;

namespace ConnexionAPIWEB.Account
{
    public class ChangePasswordSuccess : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
