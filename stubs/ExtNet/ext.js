// Stand-in for the Ext.NET 1.x client library (stubs/ExtNet; the ResourceManager writes it into the page): direct
// methods, direct events and store refreshes posted with the page's form, their answers applied (controls rendered
// again, scripts run); message boxes, tabs, windows, grid paging, sorting, selection and column filters.
document.head.insertAdjacentHTML('beforeend', '<style>.x-window{position:fixed;left:0;top:0;right:0;bottom:0;background:rgba(0,0,0,.3);z-index:10}'
    + '.x-window>div{background:#fff;margin:6vh auto;width:90%;max-width:980px;max-height:80vh;overflow:auto;padding:8px;border:1px solid #888}'
    + '.x-msg>div{max-width:440px}.x-title{display:block;margin:4px 0}.x-window .x-title button{float:right}'
    + '.x-tabstrip button.on{font-weight:bold}.x-gridpanel table{border-collapse:collapse;margin:4px 0}'
    + '.x-gridpanel td,.x-gridpanel th{border:1px solid #ccc;padding:2px 4px;font-size:12px}.x-gridpanel th{cursor:pointer;background:#eee}'
    + '.x-filters>*,.x-toolbar>*,.x-compositefield>*,.x-formpanel>*,.x-menu{display:inline-block;margin:2px 4px 2px 0}</style>');

