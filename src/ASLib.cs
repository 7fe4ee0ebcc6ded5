using System;
using System.Configuration;
using System.Data;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers of the grievance pages: the encrypted ids they are called with, and SQL through
/// DAccess2.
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

    public static DataSet FillDataset(string sql, string tableName)
    {
        DataSet ds = new DAccess2().select_method_wo_parameter(sql, "Text");
        ds.Tables[0].TableName = tableName;
        return ds;
    }

    public static DataTable FillDataTable(string sql)
    {
        return new DAccess2().select_method_wo_parameter(sql, "Text").Tables[0];
    }

    public static int ExecNonQuery(string sql)
    {
        return new DAccess2().update_method_wo_parameter(sql, "Text");
    }
}
