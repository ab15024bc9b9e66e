<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.AddCustomView" %>
<%-- A view of documents for another application (entry with guidSession and the view's parameters), in a frame. --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'ExternalApp';</script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <iframe id="frmVisor" runat="server" style="width: 100%; height: 80vh; border: 0"></iframe>
</asp:Content>
