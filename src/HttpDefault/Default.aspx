<%@ Page Language="C#" %>
<%-- The site's start page: the sign-in. --%>
<% Response.Redirect("~/App/Login.aspx"); %>
