<%@ Page Language="C#" MasterPageFile="~/FeedBackSubSiteMaster.master" Title="Feedback" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"></asp:Content>
