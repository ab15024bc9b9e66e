<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.CustomViewFrame" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%@ Register Src="~/Add/windowReferenceApp.ascx" TagPrefix="uc" TagName="windowReferenceApp" %>
<%@ Register Src="~/Add/windowAssociated.ascx" TagPrefix="uc" TagName="windowAssociated" %>
<%@ Register Src="~/Add/windowAssociatedDetail.ascx" TagPrefix="uc" TagName="windowAssociatedDetail" %>
<%-- The one-grid document view of another application (its prefilter, reference and kind of reference by parameters),
     to associate the checked documents to its reference. --%>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>ADD - Documentos</title>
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
        <ext:Button ID="btnAsociarDoc" runat="server" Text="Asociar" Handler="Ext.direct('Associated')" />
        <ext:Button ID="btnDesasociarDoc" runat="server" Text="Desasociar" Hidden="true" Handler="Ext.direct('RemoveAssociated')" />
        <ext:Button ID="btnExpediente" runat="server" Text="Expediente" Handler="Ext.direct('AssociatedDetail')" />
        <ext:Button ID="btnPreliminar" runat="server" Text="Ver PDF" Handler="viewer.pdf()" />
        <ext:Button ID="btnExportar" runat="server" Text="Exportar" Handler="viewer.exportGrid()" />
        <ext:Button ID="btnExportarSel" runat="server" Text="Exportar selección" Handler="viewer.exportSelected()" />
        <ext:Menu ID="RowContextMenu" runat="server" Text="Asociación">
          <ext:MenuItem ID="MnuiAsociarDoc" runat="server" Text="Asociar" Handler="Ext.direct('Associated')" />
          <ext:MenuItem ID="MenuItemAsoc2" runat="server" Text="Asociar al viático" Hidden="true" Handler="Ext.direct('Associated')" />
          <ext:MenuItem ID="MnuiDesasociarDoc" runat="server" Text="Desasociar" Hidden="true" Handler="Ext.direct('RemoveAssociated')" />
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
      <ext:TabPanel ID="tabPanelMain" runat="server" Handler="remoteLoad()">
        <ext:Panel ID="pnlAlmacenados" runat="server" Title="Documentos">
          <ext:GridPanel ID="gridAlmacenados" runat="server" Columns="fecha:Fecha|serie:Serie|folio:Folio|rfc:RFC|razonsocial:Razón social|total:Total|referenceapp:Referencia|notesapp:Observaciones|responsable:Responsable|chconta:Contabilidad|chbancos:Bancos|chcomer:Comercial|references:Asociaciones|uuid:UUID">
            <ext:Store ID="storeAlmacenados" runat="server" IDProperty="guid" OnRefreshData="grid_RefreshData" BaseParams="{columnFilter: Ext.filters(this), startRemote: +this.dataset.start || 0, limitRemote: 25}" />
            <ext:DateField ID="fecha_Almacenados" runat="server" FieldLabel="Fecha" />
            <ext:TextField ID="folio_Almacenados" runat="server" FieldLabel="Folio" />
            <ext:TextField ID="rfc_Almacenados" runat="server" FieldLabel="RFC" />
            <ext:TextField ID="razonSocial_Almacenados" runat="server" FieldLabel="Razón social" />
            <ext:TextField ID="usrResponsibleApp_Almacenados" runat="server" FieldLabel="Responsable" DataIndex="responsable" />
            <ext:ComboBox ID="chConta_Almacenados" runat="server" FieldLabel="Contabilidad" Choices=":Todos|A:Asociado|N:No asociado" />
            <ext:Button ID="ClearFilterButton" runat="server" Text="Limpiar filtros" Handler="Ext.clearFilters(#{gridAlmacenados}); viewer.search();" />
            <ext:PagingToolbar ID="PagingToolbar1" runat="server" PageSize="25" />
          </ext:GridPanel>
        </ext:Panel>
      </ext:TabPanel>
    </ext:Viewport>
    <uc:windowReferenceApp ID="Window_ReferenceApp" runat="server" />
    <uc:windowAssociated ID="Window_Associated" runat="server" />
    <uc:windowAssociatedDetail ID="Window_AssociatedDetail" runat="server" />
  </form>
</body>
</html>
