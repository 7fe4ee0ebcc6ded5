/*
 * Copies both configured connection strings into application state once at startup; DAccess2
 * builds every SqlConnection from Connection_string.
 */
using System;
using System.Configuration;
using System.Web;

public class Global : HttpApplication
{
    protected void Application_Start(object sender, EventArgs e)
    {
        Application["Connection_string"] = ConfigurationManager.ConnectionStrings["Dravitor_Connection"].ConnectionString;
        Application["Connection_string_ODBC"] = ConfigurationManager.ConnectionStrings["Dravitor_Connection_ODBC"].ConnectionString;
    }
}
