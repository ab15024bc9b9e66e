<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.ReceptionValidations" %>
<%-- Configuration of the ADD: the validations of the documents received, by CFDI version. --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Add';</script><script src="../Scripts/admin.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <div id="config"></div>
  <script>admin.fnLoadConfigSec('DigitalStorage', 'ReceptionValidations', 'Validaciones de recepción de CFDI');</script>
</asp:Content>
