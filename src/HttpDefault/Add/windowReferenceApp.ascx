<%@ Control Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.windowReferenceApp" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%-- The window that sets or removes one application field (reference, notes, responsible, process, no-payment reason)
     of the documents checked in the viewer. --%>
<ext:Store ID="StoreNoPayment" runat="server" />
<ext:Window ID="window_ReferenceApp" runat="server" Hidden="true">
  <ext:FormPanel ID="pnl_ReferenceApp" runat="server">
    <ext:Label ID="lblNota" runat="server" Hidden="true" Text="Elija un responsable de la lista o agregue uno nuevo." />
    <ext:TextField ID="txt_ReferenceApp" runat="server" Width="420px" Handler="Ext.el(#{SaveButton}).disabled = Ext.el(#{btn_delete_ReferenceApp}).disabled = false;" />
    <ext:ComboBox ID="cmb_NoPaymentStatus" runat="server" StoreID="StoreNoPayment" Hidden="true" />
    <ext:LinkButton ID="lnkBtn_AddResponsable" runat="server" Text="Agregar responsable" Hidden="true" OnDirectClick="AddResponsable" />
    <ext:TextField ID="txt_AddResp" runat="server" Hidden="true" />
  </ext:FormPanel>
  <ext:Toolbar ID="Toolbar1" runat="server">
    <ext:Button ID="SaveButton" runat="server" Text="Guardar" OnDirectClick="SaveDetail"
      ExtraParams="{ReferenceApp: Ext.val(#{txt_ReferenceApp}), NoPaymentStatus: Ext.val(#{cmb_NoPaymentStatus})}" />
    <ext:Button ID="btn_delete_ReferenceApp" runat="server" Text="Eliminar" OnDirectClick="btnDeleteDetail_Click" />
    <ext:Button ID="CancelButton" runat="server" Text="Cancelar" Handler="Ext.hide(#{window_ReferenceApp})" />
  </ext:Toolbar>
</ext:Window>
