/*
 * Creates a user account, signs the new user in, then redirects to the return URL if it stays
 * within this site, or else to the site root.
 */
using System;
using System.Web.Security;
using System.Web.UI;

namespace ConnexionAPIWEB.Account
{
    public class Register : Page
    {
        protected System.Web.UI.WebControls.CreateUserWizard RegisterUser;
        protected System.Web.UI.WebControls.CreateUserWizardStep RegisterUserWizardStep;

        protected void Page_Load(object sender, EventArgs e)
        {
            string returnUrl = Request.QueryString["ReturnUrl"];
            // A non-local ReturnUrl is simply not applied, leaving the wizard's own continue URL
            // in place.
            if (IsLocalUrl(returnUrl))
            {
                RegisterUser.ContinueDestinationPageUrl = returnUrl;
            }
        }

        private static bool IsLocalUrl(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return false;
            }
            int start;
            if (url[0] == '/')
            {
                start = 1;
            }
            else if (url.Length > 1 && url[0] == '~' && url[1] == '/')
            {
                start = 2;
            }
            else
            {
                return false;
            }
            return url.Length == start || (url[start] != '/' && url[start] != '\\');
        }

        protected void RegisterUser_CreatedUser(object sender, EventArgs e)
        {
            // The cookie is not persistent, so the sign-in lasts for the browser session; it is
            // set before the redirect, which ends the response.
            FormsAuthentication.SetAuthCookie(RegisterUser.UserName, createPersistentCookie: false);

            string continueUrl = RegisterUser.ContinueDestinationPageUrl;
            if (String.IsNullOrEmpty(continueUrl) || !IsLocalUrl(continueUrl))
            {
                // "~/" resolves to the application root when no usable return URL is left.
                continueUrl = "~/";
            }
            Response.Redirect(continueUrl);
        }
    }
}
