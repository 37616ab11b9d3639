/*
 * Connects to a PLC through Snap7 and reads its flag memory, returning the first byte as text or
 * Snap7's error text on failure. Two classes repeat the same logic, each with its own static
 * client, buffer and results shared by every request. connexionAutomate also exposes both calls as
 * page web methods and runs them on each page load. Synchronized static methods lock on their own
 * class type, so calls within one class run one at a time while the two classes do not block each
 * other.
 */
using System;
using System.Configuration;
using System.Data;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using Snap7;

namespace ConnexionAPIWEB
{
    public class ConnexionApi
    {
        public static S7Client myclient = new S7Client();
        public static int connexionError = 666;
        public static string erreur;
        public static byte[] monbuffer = new byte[2];

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void connect()
        {

            // ConnectTo takes the PLC address from the PlcAddress app setting, with rack 0 and
            // slot 2.
            myclient.ConnectTo(ConfigurationManager.AppSettings["PlcAddress"], 0, 2);
            connexionError = myclient.ConnectTo(ConfigurationManager.AppSettings["PlcAddress"], 0, 2);
            erreur = myclient.ErrorText(connexionError);


        }
        public static int data;
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string readmemo()
        {
            // Reads two bytes of flag memory starting at byte 0 into the shared buffer; any
            // nonzero code is a failure.
            int readError = myclient.MBRead(0, 2, monbuffer);
            if (readError != 0)
                return myclient.ErrorText(readError);
            data = variable.GetByte(monbuffer, 0);
            return data.ToString();

        }
    }

    public class connexionAutomate : System.Web.UI.Page
    {
        public static S7Client myclient = new S7Client();
        public static int connexionError = 666;
        public static string erreur;
        public static byte[] monbuffer = new byte[2];

        [WebMethod]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void connect()
        {

            myclient.ConnectTo(ConfigurationManager.AppSettings["PlcAddress"], 0, 2);
            connexionError = myclient.ConnectTo(ConfigurationManager.AppSettings["PlcAddress"], 0, 2);
            erreur = myclient.ErrorText(connexionError);


        }
        public static int data;

        [WebMethod]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string readmemo()
        {
            int readError = myclient.MBRead(0, 2, monbuffer);
            if (readError != 0)
                return myclient.ErrorText(readError);
            data = variable.GetByte(monbuffer, 0);
            return data.ToString();

        }
        public void Page_Load(object sender, EventArgs e)
        {
            // The read needs the client connected, so connect must come first.
            connect();
            readmemo();
        }

    }
}
