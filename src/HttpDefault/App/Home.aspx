<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.Home" %>
<%-- Home of a signed-in user. --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Saci';</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <% if (!string.IsNullOrEmpty(error_message)) { %><p class="alert-error"><%: error_message %></p><% } %>
  <h2>Bienvenido</h2>
  <div class="tiles">
    <a href="HomeAdd.aspx">Almacén Digital (ADD)</a>
    <a href="HomeAdmin.aspx">Administración</a>
  </div>
</asp:Content>
