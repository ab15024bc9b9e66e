<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.CustomViewFrameSelect" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%@ Register Src="~/Add/windowReferenceApp.ascx" TagPrefix="uc" TagName="windowReferenceApp" %>
<%@ Register Src="~/Add/windowAssociated.ascx" TagPrefix="uc" TagName="windowAssociated" %>
<%@ Register Src="~/Add/windowAssociatedDetail.ascx" TagPrefix="uc" TagName="windowAssociatedDetail" %>
<%@ Register Src="~/Add/windowAssociate_Received.ascx" TagPrefix="uc" TagName="windowAssociate_Received" %>
<%-- The document viewer of another application (AddCustomView's frame): the tabs of its mask (enableTabs), RFC
     prefilters (f1..f9), and the association of the checked documents to its reference (guidReference). --%>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
  <meta charset="utf-8" />
  <title>ADD - Visor de documentos</title>
  <link rel="stylesheet" href="Styles/site.css" />
  <script src="Scripts/viewer.js"></script>
</head>
<body class="page">
  <form id="form1" runat="server">
    <ext:ResourceManager ID="ResourceManager1" runat="server" />
    <ext:Viewport ID="Viewport1" runat="server">
      <ext:Panel ID="Panel1" runat="server">
        <ext:Button ID="btnReferencia" runat="server" Text="Referencia" Handler="Ext.direct('ShowDetails', [2])" />
        <ext:Button ID="btnObservaciones" runat="server" Text="Observaciones" Handler="Ext.direct('ShowDetails', [6])" />
        <ext:Button ID="btnResponsable" runat="server" Text="Responsable" Handler="Ext.direct('ShowDetails', [5])" />
        <ext:Button ID="btnProceso" runat="server" Text="Proceso" Handler="Ext.direct('ShowDetails', [4])" />
        <ext:Button ID="btnNoPago" runat="server" Text="Motivo no pago" Handler="Ext.direct('ShowDetails', [3])" />
        <ext:Button ID="btnExpediente" runat="server" Text="Expediente" Handler="Ext.direct('AssociatedDetail')" />
        <ext:Button ID="btnAsociarDoc" runat="server" Text="Asociar a la referencia" Handler="Ext.direct('Associated')" />
        <ext:Button ID="btnAsocciateDoc" runat="server" Text="Asociar documento" Hidden="true" Handler="Ext.direct('Associate')" />
        <ext:Button ID="btnDesasociarDoc" runat="server" Text="Desasociar" Hidden="true" Handler="Ext.direct('RemoveAssociated')" />
        <ext:Button ID="btnPreliminar" runat="server" Text="Ver PDF" Handler="viewer.pdf()" />
        <ext:Button ID="btnViewXML_tb" runat="server" Text="Ver XML" Handler="viewer.xml()" />
        <ext:Button ID="btnValidationResult_tb" runat="server" Text="Resultado de validación" Handler="viewer.validation()" />
        <ext:Button ID="btnExportar" runat="server" Text="Exportar" Handler="viewer.exportGrid()" />
        <ext:Button ID="btnExportarSel" runat="server" Text="Exportar selección" Handler="viewer.exportSelected()" />
        <ext:Menu ID="RowContextMenu" runat="server" Text="Asociación">
          <ext:MenuItem ID="MenuItemAsoc" runat="server" Text="Asociar a la referencia" Handler="Ext.direct('Associated')" />
          <ext:MenuItem ID="MnuiAsociarDoc" runat="server" Text="Asociar documento" Hidden="true" Handler="Ext.direct('Associate')" />
          <ext:MenuItem ID="MnuiDesasociarDoc" runat="server" Text="Desasociar" Hidden="true" Handler="Ext.direct('RemoveAssociated')" />
        </ext:Menu>
        <ext:Menu ID="subEmailSMSCall" runat="server" Text="Descargar archivos">
          <ext:MenuItem ID="MenuExportTODO" runat="server" Text="XML y PDF" Handler="viewer.files(1)" />
          <ext:MenuItem ID="MenuExportDigitalDocs" runat="server" Text="XML" Handler="viewer.files(2)" />
          <ext:MenuItem ID="MenuExportACUSE" runat="server" Text="Acuses de cancelación" Handler="viewer.files(3)" />
        </ext:Menu>
      </ext:Panel>
      <ext:FormPanel ID="pnlAvanzadas" runat="server">
        <ext:CompositeField ID="CompositeField1" runat="server">
          <ext:DateField ID="dtFrom" runat="server" FieldLabel="Del" />
          <ext:DisplayField ID="DisplayField1" runat="server" Text="al" />
          <ext:DateField ID="dtTo" runat="server" />
          <ext:DisplayField ID="DisplayField2" runat="server" Text="Buscar:" />
          <ext:TextField ID="txtSearchTerm" runat="server" />
          <ext:Checkbox ID="chkAproximaciones" runat="server" />
          <ext:DisplayField ID="DisplayField3" runat="server" Text="Aproximaciones" />
          <ext:Button ID="Button7" runat="server" Text="Buscar" Handler="viewer.search()" />
        </ext:CompositeField>
      </ext:FormPanel>
      <!-- #include file="Add/ViewerTabs.inc" -->
        <ext:Label ID="lblTotal01" runat="server" Text="Total:" />
      <!-- #include file="Add/ViewerTabs.Emitidos.inc" -->
        <ext:Label ID="lblTotal02" runat="server" Text="Total:" />
      <!-- #include file="Add/ViewerTabs.ReciboNomina.inc" -->
        <ext:Label ID="lblTotal03" runat="server" Text="Total:" />
      <!-- #include file="Add/ViewerTabs.RetencionesRecibidas.inc" -->
        <ext:Label ID="lblTotal04" runat="server" Text="Total:" />
      <!-- #include file="Add/ViewerTabs.RetencionesEmitidas.inc" -->
        <ext:Label ID="lblTotal05" runat="server" Text="Total:" />
      <!-- #include file="Add/ViewerTabs.Pagos.inc" -->
    </ext:Viewport>
    <uc:windowReferenceApp ID="Window_ReferenceApp" runat="server" />
    <uc:windowAssociated ID="Window_Associated" runat="server" />
    <uc:windowAssociatedDetail ID="Window_AssociatedDetail" runat="server" />
    <uc:windowAssociate_Received ID="WindowAssociate_Recived" runat="server" />
  </form>
</body>
</html>
