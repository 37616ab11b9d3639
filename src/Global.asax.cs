using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace ConnexionAPIWEB
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// Handlers are empty; ASP.NET binds these names by convention, so keep the signatures.
        /// </summary>
        void Application_Start(object sender, EventArgs e)
        {
            // Fires when the application is started
        }

        void Application_End(object sender, EventArgs e)
        {
            //  Fires when the application ends
        }

        void Application_Error(object sender, EventArgs e)
        {
            // Fires when an error occurs
        }

        void Session_Start(object sender, EventArgs e)
        {
            // Fires when the session is started
        }

        void Session_End(object sender, EventArgs e)
        {
            // Fires when the session ends
        }
    }
}
