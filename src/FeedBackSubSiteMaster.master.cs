/*
 * Serves as the master page for the Feedback module: it checks the session, shows the college
 * name, the signed-in staff or user and a header in the user's chosen colour, and builds the
 * module's menus. On every load, Page_Load first fixes a rights filter from the group or user
 * code. It then calls EntryCheck, which writes the fixed page catalogue from BuildTable into
 * Security_Rights_Details. Only after that does it read back the pages the filter grants and split
 * them into four menu lists by header name. Every query goes through the one shared DAccess2
 * instance. lb2_Click ends the session and returns to the start page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class FeedbackSubSiteMaster : System.Web.UI.MasterPage
{
    /// <summary>
    /// Every query in this class, whether a read, the catalogue upserts or the logout call, goes
    /// through this one instance.
    /// </summary>
    DAccess2 da = new DAccess2();
    /// <summary>
    /// Scratch query text, overwritten before each use in the first-load block.
    /// </summary>
    string sql = string.Empty;
    /// <summary>
    /// SQL predicate such as " group_code='5'" or " user_code='12'", set early in Page_Load and
    /// pasted into both subqueries of the menu query, so it must be set before that query is built.
    /// </summary>
    private string grouporusercode = string.Empty;

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
    /// becomes O''Neil; Convert.ToString turns a null object into an empty string.
    /// </summary>
    private static string EscapeSql(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so no lookup below runs when no
        // college is in the session.
        if (Session["collegecode"] == null)
        {
            Response.Redirect("~/Default.aspx");
        }
        string groupCode = Convert.ToString(Session["group_code"]);
        string CollCode = "";
        string collname;

        string ComName;

        string favourColor;

        string headerColor;

        // A group code may list several codes split by ';', and only the first is used, e.g. "5;7"
        // gives "5".
        if (groupCode.Contains(";"))
        {
            string[] groupCodes = groupCode.Split(';');
            groupCode = groupCodes[0];

        }
        // This test reads the raw session value, not the trimmed first code; a value of "", "0" or
        // "-1" switches the filter to the user's own code instead of a group.
        if (Session["group_code"].ToString().Trim() != "" && Session["group_code"].ToString().Trim() != "0" && Session["group_code"].ToString().Trim() != "-1")
        {
            grouporusercode = " group_code='" + EscapeSql(groupCode) + "'";
        }
        else
        {
            grouporusercode = " user_code='" + EscapeSql(Session["usercode"].ToString().Trim()) + "'";
        }
        CollCode = Session["Collegecode"].ToString();

        collname = da.GetFunction("select collname from collinfo where  college_code='" + EscapeSql(CollCode) + "'");
        // When this user's UseCommonCollegeCode setting is "1", the college's com_name replaces
        // collname, but only if the trimmed name is longer than one character; an empty or
        // one-letter name keeps collname.
        if (da.GetFunction("select LinkValue from New_InsSettings where LinkName='UseCommonCollegeCode' and user_code ='" + EscapeSql(Session["UserCode"].ToString()) + "'") == "1")
        {

            ComName = da.GetFunction("select com_name from collinfo where  college_code='" + EscapeSql(CollCode) + "'").Trim();
            collname = (ComName.Length > 1) ? ComName : collname;
        }
        lblcolname.Text = collname;
        favourColor = da.GetFunction("select Farvour_color from user_color where user_code='" + EscapeSql(Session["UserCode"].ToString()) + "' and college_code='" + EscapeSql(CollCode) + "'");

        headerColor = "";
        // A stored colour of "0" selects the default green; any other value is used as the CSS
        // colour exactly as stored.
        if (favourColor.Trim() == "0")
        {
            headerColor = "#06d995";
        }
        else
        {
            headerColor = favourColor;
        }
        if (!IsPostBack)
        {
            // The header bar is fixed to the top at 58px high, and its background takes the colour
            // chosen above.
            MainDivIdValue.Attributes.Add("style", "background-color:" + headerColor + ";border-bottom: 6px solid lightyellow; box-shadow: 0 0 11px -4px; height: 58px; left: 0; position: fixed; z-index: 2; top: 0; width: 100%;");

            // With a staff code in the session, the staff photo, name, designation and department
            // are shown; otherwise only the user's full name from usermaster is shown.
            if (Convert.ToString(Session["Staff_Code"]) != "")
            {
                img_stfphoto.ImageUrl = "~/Handler/staffphoto.ashx?staff_code=" + Session["Staff_Code"];
                imgstdphoto.ImageUrl = "~/Handler/staffphoto.ashx?staff_code=" + Session["Staff_Code"];
                string Desgcode = "";
                sql = "select desig_code from stafftrans where staff_code='" + EscapeSql(Session["Staff_Code"]) + "' and latestrec=1";

                Desgcode = da.GetFunction(sql);
                // The designation code from the latest staff record (latestrec=1) gates the rest;
                // if it is empty, the three labels below stay as declared in the markup.
                if (Desgcode != "" && Desgcode != null)
                {
                    string Desgname = "";

                    sql = "select dm.desig_name from desig_master dm where dm.desig_code='" + EscapeSql(Desgcode) + "' and collegecode='" + EscapeSql(Session["collegecode"].ToString()) + "'";
                    Desgname = da.GetFunction(sql);

                    string sname = "";
                    sql = "select staff_name from staffmaster where staff_code='" + EscapeSql(Session["staff_code"]) + "'";
                    sname = da.GetFunction(sql);

                    string Deptname = "";
                    sql = "select dt.dept_acronym from Department dt,stafftrans st where dt.Dept_code=st.dept_code and staff_code='" + EscapeSql(Session["staff_code"]) + "' and latestrec=1";
                    Deptname = da.GetFunction(sql);


                    lbslstaffname.Text = sname;
                    lbldesignation.Text = Desgname;
                    lbldept.Text = Deptname;
                }
            }
            else
            {
                string name = "";
                sql = "select full_name from usermaster where user_code='" + EscapeSql(Session["UserCode"]) + "'";
                name = da.GetFunction(sql);
                lbslstaffname.Text = name;
            }

        }
        // Any exception in the catalogue upsert or the menu building is swallowed, leaving the
        // lists as the markup declares them; the style block below is still added.
        try
        {
            // Runs before the rights query on every request so that each catalogue row exists, and
            // carries its current values, before menus are read.
            EntryCheck();
            DataSet ds = new DataSet();
            string SqlCmd = string.Empty;

            // Two statements are sent in one batch and come back as two tables: table 0 holds the
            // distinct header names the user holds, and table 1 holds the page rows ordered by
            // header priority, then page priority.
            SqlCmd = "  select distinct HeaderName from Security_Rights_Details where Rights_Code in(select rights_code from security_user_right where " + grouporusercode + " ) and ModuleName='Feedback'";
            SqlCmd += " select ModuleName ,HeaderName ,Rights_Code ,ReportId ,ReportName ,PageName ,HelpURL  from Security_Rights_Details where Rights_Code in (select rights_code from security_user_right where "
                 + grouporusercode + " ) and ModuleName='Feedback' order by HeaderPriority, PagePriority asc";
            ds = da.select_method_wo_parameter(SqlCmd, "Text");
            // Menus are built only when both tables have rows; otherwise no list's Visible flag is
            // changed here.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
            {
                // Each RowFilter below is applied to the same DefaultView object, so each view
                // must be read fully before the next filter replaces it.
                ds.Tables[1].DefaultView.RowFilter = " HeaderName='Master'";
                DataView dvMasterlist = ds.Tables[1].DefaultView;
                if (dvMasterlist.Count > 0)
                {
                    MasterList.Visible = true;
                    for (int items = 0; items < dvMasterlist.Count; items++)
                    {
                        // One li holding a link is added to tabs1 per permitted Master page; the
                        // tabs1 box style is applied only when there is at least one such page.
                        HtmlGenericControl mli = new HtmlGenericControl("li");
                        tabs1.Controls.Add(mli);
                        tabs1.Attributes.Add("style", "background-color: #F0F0F0;box-shadow: 0px 0px 8px #999999; -moz-box-shadow: 0px 0px 10px #999999;-webkit-box-shadow: 0px 0px 10px #999999;border: 1px solid #D9D9D9;border-radius: 15px;");
                        HtmlGenericControl subMasterList = new HtmlGenericControl("a");

                        // Links open in a new browser tab, and the href is PageName exactly as
                        // stored, e.g. Type_Master.aspx.
                        subMasterList.Attributes.Add("target", "_blank");
                        subMasterList.Attributes.Add("href", Convert.ToString(dvMasterlist[items]["PageName"]));
                        subMasterList.InnerText = Convert.ToString(dvMasterlist[items]["ReportName"]);
                        mli.Controls.Add(subMasterList);

                    }

                }
                else
                {

                    MasterList.Visible = false;
                }



                // Repeats the Master pattern for Operation pages into tabs2.
                ds.Tables[1].DefaultView.RowFilter = " HeaderName='Operation'";
                DataView dvOperationlist = ds.Tables[1].DefaultView;
                if (dvOperationlist.Count > 0)
                {
                    OperationList.Visible = true;
                    for (int items = 0; items < dvOperationlist.Count; items++)
                    {
                        HtmlGenericControl mli = new HtmlGenericControl("li");
                        tabs2.Controls.Add(mli);
                        tabs2.Attributes.Add("style", "background-color: #F0F0F0;box-shadow: 0px 0px 8px #999999; -moz-box-shadow: 0px 0px 10px #999999;-webkit-box-shadow: 0px 0px 10px #999999;border: 1px solid #D9D9D9;border-radius: 15px;");
                        HtmlGenericControl subMasterList = new HtmlGenericControl("a");
                        subMasterList.Attributes.Add("target", "_blank");
                        subMasterList.Attributes.Add("href", Convert.ToString(dvOperationlist[items]["PageName"]));
                        subMasterList.InnerText = Convert.ToString(dvOperationlist[items]["ReportName"]);
                        mli.Controls.Add(subMasterList);


                    }

                }
                else
                {
                    OperationList.Visible = false;
                }


                // Same pattern for Report pages into tabs3.
                ds.Tables[1].DefaultView.RowFilter = " HeaderName='Report'";
                DataView dvReportlist = ds.Tables[1].DefaultView;
                if (dvReportlist.Count > 0)
                {
                    ReportList.Visible = true;
                    for (int items = 0; items < dvReportlist.Count; items++)
                    {
                        HtmlGenericControl mli = new HtmlGenericControl("li");
                        tabs3.Controls.Add(mli);
                        tabs3.Attributes.Add("style", "background-color: #F0F0F0;box-shadow: 0px 0px 8px #999999; -moz-box-shadow: 0px 0px 10px #999999;-webkit-box-shadow: 0px 0px 10px #999999;border: 1px solid #D9D9D9;border-radius: 15px;");
                        HtmlGenericControl subMasterList = new HtmlGenericControl("a");
                        subMasterList.Attributes.Add("target", "_blank");
                        subMasterList.Attributes.Add("href", Convert.ToString(dvReportlist[items]["PageName"]));
                        subMasterList.InnerText = Convert.ToString(dvReportlist[items]["ReportName"]);
                        mli.Controls.Add(subMasterList);

                    }
                }
                else
                {
                    ReportList.Visible = false;
                }

                // Same pattern for Charts pages into tabs4; BuildTable adds no Charts rows, so
                // this list shows only Charts rows already present in Security_Rights_Details.
                // Rows under any header other than these four never appear in a menu.
                ds.Tables[1].DefaultView.RowFilter = " HeaderName='Charts'";
                DataView dvChartlist = ds.Tables[1].DefaultView;
                if (dvChartlist.Count > 0)
                {
                    ChartList.Visible = true;
                    for (int items = 0; items < dvChartlist.Count; items++)
                    {
                        HtmlGenericControl mli = new HtmlGenericControl("li");
                        tabs4.Controls.Add(mli);
                        tabs4.Attributes.Add("style", "background-color: #F0F0F0;box-shadow: 0px 0px 8px #999999; -moz-box-shadow: 0px 0px 10px #999999;-webkit-box-shadow: 0px 0px 10px #999999;border: 1px solid #D9D9D9;border-radius: 15px;");
                        HtmlGenericControl subMasterList = new HtmlGenericControl("a");
                        subMasterList.Attributes.Add("target", "_blank");
                        subMasterList.Attributes.Add("href", Convert.ToString(dvChartlist[items]["PageName"]));
                        subMasterList.InnerText = Convert.ToString(dvChartlist[items]["ReportName"]);
                        mli.Controls.Add(subMasterList);

                    }

                }
                else
                {
                    ChartList.Visible = false;
                }


            }
        }
        catch
        {
        }
        // The hover and border colours use headerColor. The block is added to the page head on every
        // request, postbacks included.
        LiteralControl literalControl = new LiteralControl();
        literalControl.Text = "<style type=\"text/css\" rel=\"stylesheet\">" +
                                                    "#showmenupages .has-sub ul li:hover a\r\n                                                {\r\ncolor:lightyellow;\r\n" +
                                                    "                                                    background-color:" + headerColor + ";\r\n\r\n" +
                                                    "                                                }\r\n#showmenupages .has-sub ul li a\r\n        {\r\nborder-bottom: 1px dotted " + headerColor + ";\r\n}\r\nul li\r\n{\r\n  border-bottom: 1px dotted " + headerColor + ";\r\n            border-right: 1px dotted " + headerColor + ";\r\n}\r\nul li:hover\r\n        {\r\ncolor:lightyellow;\r\n background-color:" + headerColor + ";\r\n}\r\na:hover\r\n        {\r\ncolor:lightyellow;\r\n}\r\n                                                </style>\r\n                                                ";

        // The style block goes into the page head, after whatever the head markup already holds.
        this.Page.Header.Controls.Add(literalControl);
    }

    /// <summary>
    /// Returns the fixed Feedback catalogue, 14 rows in all: 5 Master, 2 Operation and 7 Report,
    /// with every value a string. HeaderPriority groups the headers (1 Master, 2 Operation, 3
    /// Report), and PagePriority orders pages within a header; together they give the order used by
    /// the menu query. Rights codes run from 2501 to 2514 but do not follow header order, e.g.
    /// Operation uses 2510 and 2514.
    /// </summary>
    private DataTable BuildTable()
    {
        DataTable MHR = new DataTable();
        MHR.Columns.Add("RightsCode");
        MHR.Columns.Add("Module");
        MHR.Columns.Add("Header");
        MHR.Columns.Add("ReportId");
        MHR.Columns.Add("ReportName");
        MHR.Columns.Add("PageName");
        MHR.Columns.Add("HelpPage");
        MHR.Columns.Add("PagePriority");
        MHR.Columns.Add("HeaderPriority");

        //Master
        MHR.Rows.Add("2501", "Feedback", "Master", "FB001", "Type", "Type_Master.aspx", "HelpPage.Html", "1", "1");
        MHR.Rows.Add("2502", "Feedback", "Master", "FB002", "Question", "Question_Master.aspx", "HelpPage.Html", "2", "1");
        MHR.Rows.Add("2503", "Feedback", "Master", "FB003", "Feed Back", "FeedBack_Master.aspx", "HelpPage.Html", "3", "1");
        MHR.Rows.Add("2504", "Feedback", "Master", "FB004", "FeedBack Question", "FeedBack_Question_Master.aspx", "HelpPage.Html", "4", "1");
        MHR.Rows.Add("2505", "Feedback", "Master", "FB005", "FeedBack Question Type", "FeedBackquestion_type.aspx", "HelpPage.Html", "5", "1");

        //Operation
        MHR.Rows.Add("2510", "Feedback", "Operation", "FBO001", "Online FeedbackTest", "Online_FeedBack.aspx", "HelpPage.Html", "1", "2");
        MHR.Rows.Add("2514", "Feedback", "Operation", "FBO002", "Grievance Mail", "Grievance_Mail.aspx", "HelpPage.Html", "2", "2");
        
        //Report
        MHR.Rows.Add("2506", "Feedback", "Report", "FBR001", "Feed Back Report", "Feedback_report.aspx", "HelpPage.Html", "1", "3");
        MHR.Rows.Add("2507", "Feedback", "Report", "FBR002", "Uniquecode Generation", "uniquecode_generation_Report.aspx", "HelpPage.Html", "2", "3");
        MHR.Rows.Add("2508", "Feedback", "Report", "FBR003", "Anonymous Feedback Report", "Feedback_anonymousisgender.aspx", "HelpPage.Html", "3", "3");
        MHR.Rows.Add("2509", "Feedback", "Report", "FBR004", "General Feedback Report", "Generalfeedback.aspx", "HelpPage.Html", "4", "3");
        MHR.Rows.Add("2511", "Feedback", "Report", "FBR005", "Feedback Report Consolidated", "Feedbackreport_consolidation.aspx", "HelpPage.Html", "5", "3");
        MHR.Rows.Add("2512", "Feedback", "Report", "FBR006", "Anonymous Department Staff Report", "AnonymousDepartmentwiseReport.aspx", "HelpPage.Html", "6", "3");
        MHR.Rows.Add("2513", "Feedback", "Report", "FBR007", "General Descriptive Feedback Report", "generaldescriptivefeedbackreport.aspx", "HelpPage.Html", "7", "3");
        return MHR;
    }

    /// <summary>
    /// For each catalogue row, sends one IF EXISTS … UPDATE … ELSE INSERT batch keyed by
    /// Rights_Code. Repeated runs therefore never add a second row for the same code. Any edit to
    /// BuildTable overwrites the stored module, header, names, page, help link and priorities on
    /// the next page load. The first failing row stops the loop, so later rows are skipped for that
    /// request, and the exception is swallowed.
    /// </summary>
    private void EntryCheck()
    {
        DataTable MHR = this.BuildTable();
        try
        {
            for (int i = 0; i < MHR.Rows.Count; i++)
            {
                StringBuilder sqlBldr = new StringBuilder();
                // The rights code is both the existence test and the update key, so it must stay
                // unique within BuildTable.
                string RigID = Convert.ToString(MHR.Rows[i]["RightsCode"]);
                sqlBldr.Append("IF Exists (select Rights_Code from Security_Rights_Details where  Rights_Code ='" + RigID + "') Update Security_Rights_Details set ModuleName ='" + Convert.ToString(MHR.Rows[i]["Module"]) + "',HeaderName='" + Convert.ToString(MHR.Rows[i]["Header"]) + "' ,ReportId='" + Convert.ToString(MHR.Rows[i]["ReportId"]) + "' ,ReportName='" + Convert.ToString(MHR.Rows[i]["ReportName"]) + "' ,PageName='" + Convert.ToString(MHR.Rows[i]["PageName"]) + "' ,HelpURL='" + Convert.ToString(MHR.Rows[i]["HelpPage"]) + "' ,PagePriority='" + Convert.ToString(MHR.Rows[i]["PagePriority"]) + "' ,HeaderPriority='" + Convert.ToString(MHR.Rows[i]["HeaderPriority"]) + "' where Rights_Code ='" + RigID + "' ELSE insert into Security_Rights_Details (ModuleName ,HeaderName ,Rights_Code ,ReportId ,ReportName ,PageName ,HelpURL ,PagePriority ,HeaderPriority ) values ('" + Convert.ToString(MHR.Rows[i]["Module"]) + "','" + Convert.ToString(MHR.Rows[i]["Header"]) + "','" + RigID + "','" + Convert.ToString(MHR.Rows[i]["ReportId"]) + "','" + Convert.ToString(MHR.Rows[i]["ReportName"]) + "','" + Convert.ToString(MHR.Rows[i]["PageName"]) + "','" + Convert.ToString(MHR.Rows[i]["HelpPage"]) + "','" + Convert.ToString(MHR.Rows[i]["PagePriority"]) + "','" + Convert.ToString(MHR.Rows[i]["HeaderPriority"]) + "')");
                da.update_method_wo_parameter(sqlBldr.ToString(), "Text");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Signs the user out. Entry_Code is read and passed to userTimeOut before the session is
    /// dropped, because it lives only in the session. Passing false to Redirect lets the request
    /// finish instead of being ended at once.
    /// </summary>
    protected void lb2_Click(object sender, EventArgs e)
    {
        if (Session["Entry_Code"] != null)
        {
            string Entry_Code = Session["Entry_Code"].ToString();
            da.userTimeOut(Entry_Code);
        }
        Session.Abandon();
        Session.Clear();
        Session.RemoveAll();
        // Removes the forms-authentication ticket as well, so the user must sign in again and not
        // just get a new session.
        FormsAuthentication.SignOut();
        Response.Redirect("~/Default.aspx", false);

    }
}
