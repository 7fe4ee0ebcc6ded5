using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;

/// <summary>
/// Helpers of the grievance pages: the encrypted ids they are called with, and SQL on
/// Application["Connection_string"].
/// </summary>
public static class ASLib
{
    /// <summary>
    /// Decrypts a Base64 text encrypted with AES (CBC, PKCS7) under the GrievanceKey and
    /// GrievanceIV of the appSettings.
    /// </summary>
    public static string DecryptData(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["GrievanceKey"]);
            aes.IV = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["GrievanceIV"]);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            byte[] cipher = Convert.FromBase64String(text);
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }

    private static SqlConnection NewConnection()
    {
        return new SqlConnection(Convert.ToString(HttpContext.Current.Application["Connection_string"]));
    }

    public static DataSet FillDataset(string sql, string tableName)
    {
        DataSet ds = new DataSet();
        using (SqlConnection cn = NewConnection())
        {
            new SqlDataAdapter(sql, cn).Fill(ds, tableName);
        }
        return ds;
    }

    public static DataTable FillDataTable(string sql)
    {
        DataTable table = new DataTable();
        using (SqlConnection cn = NewConnection())
        {
            new SqlDataAdapter(sql, cn).Fill(table);
        }
        return table;
    }

    public static int ExecNonQuery(string sql)
    {
        using (SqlConnection cn = NewConnection())
        {
            cn.Open();
            return new SqlCommand(sql, cn).ExecuteNonQuery();
        }
    }
}
