<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.ResultValidation" %>
<%-- The validation result of a document (?guidDocument=), from ResultValidation.aspx/GetValidationResult. --%>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>ADD - Resultado de validación</title>
  <link rel="stylesheet" href="../Styles/site.css" />
  <script src="../Scripts/site.js"></script>
</head>
<body class="page">
  <form id="form1" runat="server">
    <h2>Resultado de validación</h2>
    <div id="contentDiv" runat="server"></div>
  </form>
  <script>
    SACI.call('ResultValidation.aspx/GetValidationResult', { guidDocument: '<%= HttpUtility.JavaScriptStringEncode(guidDocument) %>' }, function (d) {
      var r = JSON.parse(d), box = document.getElementById('contentDiv');
      if (r.ObError) { box.appendChild(SACI.el('p', r.ObError, 'alert-error')); return; }
      [['Archivo', r.Result.FileName], ['UUID', r.Result.UUID], ['Resultado', r.Result.Result]].forEach(function (x) {
        var p = SACI.el('p');
        p.appendChild(SACI.el('b', x[0] + ': '));
        p.appendChild(document.createTextNode(x[1]));
        box.appendChild(p);
      });
    });
  </script>
</body>
</html>
