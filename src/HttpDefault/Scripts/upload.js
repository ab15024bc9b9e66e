// Scripts of the upload pages (AddUpload, AddUploadIssued): the files and metadata posted to the page, the upload
// queue's progress and result (AjaxServices.aspx: FileUploadProgress, FileUploadOut, GetResponseMessageQueue,
// ThereIsLog, GetLastResponseMessageQueue) and the result sent by mail (SendDetailMail).
var upload = {
    byId: function (id) { return document.getElementById(id); },

    /// Before the postback: the server reads one file per form field, and the metadata from the fields Referencia,
    /// Observaciones, Responsable and Proceso.
    /// Observaciones goes without the whitespace that Mono renders around a multi-line text box's text.
    prepare: function () {
        var input = document.querySelector('input[type=file]');
        if (!input.files.length) { SACI.ShowAlert('Seleccione los archivos XML a cargar.', 'Carga de documentos'); return false; }
        var files = Array.prototype.slice.call(input.files);
        files.forEach(function (f, i) {
            var one = new DataTransfer(), field = input;
            one.items.add(f);
            if (i > 0) {
                field = document.createElement('input');
                field.type = 'file';
                field.name = input.name + '_' + i;
                field.hidden = true;
                input.form.appendChild(field);
            }
            field.files = one.files;
        });
        var value = function (id) { var e = upload.byId(id); return e ? e.value : ''; };
        [['Referencia', value('txtReferencia')], ['Observaciones', value('txtObservaciones').trim()], ['Responsable', value('txtRespo') || value('cbResponsable')], ['Proceso', value('cbProceso')]]
            .forEach(function (p) { if (upload.byId(p[0])) upload.byId(p[0]).value = p[1]; });
        upload.byId('processing').style.display = 'block';
        return true;
    },

    /// Shows the queue's progress until it ends, then its result.
    progress: function (queue) {
        upload.byId('progress').style.display = 'block';
        SACI.call('AjaxServices.aspx/FileUploadProgress', { guidQueue: queue }, function (d) {
            var r = JSON.parse(d);
            if (r.ObError) return SACI.ShowAlert(r.ObError, 'Carga de documentos');
            upload.byId('bar').style.width = r.Result.Percentage + '%';
            upload.byId('bar').textContent = r.Result.Percentage + '%';
            upload.byId('progressMessage').textContent = r.Result.Message;
            if (r.Result.Percentage < 100) setTimeout(function () { upload.progress(queue); }, 500);
            else upload.result(queue);
        });
    },

    result: function (queue) {
        SACI.call('AjaxServices.aspx/FileUploadOut', { guidQue: queue }, function (d) { upload.byId('progressMessage').textContent = JSON.parse(d).Result; });
        SACI.call('AjaxServices.aspx/GetResponseMessageQueue', { guidQueue: queue }, upload.table);
    },

    /// The documents' results as a table; each stored document links to its validation result.
    table: function (d) {
        var r = JSON.parse(d);
        if (r.ObError) return SACI.ShowAlert(r.ObError, 'Carga de documentos');
        var t = SACI.el('table', null, 'table'), head = t.insertRow();
        ['Archivo', 'UUID', 'Resultado'].forEach(function (h) { head.appendChild(SACI.el('th', h)); });
        r.Result.forEach(function (v) {
            var row = t.insertRow();
            row.insertCell().textContent = v.FileName;
            var cell = row.insertCell();
            if (v.UUID) {
                var a = SACI.el('a', v.UUID);
                a.href = '../Add/ResultValidation.aspx?guidDocument=' + v.UUID;
                a.target = '_blank';
                cell.appendChild(a);
            }
            row.insertCell().textContent = v.Result;
            row.className = v.UUID ? 'ok' : 'error';
        });
        var box = upload.byId('result');
        box.innerHTML = '';
        box.appendChild(t);
        upload.byId('mail').style.display = 'block';
    },

    /// Offers the result of the session's last upload.
    last: function () {
        SACI.call('AjaxServices.aspx/ThereIsLog', {}, function (d) {
            if (JSON.parse(d).Result === true) upload.byId('lastLog').style.display = 'inline';
        });
    },

    showLast: function () { SACI.call('AjaxServices.aspx/GetLastResponseMessageQueue', {}, upload.table); },

    mail: function () {
        var v = function (id) { return upload.byId(id).value; };
        SACI.call('AjaxServices.aspx/SendDetailMail', {
            strHtml: upload.byId('result').innerHTML,
            infoMail: { From: v('mailFrom'), To: v('mailTo'), Title: v('mailTitle'), Message: v('mailMessage'), Password: v('mailPassword') }
        }, function () { SACI.ShowAlert('Se envió el detalle de la carga a ' + v('mailTo') + '.', 'Correo'); });
    }
};

/// Called by the page after the postback with the upload's AjaxResult (ObError, or the queue in Result).
function fnPreCallProgress(json) {
    var r = JSON.parse(json);
    if (r.ObError) SACI.ShowAlert(r.ObError, 'Carga de documentos');
    else upload.progress(r.Result);
}
