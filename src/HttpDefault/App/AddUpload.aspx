<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.AddUpload" %>
<%-- Cargar documentos recibidos: CFDI XML files posted to the page, then the upload queue's progress and result (upload.js). --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Add';</script><script src="../Scripts/upload.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <% if (!string.IsNullOrEmpty(error_message)) { %><p class="alert-error"><%: error_message %></p><% } %>
  <h2>Cargar documentos recibidos</h2>
  <p>Archivos XML de CFDI: <input type="file" id="archivos" runat="server" multiple="multiple" accept=".xml" /></p>
  <asp:Table ID="Table2" runat="server" CssClass="table">
    <asp:TableRow ID="TableRow3" runat="server">
      <asp:TableCell ID="TableCell9" runat="server"><asp:Label ID="Label2" runat="server" Text="Responsable" /></asp:TableCell>
      <asp:TableCell ID="TableCell10" runat="server"><asp:Label ID="Label7" runat="server" Text="Proceso" /></asp:TableCell>
      <asp:TableCell ID="TableCell11" runat="server"><asp:Label ID="Label8" runat="server" Text="Referencia" /></asp:TableCell>
      <asp:TableCell ID="TableCell12" runat="server"><asp:Label ID="Label9" runat="server" Text="Observaciones" /></asp:TableCell>
    </asp:TableRow>
    <asp:TableRow ID="TableRow4" runat="server">
      <asp:TableCell ID="TableCell13" runat="server"><asp:DropDownList ID="cbResponsable" runat="server" ClientIDMode="Static" /> o nuevo: <asp:TextBox ID="txtRespo" runat="server" ClientIDMode="Static" /></asp:TableCell>
      <asp:TableCell ID="TableCell14" runat="server"><asp:DropDownList ID="cbProceso" runat="server" ClientIDMode="Static" /></asp:TableCell>
      <asp:TableCell ID="TableCell15" runat="server"><asp:TextBox ID="txtReferencia" runat="server" ClientIDMode="Static" /></asp:TableCell>
      <asp:TableCell ID="TableCell16" runat="server"><asp:TextBox ID="txtObservaciones" runat="server" ClientIDMode="Static" TextMode="MultiLine" /></asp:TableCell>
    </asp:TableRow>
  </asp:Table>
  <input type="hidden" id="Referencia" name="Referencia" /><input type="hidden" id="Observaciones" name="Observaciones" />
  <input type="hidden" id="Responsable" name="Responsable" /><input type="hidden" id="Proceso" name="Proceso" />
  <!-- #include file="Upload.inc" -->
</asp:Content>
