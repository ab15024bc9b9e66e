using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using MiraRio.Functions.Tests;
using Saci.Server;
using Xunit;

namespace MiraRio.Dialogs.Tests
{
    /// <summary>
    /// Excel (the host) with the add-in started over the storage stand-in (sample data, free loopback port) and the
    /// accounting SDK stand-in: its settings make the accounting model of ctMiraRio active, so that the add-in signs in
    /// to the SDK as the README says a user does. Dialogs open as the ribbon's handlers open them, on DISPLAY.
    /// </summary>
    public sealed class Excel : IDisposable
    {
        // The add-in alone (AddIn, linked from the functions' tests); its settings: one line, ctMiraRio's accounting model.
        readonly AddIn addIn = new AddIn("3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c|CMR180512KT3|ctMiraRio|C:\\Compac\\Empresas\\ctMiraRio|SistemaContableComercial CONTABILIDAD BANCOS|SUPERVISOR\n");
        public Host Host => addIn.Host;

        public Worksheet Sheet => (Worksheet)Host.Application.ActiveSheet;

        /// <summary>The rows written from the cell, as "a|b" texts, down to the first empty row.</summary>
        public string[] Rows(string from, int columns)
        {
            var rows = new List<string>();
            for (Range row = Sheet.Range[from]; row.Value != null; row = row.Offset[1, 0])
                rows.Add(string.Join("|", Enumerable.Range(0, columns).Select(c => Convert.ToString(((Range)row.Offset[0, c]).Value, CultureInfo.InvariantCulture))));
            return rows.ToArray();
        }

        /// <summary>
        /// Opens the dialog over the active sheet and cell as the ribbon's handler does (ShowDialog), sets its controls
        /// once it is shown and presses Aceptar. Gives the captions of the message boxes shown, which are closed; after
        /// one the dialog, left open for another try, is closed too. The dialog is then disposed with the boxes it owns
        /// (under Mono a dialog finalized at unload with a box it owns fails).
        /// </summary>
        public List<string> Open(Form dialog, Action<Form> fill)
        {
            dynamic d = dialog;
            d.FormBorderStyle = FormBorderStyle.FixedDialog;
            d.StartPosition = FormStartPosition.CenterScreen;
            d.F3Worksheet = Sheet;
            d.F3Cell = Host.Application.ActiveCell;
            dialog.Shown += (s, e) => { fill(dialog); Find<Button>(dialog, "btnAceptar").PerformClick(); };
            try { return Messages(() => dialog.ShowDialog(new NativeWindow()), dialog); }
            finally { dialog.Dispose(); }
        }

        /// <summary>
        /// Runs the action, closing each message box it shows (and then the dialog, if one is given). A box that a worker
        /// thread shows, off the thread of the action (the dialog's), is named so.
        /// </summary>
        public static List<string> Messages(Action action, Form dialog = null)
        {
            var captions = new List<string>();
            bool done = false;
            int ui = Thread.CurrentThread.ManagedThreadId;
            var watcher = new Thread(() =>
            {
                while (!done)
                {
                    Thread.Sleep(100);
                    var box = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated);
                    if (box == null) continue;
                    lock (captions) captions.Add(Caption(box, ui));
                    box.Invoke((Action)box.Close);
                    if (dialog != null) dialog.Invoke((Action)dialog.Close);
                }
            });
            watcher.Start();
            try { action(); }
            finally { done = true; watcher.Join(); }
            return captions;
        }

        static string Caption(Form box, int ui) =>
            box.Text + ((int)box.Invoke((Func<int>)(() => Thread.CurrentThread.ManagedThreadId)) == ui ? "" : " (worker thread)");

        /// <summary>
        /// Presses a ribbon button on the host. Gives the caption of each window that opens: the dialog of the button's
        /// handler, filled (once it is shown) and accepted (or closed when there is no fill), and each message box,
        /// closed (and then the dialog too), as Messages names it. The windows are then disposed, as Open does.
        /// </summary>
        public List<string> Press(string button, Action<Form> fill = null)
        {
            var captions = new List<string>();
            bool done = false;
            int ui = Thread.CurrentThread.ManagedThreadId;
            var seen = new HashSet<Form>();
            var watcher = new Thread(() =>
            {
                while (!done)
                {
                    Thread.Sleep(300);
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated && f.Visible && seen.Add(f)).ToList())
                    {
                        bool box = form.GetType().Name == "MessageBoxForm";
                        captions.Add(box ? Caption(form, ui) : form.Text);
                        form.Invoke((Action)(() => { if (box || fill == null) form.Close(); else { fill(form); Find<Button>(form, "btnAceptar").PerformClick(); } }));
                        foreach (var dialog in seen.Where(f => box && f != form && f.Visible))
                            try { dialog.BeginInvoke((Action)dialog.Close); } catch (InvalidOperationException) { }
                    }
                }
            });
            watcher.Start();
            try { Host.Execute("press " + button); }
            finally { done = true; watcher.Join(); foreach (var form in seen) form.Dispose(); }
            return captions;
        }

        /// <summary>Runs the action with the storage server stopped, then starts it again on its port.</summary>
        public List<string> WithoutServer(Func<List<string>> action)
        {
            var field = typeof(AddIn).GetField("server", BindingFlags.NonPublic | BindingFlags.Instance);
            var server = (SaciHttpServer)field.GetValue(addIn);
            server.Dispose();
            try { return action(); }
            finally { field.SetValue(addIn, new SaciHttpServer(addIn.Data, server.Port)); }
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).First();

        public void Dispose() => addIn.Dispose();
    }

    [CollectionDefinition("Excel")]
    public class ExcelCollection : ICollectionFixture<Excel> { }
}
