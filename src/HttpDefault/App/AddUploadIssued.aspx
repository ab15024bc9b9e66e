<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.AddUploadIssued" %>
<%-- Cargar documentos emitidos: CFDI XML files posted to the page, then the upload queue's progress and result (upload.js). --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Add';</script><script src="../Scripts/upload.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <% if (!string.IsNullOrEmpty(error_message)) { %><p class="alert-error"><%: error_message %></p><% } %>
  <h2>Cargar documentos emitidos</h2>
  <p>Archivos XML de CFDI: <input type="file" id="archivos" runat="server" multiple="multiple" accept=".xml" /></p>
  <!-- #include file="Upload.inc" -->
</asp:Content>
