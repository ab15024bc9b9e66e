<%@ Control Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.windowAssociate_Received" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%-- The window that associates documents to the one checked in the viewer (the reference): the documents to pick
     from, by dates, text and column filters; association, its removal and the picked document's XML. --%>
<ext:Store ID="windowAssociate_Received_StoreAppType" runat="server" />
<ext:Window ID="windowAssociate_Received_Window" runat="server" Hidden="true" Title="Asociación">
  <ext:Toolbar ID="windowAssociate_Received_Toolbar1" runat="server">
    <ext:Button ID="btnAsociarDoc" runat="server" Text="Asociar" OnDirectClick="windowAssociate_Received_SaveDetail"
      ExtraParams="{Description: Ext.val(#{windowAssociate_Received_txt_Description}), ApplicationType: Ext.val(#{windowAssociate_Received_cmb_ApplicationType})}" />
    <ext:Button ID="Button1" runat="server" Text="Desasociar" Handler="windowAssociate_Received_call(this, 'windowAssociate_Received_RemoveAssociated')" />
    <ext:Button ID="windowAssociate_Received_btnViewXML_tb" runat="server" Text="Ver XML" Handler="windowAssociate_Received_call(this, 'GetDocumentOther', true)" />
  </ext:Toolbar>
  <ext:CompositeField ID="windowAssociate_Received_CompositeField3" runat="server">
    <ext:TextField ID="windowAssociate_Received_txt_Description" runat="server" Width="360px" />
    <ext:ComboBox ID="windowAssociate_Received_cmb_ApplicationType" runat="server" StoreID="windowAssociate_Received_StoreAppType" Editable="false" FieldLabel="Tipo" />
  </ext:CompositeField>
  <ext:FormPanel ID="windowAssociate_Received_pnlAvanzadas" runat="server">
    <ext:DateField ID="windowAssociate_Received_dtFrom" runat="server" FieldLabel="Del" />
    <ext:DateField ID="windowAssociate_Received_dtTo" runat="server" FieldLabel="al" />
    <ext:TextField ID="windowAssociate_Received_txtSearchTerm" runat="server" FieldLabel="Buscar" />
    <ext:Checkbox ID="windowAssociate_Received_chkAproximaciones" runat="server" FieldLabel="Aproximaciones" />
    <ext:Button ID="windowAssociate_Received_btnBuscar" runat="server" Text="Buscar" Handler="Ext.autoLoad(Ext.el(#{windowAssociate_Received_tabPanelMain}))" />
  </ext:FormPanel>
  <ext:TabPanel ID="windowAssociate_Received_tabPanelMain" runat="server">
    <ext:Panel ID="windowAssociate_Received_pnlAlmacenados" runat="server" Title="Comprobantes">
      <ext:GridPanel ID="windowAssociate_Received_gridAlmacenados" runat="server" Columns="fecha:Fecha|serie:Serie|folio:Folio|rfc:RFC|razonsocial:Razón social|total:Total|referenceapp:Referencia|references:Asociaciones|uuid:UUID">
        <ext:Store ID="windowAssociate_Received_Store1" runat="server" IDProperty="guid" AutoLoad="true" OnRefreshData="windowAssociate_Received_grid_RefreshData" BaseParams="{columnFilter: Ext.filters(this)}" />
        <ext:DateField ID="windowAssociate_Received_fecha_Almacenados" runat="server" FieldLabel="Fecha" DataIndex="fecha" />
        <ext:TextField ID="windowAssociate_Received_folio_Almacenados" runat="server" FieldLabel="Folio" DataIndex="folio" />
        <ext:TextField ID="windowAssociate_Received_rfc_Almacenados" runat="server" FieldLabel="RFC" DataIndex="rfc" />
        <ext:PagingToolbar ID="windowAssociate_Received_PagingToolbar1" runat="server" PageSize="25" />
      </ext:GridPanel>
    </ext:Panel>
    <ext:Panel ID="windowAssociate_Received_pnlOtrosDocumentos" runat="server" Title="Otros documentos">
      <ext:GridPanel ID="windowAssociate_Received_gridOtrosDocumentos" runat="server" Columns="fecha:Fecha|otrosdoctosnombre:Nombre|otrosdoctostipo:Tipo|referenceapp:Referencia|notesapp:Observaciones">
        <ext:Store ID="windowAssociate_Received_storeOtrosDocumentos" runat="server" IDProperty="guid" AutoLoad="true" OnRefreshData="windowAssociate_Received_grid_RefreshData" BaseParams="{columnFilter: Ext.filters(this)}" />
        <ext:PagingToolbar ID="PagingToolbar1" runat="server" PageSize="25" />
      </ext:GridPanel>
    </ext:Panel>
  </ext:TabPanel>
</ext:Window>
<script>
  function windowAssociate_Received_setActiveTab(id) { Ext.setTab(id); }
  /// Calls a direct method of this window's control; one asks for one checked row (its ID the argument) and opens the answer.
  function windowAssociate_Received_call(button, method, one) {
    var win = button.closest('.x-window'), ids = Ext.selected(Ext.activeTab(win.querySelector('.x-tabpanel')).querySelector('.x-gridpanel'));
    if (one && ids.length !== 1) return Ext.msg('Alerta', ids.length ? 'Solo se puede seleccionar un registro para esta operación.' : 'No se seleccionó ningún registro', 'WARNING');
    Ext.direct(win.id.replace(/_windowAssociate_Received_Window$/, '') + '.' + method, one ? ids : []).then(function (url) { if (url) window.open(url, '_blank'); });
  }
</script>
