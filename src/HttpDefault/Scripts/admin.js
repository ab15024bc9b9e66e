// Scripts of the administration pages (Admin, AdminCustomView, ReceptionValidations): the components' settings
// (AjaxServices.aspx: LoadComponents, LoadConfig, SaveConfig, LoadConfigSec, SaveConfigSec) and the mail
// configurations (LoadConfigEmail, SaveEmailConfig).
var admin = {
    fnLoadComponents: function () {
        SACI.call('AjaxServices.aspx/LoadComponents', {}, function (d) {
            var ul = document.getElementById('components');
            ul.innerHTML = '';
            JSON.parse(d).forEach(function (m) { ul.appendChild(SACI.menuItem(m)); });
        });
    },

    /// A form of settings (SaveItem: Id, Label, Section, Value, IsReadOnly, LabelDescription); save gets them changed.
    fnForm: function (title, items, save) {
        var box = document.getElementById('config'), t = SACI.el('table', null, 'table');
        box.innerHTML = '';
        box.appendChild(SACI.el('h2', title));
        if (!items.length) box.appendChild(SACI.el('p', 'El componente no tiene valores de configuración.'));
        items.forEach(function (item) {
            var row = t.insertRow(), input = SACI.el('input');
            row.insertCell().appendChild(SACI.el('label', item.Label));
            input.value = item.Value || '';
            input.readOnly = item.IsReadOnly;
            input.id = item.Id;
            input.onchange = function () { item.Value = input.value; };
            row.insertCell().appendChild(input);
            row.insertCell().textContent = item.LabelDescription || '';
        });
        box.appendChild(t);
        var b = SACI.el('button', 'Guardar', 'btn');
        b.type = 'button';
        b.onclick = function () { save(items); };
        if (items.length) box.appendChild(b);
    },

    fnLoadConfig: function (name, title) {
        SACI.call('AjaxServices.aspx/LoadConfig', { configName: name }, function (d) {
            admin.fnForm(title || name, JSON.parse(d), function (items) {
                SACI.call('AjaxServices.aspx/SaveConfig', { configName: name, jsonSave: JSON.stringify(items) }, function (s) {
                    var r = JSON.parse(s);
                    if (r.ObError) SACI.ShowAlert(r.ObError, 'Configuración');
                    else SACI.ShowAlert('Se guardó la configuración de ' + r.Result.Title + '.', 'Configuración');
                });
            });
        });
    },

    fnLoadConfigSec: function (name, section, title) {
        SACI.call('AjaxServices.aspx/LoadConfigSec', { configName: name, section: section }, function (d) {
            admin.fnForm(title, JSON.parse(d), function (items) {
                SACI.call('AjaxServices.aspx/SaveConfigSec', { configName: name, jsonSave: JSON.stringify(items), section: section }, function () {
                    SACI.ShowAlert('Se guardó la configuración.', title);
                });
            });
        });
    },

    mailFields: ['servername', 'smtp', 'port', 'username', 'password'],

    /// One form per mail configuration and one for a new one; each saves (Create) or deletes its configuration.
    fnLoadConfigEmail: function () {
        SACI.call('AjaxServices.aspx/LoadConfigEmail', {}, function (d) {
            var box = document.getElementById('config');
            box.innerHTML = '';
            box.appendChild(SACI.el('h2', 'Configuración de correo'));
            JSON.parse(d).concat([{ mailService: 'Smtp', port: '25', isNew: true }]).forEach(function (c) {
                var t = SACI.el('table', null, 'table mail'), service = SACI.el('select');
                ['Exchange', 'Smtp'].forEach(function (s) { var o = SACI.el('option', s); o.selected = c.mailService === s; service.appendChild(o); });
                t.insertRow().appendChild(SACI.el('th', c.isNew ? 'Nueva configuración' : c.mailService));
                var row = t.insertRow();
                row.insertCell().textContent = 'mailService';
                row.insertCell().appendChild(service);
                var inputs = {};
                admin.mailFields.concat(['enableSSL', 'implicitSSL']).forEach(function (f) {
                    var r = t.insertRow(), i = SACI.el('input');
                    r.insertCell().textContent = f;
                    if (f === 'password') i.type = 'password';
                    if (f.indexOf('SSL') > 0) { i.type = 'checkbox'; i.checked = c[f]; } else i.value = c[f] || '';
                    inputs[f] = i;
                    r.insertCell().appendChild(i);
                });
                var send = function (type) {
                    var item = { mailService: service.value, enableSSL: inputs.enableSSL.checked, implicitSSL: inputs.implicitSSL.checked };
                    admin.mailFields.forEach(function (f) { item[f] = inputs[f].value; });
                    SACI.call('AjaxServices.aspx/SaveEmailConfig', { configSavetype: type, jsonSave: JSON.stringify(item) }, admin.fnLoadConfigEmail);
                };
                var bar = t.insertRow().insertCell(), save = SACI.el('button', 'Guardar', 'btn'), del = SACI.el('button', 'Eliminar', 'btn');
                save.type = del.type = 'button';
                save.onclick = function () { send('Create'); };
                del.onclick = function () { send('Delete'); };
                bar.appendChild(save);
                if (!c.isNew) bar.appendChild(del);
                box.appendChild(t);
            });
        });
    }
};
