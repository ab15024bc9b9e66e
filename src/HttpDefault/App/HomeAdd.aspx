<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.HomeAdd" %>
<%-- Home of the digital storage (ADD): its pages and the company in use (AjaxServices.aspx/IsCompanySelected). --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Add';</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <h2>Almacén Digital</h2>
  <p id="company"></p>
  <ul class="tiles">
    <li id="MnuCarga" runat="server"><a href="AddUpload.aspx">Cargar docs. Recibidos</a><a href="AddUploadIssued.aspx">Cargar docs. Emitidos</a></li>
    <li id="Li1" runat="server"><a href="AddViewer.aspx">Visor de Documentos</a><a href="CerList.aspx">Certificados y Folios del SAT</a></li>
    <li id="MnuConfig" runat="server"><a href="ReceptionValidations.aspx">Configuración ADD</a></li>
  </ul>
  <script>
    SACI.call('AjaxServices.aspx/IsCompanySelected', {}, function (selected) {
      var p = document.getElementById('company'), b = SACI.el('button', selected ? 'Cambiar empresa' : 'Seleccionar empresa', 'btn');
      b.type = 'button';
      b.onclick = function () { SACI.Site.OpenCompany(true, b.textContent); };
      p.textContent = selected ? 'Hay una empresa abierta. ' : 'No hay una empresa abierta. ';
      p.appendChild(b);
    });
  </script>
</asp:Content>
