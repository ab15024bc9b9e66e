<%@ Control Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.windowAssociated" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%-- The association of the checked documents to the view's reference, saved at once by SetDetails. Show() does
     nothing, so the window stays hidden and its Guardar (SaveDetail) is not offered. --%>
<ext:Store ID="StoreAppType" runat="server" />
<ext:Window ID="window_Associated" runat="server" Hidden="true" Title="Asociación">
  <ext:FormPanel ID="pnl_ReferenceApp" runat="server">
    <ext:TextField ID="txt_Description" runat="server" Width="420px" />
    <ext:ComboBox ID="cmb_ApplicationType" runat="server" StoreID="StoreAppType" Editable="false" FieldLabel="Tipo" />
  </ext:FormPanel>
  <ext:Toolbar ID="Toolbar1" runat="server">
    <ext:Button ID="SaveButton" runat="server" Text="Guardar" OnDirectClick="SaveDetail"
      ExtraParams="{Description: Ext.val(#{txt_Description}), ApplicationType: Ext.val(#{cmb_ApplicationType})}" />
    <ext:Button ID="CancelButton" runat="server" Text="Cancelar" Handler="Ext.hide(#{window_Associated})" />
  </ext:Toolbar>
</ext:Window>
