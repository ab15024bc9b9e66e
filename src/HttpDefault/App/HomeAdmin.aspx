<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.HomeAdmin" %>
<%-- Home of the administration (administrators only). --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Admin';</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <h2>Administración</h2>
  <div class="tiles"><a href="Admin.aspx">Configuración de los componentes</a><a href="Admin.aspx?configOption=MailConfig">Configuración de correo</a></div>
</asp:Content>
