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
  <asp:UpdatePanel ID="pnlUpdateASP" runat="server">
    <ContentTemplate>
      <asp:Button ID="btnCargarIE" runat="server" Text="Cargar documentos" CssClass="btn" OnClick="btnUploadIE_Click" OnClientClick="return upload.prepare();" />
      <a id="lastLog" class="btn" style="display: none" onclick="upload.showLast();">Ver la última carga</a>
    </ContentTemplate>
  </asp:UpdatePanel>
  <div id="progress" style="display: none"><div class="progress"><div id="bar" class="bar"></div></div><p id="progressMessage"></p></div>
  <div id="result"></div>
  <div id="mail" style="display: none">
    <h3>Enviar el detalle por correo</h3>
    <table class="table">
      <tr><td>De</td><td><input id="mailFrom" /></td><td>Contraseña</td><td><input id="mailPassword" type="password" /></td></tr>
      <tr><td>Para</td><td><input id="mailTo" /></td><td>Asunto</td><td><input id="mailTitle" value="Resultado de la carga de documentos" /></td></tr>
      <tr><td>Mensaje</td><td colspan="3"><input id="mailMessage" style="width: 100%" /></td></tr>
    </table>
    <button type="button" class="btn" onclick="upload.mail();">Enviar</button>
  </div>
  <div id="processing" class="overlay">Cargando documentos...</div>
  <script>upload.last();</script>
</asp:Content>
