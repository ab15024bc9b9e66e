<%@ Control Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.windowAssociatedDetail" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%-- The file (expediente) of the checked documents: their associations, to remove or to open the associated document. --%>
<ext:Store ID="EnableRemoveAsoc" runat="server" />
<ext:Window ID="window_AssociatedDetail" runat="server" Hidden="true">
  <ext:Toolbar ID="Toolbar1" runat="server">
    <ext:Button ID="btn_delete_AssociatedDetail" runat="server" Text="Remover Asociación" OnDirectClick="btnDeleteAssociatedDetail_Click" ExtraParams="{Values: Ext.rows(#{gridAssociatedDetail})}" />
    <ext:Button ID="windowAssociatedDetail_btnViewDocument" runat="server" Text="Ver documento" OnDirectClick="GetDocumentOther" ExtraParams="{Values: Ext.rows(#{gridAssociatedDetail})}" />
    <ext:Button ID="CancelButton" runat="server" Text="Cerrar" Handler="Ext.hide(#{window_AssociatedDetail})" />
  </ext:Toolbar>
  <ext:GridPanel ID="gridAssociatedDetail" runat="server" Columns="ApplicationType:Tipo|Comment:Descripción|fecha:Fecha|folio:Folio|rfc:RFC|total:Total|GuidDocument:Documento|GuidReference:Referencia">
    <ext:Store ID="Store1" runat="server" IDProperty="GuidReference" AutoLoad="true" OnRefreshData="gridAssociatedDetail_RefreshData" />
  </ext:GridPanel>
</ext:Window>
<script>
  function remoteLoadAssociatedDetail() { Ext.all(document, '.x-gridpanel[id$="gridAssociatedDetail"]').forEach(function (g) { Ext.load(g); }); }
  function windowAssociatedDetail_openFile(path) { if (path) window.open(path, '_blank'); }
</script>
