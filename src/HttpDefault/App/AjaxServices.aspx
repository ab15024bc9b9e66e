<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.App.AjaxServices" %>
<%-- The page methods that the pages' scripts call (AjaxServices.aspx/Method). --%>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>ADD</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
