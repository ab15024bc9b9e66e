// Scripts of every page: page method calls, dialogs, the main menu (AjaxServices.aspx/GetMainMenu), the company
// choice (GetCompanies, NeedUpdateCompanies, showSQLDialog, UpdateCompanies, ReadStatusUpdateCompanies, SetCompany)
// and the session (site.LogOut, site.CloseApp).
var SACI = {
    ajax: 'AjaxServices.aspx',

    /// Calls a page method (page.aspx/Method) with its arguments as JSON; ok gets its result, fail (else an alert) the error.
    call: function (url, args, ok, fail) {
        fetch(url, { method: 'POST', credentials: 'same-origin', headers: { 'Content-Type': 'application/json; charset=utf-8' }, body: JSON.stringify(args || {}) })
            .then(function (r) {
                return r.text().then(function (t) {
                    var j; try { j = JSON.parse(t); } catch (e) { throw new Error(r.ok ? t : r.status + ' ' + r.statusText); }
                    if (!r.ok) throw new Error(j.Message || r.statusText);
                    return j.d;
                });
            })
            .then(ok || function () { }, function (e) { (fail || SACI.ShowAlert)(e.message, 'Ocurrió un problema'); });
    },

    el: function (tag, text, cls) {
        var e = document.createElement(tag);
        if (text != null) e.textContent = text;
        if (cls) e.className = cls;
        return e;
    },

    /// A modal dialog with a title, content and buttons [{ text, click }]; closable adds a close button.
    dialog: function (title, content, buttons, closable) {
        var back = SACI.el('div', null, 'modal-back'), box = SACI.el('div', null, 'modal');
        box.appendChild(SACI.el('h3', title));
        box.appendChild(typeof content === 'string' ? SACI.el('p', content) : content);
        var bar = SACI.el('div', null, 'modal-buttons');
        (buttons || []).concat(closable ? [{ text: 'Cerrar' }] : []).forEach(function (b) {
            var btn = SACI.el('button', b.text, 'btn');
            btn.type = 'button';
            btn.onclick = function () { if (!b.click || b.click() !== false) document.body.removeChild(back); };
            bar.appendChild(btn);
        });
        box.appendChild(bar);
        back.appendChild(box);
        document.body.appendChild(back);
        return back;
    },

    ShowAlert: function (message, title) { SACI.dialog(title || 'Aviso', message, [{ text: 'Aceptar' }]); },

    /// Loads the main menu of the page (SACI.menuName) into #mainMenu.
    menu: function () {
        SACI.call(SACI.ajax + '/GetMainMenu', { menuName: SACI.menuName, extraParams: '{"Redirect":true}' }, function (d) {
            var ul = document.getElementById('mainMenu');
            ul.innerHTML = '';
            JSON.parse(d).forEach(function (m) { ul.appendChild(SACI.menuItem(m)); });
        });
    },

    menuItem: function (m) {
        var li = SACI.el('li', null, (m.ExtraCls || '') + (m.IsActive ? ' active' : '') + (m.SubMenu ? ' dropdown' : ''));
        var a = SACI.el('a', m.Title, m.IconCls);
        if (m.Url && m.Url !== '#') a.href = m.Url;
        if (m.JSFunction) a.onclick = function () { new Function(m.JSFunction)(); return false; };
        li.appendChild(a);
        if (m.SubMenu) {
            var ul = SACI.el('ul');
            m.SubMenu.forEach(function (s) { ul.appendChild(SACI.menuItem(s)); });
            li.appendChild(ul);
        }
        return li;
    },

    Site: {
        /// Lists the companies to choose one; redirect reloads the page once chosen; required gives no way to close the list.
        OpenCompany: function (redirect, title, required) {
            SACI.call(SACI.ajax + '/GetCompanies', {}, function (d) {
                var list = SACI.el('div', null, 'companies'), dlg;
                JSON.parse(d).forEach(function (c) {
                    var b = SACI.el('button', c.Name + ' (' + c.RFC + ')', 'btn company');
                    b.type = 'button';
                    b.onclick = function () { SACI.Site.choose(c.AdminPAQID, redirect, dlg); };
                    list.appendChild(b);
                });
                dlg = SACI.dialog(title || 'Seleccionar Empresa', list, [], !required);
            });
        },

        /// Converts the company's index first when it needs it, then selects the company.
        choose: function (guid, redirect, dlg) {
            SACI.call(SACI.ajax + '/NeedUpdateCompanies', { guidindex: guid }, function (need) {
                if (need !== '1') return SACI.Site.select(guid, redirect, dlg);
                SACI.call(SACI.ajax + '/showSQLDialog', { guidindex: guid }, function (kind) {
                    SACI.dialog('Conversión del almacén', 'El almacén de la empresa (' + kind + ') es de una versión anterior y debe convertirse antes de abrirla.',
                        [{ text: 'Convertir', click: function () { SACI.call(SACI.ajax + '/UpdateCompanies', { guidindex: guid }, function () { SACI.Site.wait(guid, redirect, dlg); }); } }], true);
                });
            });
        },

        wait: function (guid, redirect, dlg) {
            SACI.call(SACI.ajax + '/ReadStatusUpdateCompanies', { guidindex: guid }, function (status) {
                if (status === 'Terminado') SACI.Site.select(guid, redirect, dlg);
                else setTimeout(function () { SACI.Site.wait(guid, redirect, dlg); }, 1000);
            });
        },

        select: function (guid, redirect, dlg) {
            SACI.call(SACI.ajax + '/SetCompany', { companyGuid: guid }, function (message) {
                if (dlg && dlg.parentNode) dlg.parentNode.removeChild(dlg);
                if (redirect) location.href = location.pathname + location.search;
                else { SACI.menu(); SACI.ShowAlert(message, 'Empresa'); }
            });
        }
    }
};

var site = {
    LogOut: function () { location.href = 'Logout.aspx'; },
    CloseApp: function () { window.close(); }
};

/// Keeps the page's content from use until a company is chosen.
function disableBody() { document.body.className += ' disabled'; }

/// $(document).ready(f), the one jQuery call that the pages' code-behind writes.
function $() { return { ready: function (f) { if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', f); else f(); } }; }
