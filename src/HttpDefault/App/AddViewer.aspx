<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.AddViewer" %>
<%-- The document viewer (VisorADD) in a frame. --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Add';</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <iframe id="frmVisor" runat="server" src="../VisorADD.aspx" style="width: 100%; height: 80vh; border: 0"></iframe>
</asp:Content>
