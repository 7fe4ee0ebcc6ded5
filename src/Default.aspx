<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Sign in</h2>
        <p>User code<br /><asp:TextBox ID="txtusercode" runat="server" /></p>
        <p>Password<br /><asp:TextBox ID="txtpassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="btnlogin" runat="server" Text="Sign in" OnClick="btnlogin_Click" /></p>
        <asp:Label ID="lblerr" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
