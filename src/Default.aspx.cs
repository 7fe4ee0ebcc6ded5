/*
 * Signs a user in. The trimmed user code and the password are matched against usermaster as SQL
 * parameters. On a match, an entry record is inserted under a new GUID, the user's codes are
 * copied into session and the browser is sent to FeedbackHome. On no match, only the error label
 * is set.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI;

public partial class _Default : System.Web.UI.Page
{
    DAccess2 da = new DAccess2();

    /// <summary>
    /// Checks the user code and password against usermaster, fills the session keys that the
    /// master page reads and writes the entry record that logout closes.
    /// </summary>
    protected void btnlogin_Click(object sender, EventArgs e)
    {
        Hashtable hat = new Hashtable();
        hat.Add("@user_code", txtusercode.Text.Trim());
        hat.Add("@password", txtpassword.Text);
        // Only the user code is trimmed, so leading or trailing spaces in the password must match
        // the stored value.
        DataSet ds = da.select_method("select user_code, group_code, college_code, staff_code from usermaster where user_code = @user_code and password = @password", hat, "Text");
        if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            lblerr.Text = "Invalid user code or password";
            return;
        }
        DataRow user = ds.Tables[0].Rows[0];
        string Entry_Code = Guid.NewGuid().ToString();
        // The table is cleared before reuse, so the insert receives exactly its three parameters.
        hat.Clear();
        hat.Add("@Entry_Code", Entry_Code);
        hat.Add("@user_code", Convert.ToString(user["user_code"]));
        hat.Add("@college_code", Convert.ToString(user["college_code"]));
        da.select_method("insert into user_entry (Entry_Code, user_code, college_code, Login_Time) values (@Entry_Code, @user_code, @college_code, getdate())", hat, "Text");

        Session["collegecode"] = Convert.ToString(user["college_code"]);
        Session["group_code"] = Convert.ToString(user["group_code"]);
        Session["usercode"] = Convert.ToString(user["user_code"]);
        Session["Staff_Code"] = Convert.ToString(user["staff_code"]);
        // DAccess2.userTimeOut later takes this key to stamp Logout_Time on the same row.
        Session["Entry_Code"] = Entry_Code;
        Response.Redirect("~/FeedbackHome.aspx");
    }
}
