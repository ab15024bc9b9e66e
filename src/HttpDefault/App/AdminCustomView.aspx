<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.AdminCustomView" %>
<%-- Configuration of the back end's components and of the mail (administrators only); ?configOption= opens one. --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'AdminCustomView';</script><script src="../Scripts/admin.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <ul id="components"></ul>
  <div id="config"><h2>Configuración</h2><p>Elija un componente.</p></div>
  <script>admin.fnLoadComponents();</script>
</asp:Content>
