<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.IndexTools" %>
<%-- Re-indexing of a company's documents (IndexTools.aspx/ReIndex, getReIndexStatus). --%>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>ADD - Reindexar</title>
  <link rel="stylesheet" href="../Styles/site.css" />
  <script src="../Scripts/site.js"></script>
</head>
<body class="page">
  <form id="form1" runat="server">
    <h2>Reindexar documentos</h2>
    <p>Empresa: <select id="company"></select> <button type="button" class="btn" onclick="reindex()">Reindexar</button></p>
    <p id="status"></p>
  </form>
  <script>
    SACI.ajax = "../App/AjaxServices.aspx";
    var showStatus = function () { SACI.call("IndexTools.aspx/getReIndexStatus", {}, function (s) { document.getElementById("status").textContent = s; }); };
    var reindex = function () { SACI.call("IndexTools.aspx/ReIndex", { guid: document.getElementById("company").value }, showStatus); };
    SACI.call(SACI.ajax + "/GetCompanies", {}, function (d) {
      JSON.parse(d).forEach(function (c) { var o = SACI.el("option", c.Name + " (" + c.RFC + ")"); o.value = c.AdminPAQID; document.getElementById("company").appendChild(o); });
    });
    showStatus();
  </script>
</body>
</html>
