<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/App/Site.Master" Inherits="HttpDefault.App.CerList" %>
<%-- SAT public certificates (.cer) and lists (CSD certificates, CFD folios): upload, state and list. --%>
<asp:Content ContentPlaceHolderID="head" runat="server"><script>SACI.menuName = 'Add';</script><script src="../Scripts/cerlist.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <div id="MnuCerPub" runat="server">
    <h2>Cargar certificados y listados del SAT</h2>
    <p>Certificados públicos (.cer) o listados del SAT (.txt de certificados CSD o de folios aprobados).</p>
    <input type="file" id="archivos" runat="server" multiple="multiple" accept=".cer,.txt" />
    <asp:Button ID="Button1" runat="server" Text="Cargar" CssClass="btn" OnClick="Button1_Click" OnClientClick="cerList.fnProcessing();" />
    <p><asp:Label ID="lblMessageFiles" runat="server" /></p>
  </div>
  <div id="infoList"></div>
  <div id="certList"></div>
  <div id="processing" class="overlay">Procesando...</div>
  <script>cerList.fnLoad();</script>
</asp:Content>
