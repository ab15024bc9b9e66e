// Scripts of the document viewers (VisorADD, CustomViewFrameSelect, CustomViewFrame) on the Ext.NET stand-in's
// script (Ext): the active tab's grid and its reload (remoteLoad), the toolbar's commands, and the functions that
// the pages' code calls (DoYes, DoNo, bodyunmask).
var viewer = {
    grid: function () { var p = Ext.activeTab('tabPanelMain'); return p && p.querySelector('.x-gridpanel'); },

    /// The record ID of the one row checked in the active grid, else a warning.
    one: function () {
        var s = Ext.selected(viewer.grid());
        if (s.length === 1) return s[0];
        Ext.msg('Alerta', s.length ? 'Solo se puede seleccionar un registro para esta operación.' : 'No se seleccionó ningún registro', 'WARNING');
        return null;
    },
    open: function (url) { if (url) window.open(url, '_blank'); },
    tab: function (tab) { return Ext.direct('OnTabChange', [tab.id]).then(remoteLoad); },
    search: function () { var g = viewer.grid(); if (g) Ext.load(g, { start: 0 }); },
    pdf: function () { var id = viewer.one(); if (id) Ext.direct('GetPDF', [id]).then(viewer.open); },
    xml: function () { var id = viewer.one(); if (id) Ext.direct('GetDocumentOther', [id]).then(viewer.open); },
    validation: function () {
        var id = viewer.one();
        if (id) Ext.direct('HasValidationDocument', [id]).then(function (has) {
            if (has) window.open('Add/ResultValidation.aspx?guidDocument=' + id, '_blank');
            else Ext.msg('Resultado de validación', 'El documento no tiene resultado de validación.', 'INFO');
        });
    },
    exportGrid: function () { var g = viewer.grid(); Ext.direct('GetDocuments', [Ext.filters(g), g.dataset.sort, g.dataset.dir, 'csv']).then(viewer.open); },
    exportSelected: function () { Ext.direct('GetDocumentsSelected').then(viewer.open); },
    files: function (option) { Ext.direct('GetDocumentsSelectedDoctosDigitales', [option]).then(viewer.open); },
    remove: function () {
        Ext.direct('ValidateDeleteDocuments').then(function (linked) {
            Ext.msg('Eliminar documentos', (linked.length ? linked.length + ' de los documentos tienen asociaciones. ' : '') + '¿Desea eliminar los documentos seleccionados?',
                'QUESTION', [{ Text: 'Sí', Handler: "Ext.direct('DeleteDocuments', [false, []])" }, { Text: 'No' }]);
        });
    }
};

function remoteLoad() { var g = viewer.grid(); if (g) Ext.load(g); }
function DoYes() { Ext.direct('AssociatedNoQuestion'); }
function DoNo() { Ext.unmask(); }
function bodyunmask() { Ext.unmask(); }
