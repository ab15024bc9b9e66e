<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.App.Logout" %>
<%-- Ends the session and goes to the sign-in. --%>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>ADD - Cerrar sesión</title></head>
<body>
  <form id="form1" runat="server"><p>Cerrando sesión...</p></form>
</body>
</html>
