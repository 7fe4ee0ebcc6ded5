<%@ WebHandler Language="C#" Class="staffphoto" %>
