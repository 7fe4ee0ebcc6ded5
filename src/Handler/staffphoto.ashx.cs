using System;
using System.Collections;
using System.Data;
using System.Web;

/// <summary>
/// Writes the photo bytes of the staff member named by the staff_code query string; nothing when
/// there is none.
/// </summary>
public class staffphoto : IHttpHandler
{
    public void ProcessRequest(HttpContext context)
    {
        Hashtable hat = new Hashtable();
        hat.Add("@staff_code", Convert.ToString(context.Request.QueryString["staff_code"]));
        DataSet ds = new DAccess2().select_method("select photo from staffphoto where staff_code = @staff_code", hat, "Text");
        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["photo"] != DBNull.Value)
        {
            context.Response.ContentType = "image/jpeg";
            context.Response.BinaryWrite((byte[])ds.Tables[0].Rows[0]["photo"]);
        }
    }

    public bool IsReusable
    {
        get { return false; }
    }
}
