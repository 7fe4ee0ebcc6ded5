<%@ Page Language="C#" AutoEventWireup="true" Inherits="AttendanceMOD_Grievance_Mail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Grievance Mail</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mailsen" runat="server">
            <table id="mailsend" runat="server">
                <tr>
                    <td><asp:Label ID="lblsub" runat="server" Text="Subject" /></td>
                    <td><asp:TextBox ID="txtsub" runat="server" Width="500px" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblbody" runat="server" Text="Body" /></td>
                    <td><asp:TextBox ID="txtbody" runat="server" TextMode="MultiLine" Rows="12" Width="500px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnsend" runat="server" Text="Send" OnClick="btnsend_Click" /></td>
                </tr>
            </table>
        </div>
    </form>
</body>
</html>
