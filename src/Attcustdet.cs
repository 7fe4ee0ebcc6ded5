using System;
using System.Data;

/// <summary>
/// The send flags of the scheduled mails in mail_master.
/// </summary>
public static class Attcustdet
{
    public static void updownmailstatus(string sql)
    {
        ASLib.ExecNonQuery(sql);
    }

    /// <summary>
    /// The mail_master rows whose nowmailsent flag is set, narrowed by the condition that the
    /// caller appends (" and ...").
    /// </summary>
    public static DataTable select_emailsendstatus(string condition)
    {
        return ASLib.FillDataTable("select * from mail_master where nowmailsent <> '0' " + condition);
    }
}
