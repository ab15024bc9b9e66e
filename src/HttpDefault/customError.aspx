<%@ Page Language="C#" %>
<%-- The error page that pages send to: customError.aspx?title=...&message=... --%>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>ADD - Error</title><link rel="stylesheet" href="Styles/site.css" /></head>
<body class="page">
  <h2><%: Request["title"] ?? "Error" %></h2>
  <p class="alert-error"><%: Request["message"] %></p>
  <a class="btn" href="App/Login.aspx">Iniciar sesión</a>
</body>
</html>
