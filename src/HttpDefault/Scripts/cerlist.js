// Scripts of the certificates page (CerList): the state of the SAT lists (AjaxServices.aspx: CerListInfoList,
// DownloadList) and the stored public certificates page by page (LoadCertificatesList, deletePublicCer,
// DeletePublicCerList).
var cerList = {
    init: 0,
    size: 10,
    total: 0,

    fnLoad: function () { cerList.fnLoadInfo(); cerList.fnLoadCertificates(); },

    fnLoadInfo: function () {
        SACI.call('AjaxServices.aspx/CerListInfoList', {}, function (html) { document.getElementById('infoList').innerHTML = html; });
    },

    /// The answer is the number of certificates on its first line, then the table of the page.
    fnLoadCertificates: function () {
        SACI.call('AjaxServices.aspx/LoadCertificatesList', { init: cerList.init, end: cerList.init + cerList.size }, function (text) {
            var i = text.indexOf('\n');
            cerList.total = parseInt(text.substring(0, i), 10);
            document.getElementById('certList').innerHTML = text.substring(i + 1);
        });
    },

    fnPage: function (init) {
        cerList.init = Math.max(0, Math.min(init, Math.floor((cerList.total - 1) / cerList.size) * cerList.size));
        cerList.fnLoadCertificates();
    },
    fnFirstPage: function () { cerList.fnPage(0); },
    fnPrevPage: function () { cerList.fnPage(cerList.init - cerList.size); },
    fnNexPage: function () { cerList.fnPage(cerList.init + cerList.size); },
    fnEndPage: function () { cerList.fnPage(cerList.total); },

    checks: function () { return Array.prototype.slice.call(document.querySelectorAll('input[id^=cerCh_]')); },

    fnSelectAllPublicCerCheck: function () {
        var all = document.getElementById('checkAll').checked;
        cerList.checks().forEach(function (c) { c.checked = all; });
    },

    fnDeletePublicCerCheck: function () {
        var serials = cerList.checks().filter(function (c) { return c.checked; }).map(function (c) { return c.id.substring(6); });
        if (!serials.length) return SACI.ShowAlert('Seleccione los certificados a borrar.', 'Certificados Públicos');
        var done = function () { cerList.fnPage(cerList.init); };
        if (serials.length === 1) SACI.call('AjaxServices.aspx/deletePublicCer', { serialNumber: serials[0] }, done);
        else SACI.call('AjaxServices.aspx/DeletePublicCerList', { serialNumber: serials }, done);
    },

    fnDownloadList: function (name) { SACI.call('AjaxServices.aspx/DownloadList', { indexName: name }, cerList.fnLoadInfo); },

    fnProcessing: function () { document.getElementById('processing').style.display = 'block'; }
};

/// Called by the page after the files were posted.
function processClose() { document.getElementById('processing').style.display = 'none'; }