var Ext = {
    queue: Promise.resolve(),
    onReady: function (f) { if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', f); else f(); },
    el: function (id) { return typeof id === 'string' ? document.getElementById(id) : id; },
    all: function (el, sel) { return Array.prototype.slice.call(el.querySelectorAll(sel)); },

    /// Posts a request with the page's form, one at a time; resolves with its result once the answer is applied (not on an error).
    post: function (arg) {
        var run = function () {
            var data = new FormData(document.forms[0]);
            data.set('__EVENTTARGET', Ext.rm);
            data.set('__EVENTARGUMENT', JSON.stringify(arg));
            return fetch(location.href, { method: 'POST', body: data, credentials: 'same-origin' }).then(function (r) { return r.text(); }).then(function (t) {
                var j;
                try { j = JSON.parse(t); } catch (e) { j = { error: t.replace(/<[^>]*>/g, ' ').replace(/\s+/g, ' ').trim().slice(0, 400) }; }
                return Ext.apply(j, arg);
            });
        };
        var answer = Ext.queue.then(run, run);
        Ext.queue = answer.catch(function () { });
        return answer.catch(function () { return new Promise(function () { }); });
    },

    apply: function (j, arg) {
        var ids = Object.keys(j.html || {});
        ids.forEach(function (id) { var e = Ext.el(id); if (e) e.outerHTML = j.html[id]; });
        if (j.script) (0, eval)(j.script);
        if (arg.type !== 'refresh') ids.forEach(function (id) { Ext.autoLoad(Ext.el(id)); });
        if (j.error != null) { Ext.msg('Error', j.error, 'ERROR'); throw new Error(j.error); }
        return j.result;
    },

    /// Calls a direct method of the page, or 'Control.Method' of a user control.
    direct: function (name, args) { return Ext.post({ type: 'method', name: name, args: args || [] }); },

    run: function (el, code, tab) { return code ? new Function('tab', code).call(el, tab) : undefined; },
    json: function (o) { Object.keys(o).forEach(function (k) { if (typeof o[k] !== 'string') o[k] = JSON.stringify(o[k]); }); return o; },

    /// A button: its handler, then its direct event with its ExtraParams.
    click: function (b) {
        if (Ext.run(b, b.getAttribute('data-handler')) === false || !b.getAttribute('data-direct')) return;
        return Ext.post({ type: 'event', target: b.getAttribute('data-direct'), extra: Ext.json(Ext.run(b, 'return (' + b.getAttribute('data-params') + ');') || {}) });
    },

    /// Loads a grid's store: its base parameters, paging and sort (over changes them).
    load: function (grid, over) {
        var g = Ext.el(grid), d = g.dataset, o = over || {};
        var arg = { type: 'refresh', target: d.store, start: +d.start || 0, limit: +d.limit || 0, sort: d.sort || '', dir: d.dir || '' };
        Object.keys(o).forEach(function (k) { arg[k] = o[k]; });
        arg.params = Ext.json(Ext.run(g, 'return (' + d.params + ');') || {});
        return Ext.post(arg);
    },
    page: function (b, step) {
        var g = b.closest('.x-gridpanel'), limit = +g.dataset.limit || 50;
        return Ext.load(g, { start: Math.max(0, (+g.dataset.start || 0) + step * limit) });
    },
    sort: function (th, key) {
        var g = th.closest('.x-gridpanel');
        return Ext.load(g, { start: 0, sort: key, dir: g.dataset.sort === key && g.dataset.dir === 'ASC' ? 'DESC' : 'ASC' });
    },
    setLimit: function (grid, n) { var g = Ext.el(grid); g.dataset.limit = n; return Ext.load(g, { start: 0 }); },
    checkAll: function (cb) { Ext.all(cb.closest('table'), 'td input[type=checkbox]').forEach(function (c) { c.checked = cb.checked; }); },
    checked: function (grid) { return Ext.all(Ext.el(grid), 'td input[type=checkbox]:checked'); },
    /// The record IDs, or the records, of a grid's checked rows.
    selected: function (grid) { return Ext.checked(grid).map(function (c) { return c.value; }); },
    rows: function (grid) { return Ext.checked(grid).map(function (c) { return JSON.parse(c.closest('tr').dataset.rec); }); },
    /// A grid's column filters as [{Filter, Value}] (JSON), from its filter row.
    filters: function (grid) {
        return JSON.stringify(Ext.all(Ext.el(grid), '.x-filters [data-filter]').map(function (f) { return { Filter: f.dataset.filter, Value: Ext.val(f) }; })
            .filter(function (f) { return f.Value; }));
    },
    clearFilters: function (grid) { Ext.all(Ext.el(grid), '.x-filters input, .x-filters select').forEach(function (i) { i.value = ''; }); },
    val: function (id) {
        var e = Ext.el(id), i = e && (e.matches('input,select') ? e : e.querySelector('input,select'));
        return i ? (i.type === 'checkbox' ? i.checked : i.value) : e ? e.textContent : null;
    },

    /// Shows a tab of a tab panel and runs the panel's tab change handler (tab: the panel).
    tab: function (b) {
        var tabs = b.parentNode.parentNode;
        Ext.all(b.parentNode, 'button').forEach(function (x) { x.className = x === b ? 'on' : ''; });
        Ext.all(tabs, ':scope > .x-tab').forEach(function (x) { x.style.display = x.firstElementChild.id === b.dataset.tab ? '' : 'none'; });
        return Ext.run(tabs, tabs.dataset.tabchange, Ext.el(b.dataset.tab));
    },
    setTab: function (id) { var b = document.querySelector('[data-tab="' + id + '"]'); if (b) Ext.tab(b); },
    activeTab: function (tabs) { var b = Ext.el(tabs).querySelector(':scope > .x-tabstrip .on'); return b ? Ext.el(b.dataset.tab) : null; },
    hide: function (id) { Ext.el(id).style.display = 'none'; },

    /// A message box; buttons [{Text, Handler}] (an OK button when none).
    msg: function (title, message, icon, buttons) {
        var w = document.createElement('div');
        w.className = 'x-window x-msg ' + (icon || '');
        w.innerHTML = '<div><b class="x-title"></b><p></p><span></span></div>';
        w.querySelector('b').textContent = title || '';
        w.querySelector('p').textContent = message || '';
        (buttons || [{ Text: 'Aceptar' }]).forEach(function (c) {
            var b = document.createElement('button');
            b.type = 'button';
            b.textContent = c.Text;
            b.onclick = function () { w.remove(); if (c.Handler) (0, eval)(c.Handler); };
            w.querySelector('span').appendChild(b);
        });
        document.body.appendChild(w);
    },
    /// Hides the library's load mask: none is shown here.
    unmask: function () { },
    focus: function (id) { var e = Ext.el(id), i = e && (e.querySelector('input,select') || e); if (i) i.focus(); },

    /// Loads the visible grids whose store loads by itself, in el.
    autoLoad: function (el) {
        if (!el) return;
        Ext.all(el, '.x-gridpanel[data-autoload]').concat(el.matches('.x-gridpanel[data-autoload]') ? [el] : [])
            .forEach(function (g) { if (g.offsetParent) Ext.load(g); });
    },
    /// When the page is ready: each tab panel's handler for its active tab, then the grids that load by themselves.
    start: function () {
        Ext.all(document, '.x-tabpanel[data-tabchange]').forEach(function (t) { var p = Ext.activeTab(t); if (p) Ext.run(t, t.dataset.tabchange, p); });
        Ext.autoLoad(document.body);
    }
};
