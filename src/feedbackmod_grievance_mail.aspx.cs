/*
 * Builds, shows and sends grievance notification mails as a web page, driven by query-string
 * values and database rows. Page_Load decrypts the grievance id and reads showsubid. Below 7 it
 * loads the grievance's mail row, fills the subject and body boxes from stored text or a template,
 * and sends a mail at once. At 7 or more it works through queued mail_master entries for the
 * institution held in a cookie. btnsend_Click runs on postback after Page_Load has refilled the id
 * fields; it sends the edited boxes and, through updatemail, flags delivery and records history,
 * while ServerDateCurrentDate_org supplies a shifted server time for it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;

using System.Net.Mail;

public partial class AttendanceMOD_Grievance_Mail : System.Web.UI.Page
{
    /// <summary>
    /// Shared by Page_Load and btnsend_Click. Each request builds a new page instance, so its
    /// contents never survive between requests, and each handler refills it before reading Rows[0].
    /// </summary>
    DataSet ds;
    /// <summary>
    /// Grievance id decrypted from the GrievID query value on every request, postbacks included, so
    /// btnsend_Click can use it. It is later passed to Convert.ToInt32, which turns a null string
    /// into 0.
    /// </summary>
    string grievid = null;

    /// <summary>
    /// Result of Attcustdet.select_emailsendstatus; only its row count is read, to decide whether
    /// queued entries are reset to nowmailsent '0'.
    /// </summary>
    DataTable sentmails;

    /// <summary>
    /// Set in btnsend_Click from ServerDateCurrentDate_org and written into the boxes when
    /// showsubid is 7 or more.
    /// </summary>
    DateTime dt;


    /// <summary>
    /// Queued mail_master ids (column sid) for the current institution, filled only in the
    /// showsubid &gt;= 7 path of Page_Load.
    /// </summary>
    DataTable mailall;
    /// <summary>
    /// subjectid holds the s_id of the queued entry being sent. showsubid is the query-string mode
    /// and is 0 when the value is absent, because Convert.ToInt32 maps a null string to 0; it picks
    /// both the template and the branch in both handlers.
    /// </summary>
    int subjectid,showsubid;


    /// <summary>
    /// Loads the page in one of two modes chosen by showsubid: below 7 it prepares and sends one
    /// grievance mail, 7 or above it drains queued mail_master entries for the institution.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        ds = new DataSet();
        // Reading grievid and showsubid before the postback check matters. btnsend_Click runs
        // after Page_Load and depends on both fields, which a fresh page instance does not carry
        // over.
        grievid = ASLib.DecryptData(Request.QueryString["GrievID"]);
        showsubid = Convert.ToInt32(Request.QueryString["showsubid"]);
        // A postback keeps the boxes as the user left them; btnsend_Click sends them.
        if (IsPostBack)
        {
            return;
        }

        // Example: showsubid=2 takes this branch, fills the 'mark for closing' texts if the stored
        // ones are empty, then sends; showsubid=9 goes to the queue branch below.
        if (showsubid < 7)
        {

            // A fresh GUID string replaces Session["AuthText"] each time this mode runs on a first
            // load.
            var guid = Guid.NewGuid();
            Session["AuthText"] = guid.ToString();

            // Rows[0] is read without a count check, so the grievance must already have a
            // Grievance_Mail_Master row. The Cc and BCc columns fetched here feed the recipient
            // choice further down.
            ds = ASLib.FillDataset("Select Query_Sent_Mail, Query_Sent_Mail_Details,Query_Sent_Mail_Cc, Query_Sent_Mail_BCc  from Grievance_Mail_Master "
                           + " where Query_Id_Ref = " + Convert.ToInt32(grievid) + "", "Table");

            // Stored subject and body take priority. The templates below apply only when a column
            // is empty or DBNull, since Convert.ToString turns DBNull into an empty string.
            txtsub.Text = Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail"]);
            txtbody.Text = Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_Details"]);

            if ((txtsub.Text == "") || (txtsub.Text == null))
            {
                // Only values 0 to 4 have a subject, so 5 and 6 leave an empty stored subject
                // empty. Values 1 to 4 append the GrievID query value as passed in, not the
                // decrypted grievid; 0 appends nothing.
                if (showsubid == 0)
                {
                    this.txtsub.Text = "New grievance query post - ";
                }
                else if (showsubid == 1)
                {
                    this.txtsub.Text = "HOD close the grievance query post - " + Request.QueryString["GrievID"];
                }
                else if (showsubid == 2)
                {
                    this.txtsub.Text = "Grievance query post mark for closing - " + Request.QueryString["GrievID"];
                }
                else if (showsubid == 3)
                {
                    this.txtsub.Text = "Refer Grievance query post mark for closing - " + Request.QueryString["GrievID"];
                }
                else if (showsubid == 4)
                {
                    this.txtsub.Text = "New comment update for grievance query post - " + Request.QueryString["GrievID"];
                }

            }

            // Body templates follow the same choice as the subject. Each is HTML built from
            // query-string fields inserted as given, and a missing field adds nothing after its
            // label, since concatenating a null string adds an empty one.
            if ((txtbody.Text == "") || (txtbody.Text == null))
            {

            if (showsubid == 0)
            {
                string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "New grievance query post " + Request.QueryString["GrievID"] + "<br/>"
                                    + "<br/>Received from<br/>Name: " + Request.QueryString["UName"]
                                    + "<br/>Status: " + Request.QueryString["Educom"]
                                    + "<br/>UID: " + Request.QueryString["UID"]
                                    + "<br/>Email: " + Request.QueryString["UMailID"]
                                    + "<br/>Institution: " + Request.QueryString["InstName"]
                                    + "<br/>Position: " + Request.QueryString["Desig"]
                                    + "<br/>UG: " + Request.QueryString["UGrp"]
                                    + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                    + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                    + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                    + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                    + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                    + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                    + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";
                this.txtbody.Text = strMessage;
            }
            else if (showsubid == 1)
            {
                // Differs from the showsubid 0 text by its heading and the extra Closed Remarks
                // line taken from RemDat.
                string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "HOD close the grievance query post " + Request.QueryString["GrievID"] + "<br/>"
                                    + "<br/>Received from<br/>Name: " + Request.QueryString["UName"]
                                    + "<br/>Status: " + Request.QueryString["Educom"]
                                    + "<br/>UID: " + Request.QueryString["UID"]
                                    + "<br/>Email: " + Request.QueryString["UMailID"]
                                    + "<br/>Institution: " + Request.QueryString["InstName"]
                                    + "<br/>Position: " + Request.QueryString["Desig"]
                                    + "<br/>UG: " + Request.QueryString["UGrp"]
                                    + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                    + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                    + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                    + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                    + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                    + "<br/>Closed Remarks: " + Request.QueryString["RemDat"]
                                    + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                    + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                this.txtbody.Text = strMessage;
            }
            else if (showsubid == 2)
            {
                // Same field list as the showsubid 1 template but labels RemDat as plain Remarks;
                // templates 3 and 4 keep this layout with their own heading.
                string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "Grievance query post mark for closing " + Request.QueryString["GrievID"] + "<br/>"
                                    + "<br/>Received from<br/>Name: " + Request.QueryString["UName"]
                                    + "<br/>Status: " + Request.QueryString["Educom"]
                                    + "<br/>UID: " + Request.QueryString["UID"]
                                    + "<br/>Email: " + Request.QueryString["UMailID"]
                                    + "<br/>Institution: " + Request.QueryString["InstName"]
                                    + "<br/>Position: " + Request.QueryString["Desig"]
                                    + "<br/>UG: " + Request.QueryString["UGrp"]
                                    + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                    + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                    + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                    + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                    + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                    + "<br/>Remarks: " + Request.QueryString["RemDat"]
                                    + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                    + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                this.txtbody.Text = strMessage;
            }
            else if (showsubid == 3)
            {
                string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "Refer Grievance query post mark for closing " + Request.QueryString["GrievID"] + "<br/>"
                                    + "<br/>Received from<br/>Name: " + Request.QueryString["UName"]
                                    + "<br/>Status: " + Request.QueryString["Educom"]
                                    + "<br/>UID: " + Request.QueryString["UID"]
                                    + "<br/>Email: " + Request.QueryString["UMailID"]
                                    + "<br/>Institution: " + Request.QueryString["InstName"]
                                    + "<br/>Position: " + Request.QueryString["Desig"]
                                    + "<br/>UG: " + Request.QueryString["UGrp"]
                                    + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                    + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                    + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                    + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                    + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                    + "<br/>Remarks: " + Request.QueryString["RemDat"]
                                    + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                    + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                this.txtbody.Text = strMessage;
            }
            else if (showsubid == 4)
            {
                string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "New comment update for grievance query post " + Request.QueryString["GrievID"] + "<br/>"
                                    + "<br/>Received from<br/>Name: " + Request.QueryString["UName"]
                                    + "<br/>Status: " + Request.QueryString["Educom"]
                                    + "<br/>UID: " + Request.QueryString["UID"]
                                    + "<br/>Email: " + Request.QueryString["UMailID"]
                                    + "<br/>Institution: " + Request.QueryString["InstName"]
                                    + "<br/>Position: " + Request.QueryString["Desig"]
                                    + "<br/>UG: " + Request.QueryString["UGrp"]
                                    + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                    + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                    + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                    + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                    + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                    + "<br/>Remarks: " + Request.QueryString["RemDat"]
                                    + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                    + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                this.txtbody.Text = strMessage;
            }

            }


            // The mail is sent right here on the first load, with whatever the boxes now hold;
            // pressing btnsend later sends another mail built from the edited boxes.
            string FromDisplayName = "DravitorApp";
            // The To address comes from the Query_Sent_Mail column of the loaded row.
            string strto = Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail"]);

            var CctoMail = Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_Cc"]);
            var BCctoMail = Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_BCc"]);
            MailMessage msg = new MailMessage();
            msg.Subject = this.txtsub.Text;
            msg.Body = this.txtbody.Text;
            msg.IsBodyHtml = true;
            // A Cc or BCc value counts only when longer than 4 characters, so empty, DBNull or
            // very short values are ignored. Example: a Cc of 3 characters with a BCc of 12 fails
            // the first inner test, and the else-if sends to To plus Bcc only.
            if ((Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_Cc"]).Length > 4)
            || (Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_BCc"]).Length > 4))
            {
                if ((Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_Cc"]).Length > 4)
                )
                {
                    // Cc present: To and Cc are always filled, and Bcc too when its value also
                    // passes the length test.
                    msg.To.Add(strto);
                    msg.CC.Add(CctoMail);
                    if (BCctoMail.Length > 4)
                    {
                        msg.Bcc.Add(BCctoMail);
                    }
                    // The sender address is the MailHoster app setting. SmtpClient built with no
                    // arguments takes its host and port from the application's mail settings.
                    msg.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["MailHoster"], FromDisplayName);
                    SmtpClient smt = new SmtpClient();
                    smt.Send(msg);
                }
                else if ((Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail_BCc"]).Length > 4)
                )
                {
                    msg.To.Add(strto);
                    msg.Bcc.Add(BCctoMail);
                    msg.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["MailHoster"], FromDisplayName);
                    SmtpClient smt = new SmtpClient();
                    smt.Send(msg);
                }
            }
            else 
            {
                // Neither Cc nor BCc passes the length test, so only the To address receives the
                // mail.
                msg.To.Add(strto);

                msg.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["MailHoster"], FromDisplayName);

                SmtpClient smt = new SmtpClient();
                smt.Send(msg);               
            }
            msg.Dispose();
            
        }
        else
        {
            // Selects queued entries for the institution in the institution-code cookie. An entry
            // qualifies when now is after Entry_time or before Exit_Time, s_date is on or before
            // today and e_date after today, showmailid is not 0, 1 or 2, and nowmailsent is '0'.
            // The cookie value is trimmed and its single quotes are doubled before it goes into
            // the SQL text.
            mailall = ASLib.FillDataTable("Select m.s_id sid  FROM mail_master m , mail_type t where  m.showmailid = t.showid and (GETDATE() >= m.Entry_time" +
                                            " or getdate() <= m.Exit_Time)  and  convert(date, m.s_date) <= convert(date, GETDATE())" +
                                            " and convert(date, m.e_date) > convert(date,GETDATE())" +
                                            " AND m.s_inst_code = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "' and m.showmailid <> 2 and m.showmailid <> 1 and m.viewyes >= '7' and m.nowmailsent = '0' and m.showmailid <> 0");

            // With no rows the loop is skipped and the boxes only report that no mail was found.
            if (mailall.Rows.Count != 0)
            {
                for (int i = 0; i <= mailall.Rows.Count - 1; i++)
                {
                    subjectid = Convert.ToInt32(mailall.Rows[i]["sid"]);


                    // Each entry is marked '1' before sending and '2' after. If Send throws, the
                    // entry stays at '1' and the nowmailsent = '0' filter above will not pick it
                    // up on a later load.
                    Attcustdet.updownmailstatus("Update  mail_master set nowmailsent = '1' where s_id = '" + subjectid + "' and s_inst_code = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "'");

                    // The same grievance row is reloaded for every entry, so each pass starts from
                    // the stored subject and body. Only the two Query_Sent_Mail columns are
                    // fetched, into table GQTable.
                    ds = ASLib.FillDataset("Select Query_Sent_Mail, Query_Sent_Mail_Details  from Grievance_Mail_Master "
                                   + " where Query_Id_Ref = " + Convert.ToInt32(grievid) + "", "GQTable");

                    // Only s_id values 1, 3 and 4 replace the stored body with a template; any
                    // other id sends the stored body unchanged. The assignment changes the
                    // in-memory DataTable row.
                    if (subjectid == 1)
                    {
                      
                        string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "HOD close the grievance query post " + Request.QueryString["GrievID"] + "<br/>"
                                            + "<br/>Received from<br/> Name: " + Request.QueryString["UName"]
                                            + "<br/>Status: " + Request.QueryString["Educom"]
                                            + "<br/>UID: " + Request.QueryString["UID"]
                                            + "<br/>Email: " + Request.QueryString["UMailID"]
                                            + "<br/>Institution: " + Request.QueryString["InstName"]
                                            + "<br/>Position: " + Request.QueryString["Desig"]
                                            + "<br/>UG: " + Request.QueryString["UGrp"]
                                            + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                            + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                            + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                            + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                            + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                            + "<br/>Closed Remarks: " + Request.QueryString["RemDat"]
                                            + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                            + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                        + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                        ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail_Details"] = strMessage;

                    }
                    else if (subjectid == 3)
                    {

                        string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "Refer Grievance query post mark for closing " + Request.QueryString["GrievID"] + "<br/>"
                                  + "<br/>Received from<br/> Name: " + Request.QueryString["UName"]
                                  + "<br/>Status: " + Request.QueryString["Educom"]
                                  + "<br/>UID: " + Request.QueryString["UID"]
                                  + "<br/>Email: " + Request.QueryString["UMailID"]
                                  + "<br/>Institution: " + Request.QueryString["InstName"]
                                  + "<br/>Position: " + Request.QueryString["Desig"]
                                  + "<br/>UG: " + Request.QueryString["UGrp"]
                                  + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                  + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                  + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                  + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                  + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                  + "<br/>Remarks: " + Request.QueryString["RemDat"]
                                  + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                  + "<br/><br/> " + Request.QueryString["QueryDtl"]
                              + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                        ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail_Details"] = strMessage;

                    }
                    else if (subjectid == 4)
                    {

                        string strMessage = @"Dear " + Request.QueryString["uname"] + ",<br/><br/><br/>&nbsp " + "New comment update for grievance query post " + Request.QueryString["GrievID"] + "<br/>"
                                         + "<br/>Received from<br/>Name: " + Request.QueryString["UName"]
                                         + "<br/>Status: " + Request.QueryString["Educom"]
                                         + "<br/>UID: " + Request.QueryString["UID"]
                                         + "<br/>Email: " + Request.QueryString["UMailID"]
                                         + "<br/>Institution: " + Request.QueryString["InstName"]
                                         + "<br/>Position: " + Request.QueryString["Desig"]
                                         + "<br/>UG: " + Request.QueryString["UGrp"]
                                         + "<br/>Post type: " + Request.QueryString["PostTyp"]
                                         + "<br/>QueryFrom: " + Request.QueryString["QueryMenu"]
                                         + "<br/><br/>Query type: " + Request.QueryString["QueryTyp"]
                                         + "<br/>Posted on: " + Request.QueryString["QueryDat"]
                                         + "<br/>Post requested on: " + Request.QueryString["ReqDat"]
                                         + "<br/>Remarks: " + Request.QueryString["RemDat"]
                                         + "<br/><br/> Title" + Request.QueryString["QueryTit"]
                                         + "<br/><br/> " + Request.QueryString["QueryDtl"]
                                     + "<br/><br/><br/>Thanks & Regards<br/>Attendance Team";

                        ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail_Details"] = strMessage;

                    }



                    string FromDisplayName = "DravitorApp";
                    // The stored Query_Sent_Mail value serves as both the subject and the To
                    // address of this mail.
                    string mailsub = Convert.ToString(ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail"]);



                    MailMessage msg = new MailMessage();
                    msg.Subject = mailsub;
                    msg.Body = Convert.ToString(ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail_Details"]);
                    msg.IsBodyHtml = true;
                    msg.To.Add(mailsub);


                    msg.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["MailHoster"], FromDisplayName);

                    // A new message and client are built for each queued entry and disposed right
                    // after its send.
                    SmtpClient smt = new SmtpClient();

                    
                    smt.Send(msg);    
                    msg.Dispose();
                    smt.Dispose();



                    // Marks the entry as sent ('2') for this institution once Send has returned.
                    Attcustdet.updownmailstatus("Update  mail_master set nowmailsent = '2' where s_id = '" + subjectid + "' and s_inst_code = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "'");

                    // The boxes are overwritten on each pass, so after the loop they show the last
                    // entry sent.
                    this.txtsub.Text = ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail"].ToString();
                    this.txtbody.Text = ds.Tables["GQTable"].Rows[0]["Query_Sent_Mail_Details"].ToString();
                }


                // If the status query, narrowed by the appended clause to showmailid <> 0 and this
                // institution, returns any row, every such entry is reset to nowmailsent '0'. This
                // makes them eligible for the queue query again on a later load.
                sentmails = Attcustdet.select_emailsendstatus(" and showmailid <> 0 and s_inst_code = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "'");

                if (sentmails.Rows.Count > 0)
                {
                    Attcustdet.updownmailstatus("Update  mail_master set nowmailsent = '0' where showmailid <> 0 and s_inst_code = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "'");
                }

            }
            else
            {
                // Nothing queued: both boxes show a 'No mail found' text followed by the uname
                // query value.
                this.txtsub.Text = "No mail found " + Request.QueryString["uname"] + " "; 
                this.txtbody.Text = "No mail found  " + Request.QueryString["uname"] + " ";
            }
        }
        
    }
    /// <summary>
    /// Runs on postback after Page_Load has set grievid and showsubid. Below 7 it sends the
    /// grievance mail from the edited boxes. Otherwise it only stamps the boxes with the server
    /// time and marks the mail_master row whose s_id equals showsubid as sent.
    /// </summary>
    protected void btnsend_Click(object sender, EventArgs e)
    {
        // dt is fetched in both branches but is read only in the showsubid >= 7 branch.
        dt = ServerDateCurrentDate_org();
        if (showsubid < 7)
        {
            // Only the address and body columns are read here. Unlike the first-load send, no Cc
            // or BCc columns are used, so this mail goes to the To address alone.
            ds = ASLib.FillDataset("Select Query_Sent_Mail, Query_Sent_Mail_Details from Grievance_Mail_Master "
                                                + " where Query_Id_Ref = " + Convert.ToInt32(grievid) + "", "Table");
      


        string FromDisplayName = "DravitorApp";
        string strto = Convert.ToString(ds.Tables[0].Rows[0]["Query_Sent_Mail"]);
        // Subject and body come from the boxes, so the user's edits on the page are what gets
        // sent.
        string mailsub = this.txtsub.Text;


        MailMessage msg = new MailMessage();
        msg.Body = this.txtbody.Text;
        msg.IsBodyHtml = true;

        msg.To.Add(strto);

        msg.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["MailHoster"], FromDisplayName);

        msg.Subject = mailsub;

        SmtpClient smt = new SmtpClient();


        smt.Send(msg);
        msg.Dispose();


        // Values 0 to 4 record delivery; 5 and 6 send the mail but leave Grievance_Mail_Master and
        // the history untouched. Example: showsubid=5 sends and skips updatemail.
        if ((showsubid == 0) || (showsubid == 1) || (showsubid == 2) || (showsubid == 3) || (showsubid == 4))
        {
            updatemail(Convert.ToInt32(grievid));
        }
        }
        else
        {

                    // No mail is sent in this branch. The boxes show 'hai ' followed by dt, and
                    // then dt alone, in the server's default date format.
                    this.txtsub.Text =  "hai " + dt.ToString();
                    this.txtbody.Text =  dt.ToString();


                    // showsubid doubles as the s_id here, so showsubid=9 marks mail_master entry 9
                    // of this institution as '2'.
                    Attcustdet.updownmailstatus("Update  mail_master set nowmailsent = '2' where s_id = '" + showsubid + "' and s_inst_code = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "'");
           

        }
    }

    /// <summary>
    /// Returns the database server's current time, shifted by five and a half hours when the
    /// Time_Zone parameter for Instcode '0001' is 0 and the server year is 2015 or later. Example:
    /// server time 10:00, zone '0', year 2024 gives 15:30, while zone '3' leaves 10:00. With no
    /// matching row it returns the default DateTime, year 1 at midnight.
    /// </summary>
    public DateTime ServerDateCurrentDate_org()
    {
        // By default the Application-level string is used, and the ODBC one when the path info
        // contains Attendance_ODBC. Otherwise the Vis_Database cookie can pick the ODBC string or
        // one of two named connection strings; an unmatched cookie value keeps the default.
        String strConnection = Convert.ToString(Application["Connection_string"]);
        if (Request.PathInfo.Contains("Attendance_ODBC"))
        {
            strConnection = Convert.ToString(Application["Connection_string_ODBC"]);
        }
        else if (Request.Cookies["Vis_Database"] != null)
        {
            if (Request.Cookies["Vis_Database"].Value.Trim() == "Attendance_ODBC")
            {
                    strConnection = Convert.ToString(Application["Connection_string_ODBC"]);
            }
            else if (Request.Cookies["Vis_Database"].Value.Trim() == "Attendance_ODBC_fba")
            {
                strConnection = Convert.ToString(System.Configuration.ConfigurationManager.ConnectionStrings["Dravitor_Connection_ODBC_fba"]);
            }
            else if (Request.Cookies["Vis_Database"].Value.Trim() == "Attendance_ODBC_fba_test")
            {
                strConnection = Convert.ToString(System.Configuration.ConfigurationManager.ConnectionStrings["Dravitor_Connection_ODBC_fba_test"]);
            }

        }

        // The data adapter opens and closes the connection itself during Fill, so no explicit Open
        // is needed; the connection is disposed before returning.
        var cn = new System.Data.SqlClient.SqlConnection(strConnection);
        

        
        int num, year;
        string zone = "";
        DateTime time = new DateTime();

        // isnull maps a NULL val to 0, which then counts as zone 0. A missing sys_param row yields
        // no row at all, which is the default-DateTime case below.
        var cmd = new System.Data.SqlClient.SqlCommand("Select getdate() today, datepart(yyyy, getdate()) [year],  isnull(val, 0) [zone] from sys_param where param = 'Time_Zone' and Instcode = '0001'", cn);
        var da = new System.Data.SqlClient.SqlDataAdapter(cmd);
        // This local ds hides the page's ds field, so the query here does not replace the data the
        // handlers hold.
        DataSet ds = new DataSet();
        da.Fill(ds);

        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            time = Convert.ToDateTime(ds.Tables[0].Rows[0]["today"]);
            year = Convert.ToInt32(ds.Tables[0].Rows[0]["Year"]);
            zone = Convert.ToString(ds.Tables[0].Rows[0]["zone"]);
            // The zone must parse as an integer equal to 0; a non-numeric value such as 'abc'
            // fails TryParse and leaves the time unshifted.
            if (int.TryParse(zone, out num) && (num == 0))
            {
                if (year >= 2015)
                {
                    time = time.AddHours(5.5);
                }
            }
        }
        cn.Dispose();
        return time;
    }

    /// <summary>
    /// Sets all six delivery and read flags of the grievance's Grievance_Mail_Master row to 1 and
    /// records send history. This happens only when mailmsgid finds no row already flagged 2 for
    /// both Mail_Delivered and Mail_Read.
    /// </summary>
    public void updatemail(int messageid)
    {
        // Example: a row with Mail_Delivered = 2 and Mail_Read = 2 makes mailmsgid return one row,
        // so nothing is written; flags of 1 and 1 return none, and the update and inserts run.
        if (mailmsgid(messageid).Rows.Count == 0)
        {

            ASLib.ExecNonQuery("Update Grievance_Mail_Master set Push_Delivered = 1, SMS_Delivered = 1, Mail_Delivered = 1, Push_Read = 1, SMS_Read = 1, Mail_Read = 1 where Query_Id_Ref = " + messageid.ToString() + "");
            // Two inserts run in one batch, each copying the grievance from Grievance_Master
            // joined to its user and institution rows. When the user has no email, the first falls
            // back to the UMailID query value and the second to a fixed address. Each skips
            // insertion when today's history already has a matching row: the user's email (or the
            // fixed fallback when NULL), the 'Grievance Mail Master' text, the query id and the
            // institution.
            ASLib.ExecNonQuery("insert into email_send_history (s_date, Email_Id, Email_Message, Manual_Mail_Id, Response_Code, Response_Message, s_inst_code, Entry_Date, Entry_ID) " +
                                           "  select GETDATE(), isnull(us.UEMail,'"+ Convert.ToString(Request.QueryString["UMailID"]).Replace("'", "''") + "'), 'Grievance Mail Master', Query_Id_Ref Email_Message_Id, " +
                                           "  0 Response_Code, id.user_id Response_Message, '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "', GETDATE(),0 entry_id " +
                                           "  from Grievance_Master gq, userdetails us, institution_details id where " +
	                                       " (gq.uid collate database_default = us.UserID collate database_default) and us.InstCode collate database_default = id.inst_code collate database_default " +
	                                       "  and not exists (select * from email_send_history ehis where ehis.Email_Id collate database_default = isnull(us.UEMail,'noreply@college.example') collate database_default and convert(date, ehis.s_date) = convert(date, GETDATE())" +
	                                       "  and ehis.Email_Message collate database_default = 'Grievance Mail Master' and ehis.Manual_Mail_Id = gq.Query_Id and ehis.s_inst_code collate database_default = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "')" +
	                                       "  and gq.Query_Id = "+ messageid.ToString() +" \n" +

                                          " insert into email_send_history (s_date, Email_Id, Email_Message, Manual_Mail_Id, Response_Code, Response_Message, s_inst_code, Entry_Date, Entry_ID) " +
                                           "  select GETDATE(), isnull(us.UEMail,'noreply@college.example'), 'Grievance Mail Master', Query_Id_Ref Email_Message_Id, " +
                                           "  0 Response_Code, id.user_id Response_Message, '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "', GETDATE(),0 entry_id " +
                                           "  from Grievance_Master gq, userdetails us, institution_details id where " +
	                                       " (gq.uid collate database_default = us.UserID collate database_default) and us.InstCode collate database_default = id.inst_code collate database_default " +
	                                       "  and not exists (select * from email_send_history ehis where ehis.Email_Id collate database_default = isnull(us.UEMail,'noreply@college.example') collate database_default and convert(date, ehis.s_date) = convert(date, GETDATE())" +
	                                       "  and ehis.Email_Message collate database_default = 'Grievance Mail Master' and ehis.Manual_Mail_Id = gq.Query_Id and ehis.s_inst_code collate database_default = '" + Request.Cookies["Dravitor_InstCode"].Value.ToString().Trim().Replace("'", "''") + "')" +
	                                       "  and gq.Query_Id = " + messageid.ToString() + " \n" );
        }

    }
    /// <summary>
    /// Returns the Email_Message_Id values of the grievance's mail rows whose Mail_Delivered and
    /// Mail_Read are both 2; updatemail reads only the row count.
    /// </summary>
    public DataTable mailmsgid(int messageid)
    {
        return ASLib.FillDataTable("select Email_Message_Id from Grievance_Mail_Master " +
                                       " where Query_Id_Ref = " + messageid.ToString() + " and Mail_Delivered = 2 and Mail_Read = 2");

    }
}
