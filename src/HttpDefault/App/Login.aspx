<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.App.Login" %>
<%-- Sign-in: any post of this form signs in with txtUserName and txtPassword. --%>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>ADD - Inicio de sesión</title>
  <link rel="stylesheet" href="../Styles/site.css" />
</head>
<body>
  <form id="form1" runat="server" class="login">
    <h2>Almacén Digital</h2>
    <label for="txtUsername">Usuario</label>
    <input type="text" id="txtUsername" runat="server" />
    <label for="txtPassword">Contraseña</label>
    <input type="password" id="txtPassword" runat="server" />
    <label><input type="checkbox" name="chkRememberMe" /> Recordarme</label>
    <p><button id="btnLogin" runat="server" type="submit" class="btn">Iniciar sesión</button></p>
    <span id="messageSpan" runat="server"></span>
  </form>
</body>
</html>
