<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.WrapAssociate" %>
<%@ Register Assembly="Ext.Net" Namespace="Ext.Net" TagPrefix="ext" %>
<%@ Register Src="~/Add/windowAssociate_Received.ascx" TagPrefix="uc" TagName="windowAssociate_Received" %>
<%-- A page that only hosts the association window. --%>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>ADD - Asociación</title>
  <link rel="stylesheet" href="../Styles/site.css" />
</head>
<body class="page">
  <form id="form1" runat="server">
    <ext:ResourceManager ID="ResourceManager1" runat="server" />
    <uc:windowAssociate_Received ID="WindowAssociate_Recived" runat="server" />
  </form>
</body>
</html>
