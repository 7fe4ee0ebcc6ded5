using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// Data access for the Feedback pages, on the connection string that Global.asax puts into
/// Application["Connection_string"].
/// </summary>
public class DAccess2
{
    private SqlCommand NewCommand(string sql, Hashtable hat, string type)
    {
        SqlCommand cmd = new SqlCommand(sql, new SqlConnection(Convert.ToString(HttpContext.Current.Application["Connection_string"])));
        cmd.CommandType = type == "Text" ? CommandType.Text : CommandType.StoredProcedure;
        if (hat != null)
        {
            foreach (DictionaryEntry param in hat)
            {
                cmd.Parameters.AddWithValue(Convert.ToString(param.Key), param.Value ?? DBNull.Value);
            }
        }
        return cmd;
    }

    /// <summary>
    /// Runs the batch and returns a DataSet with one table for each result set it gives. The
    /// values in hat are passed as parameters, so new SQL names them as @name.
    /// </summary>
    public DataSet select_method(string sql, Hashtable hat, string type)
    {
        DataSet ds = new DataSet();
        using (SqlCommand cmd = NewCommand(sql, hat, type))
        using (cmd.Connection)
        {
            new SqlDataAdapter(cmd).Fill(ds);
        }
        return ds;
    }

    public DataSet select_method_wo_parameter(string sql, string type)
    {
        return select_method(sql, null, type);
    }

    /// <summary>
    /// Runs the statement and returns the rows it affected.
    /// </summary>
    public int update_method_wo_parameter(string sql, string type)
    {
        using (SqlCommand cmd = NewCommand(sql, null, type))
        using (cmd.Connection)
        {
            cmd.Connection.Open();
            return cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The first column of the first row as text; "" when there is no row or it is NULL.
    /// </summary>
    public string GetFunction(string sql)
    {
        DataSet ds = select_method_wo_parameter(sql, "Text");
        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return Convert.ToString(ds.Tables[0].Rows[0][0]);
        }
        return "";
    }

    /// <summary>
    /// Stamps the logout time on the entry record that sign-in wrote.
    /// </summary>
    public void userTimeOut(string entryCode)
    {
        Hashtable hat = new Hashtable();
        hat.Add("@Entry_Code", entryCode);
        select_method("update user_entry set Logout_Time = getdate() where Entry_Code = @Entry_Code", hat, "Text");
    }
}
