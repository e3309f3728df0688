// Shared test helpers (Dialogs helper's file; ToolTests.cs and FitTests.cs use them too):
//   TestHost.RunSta(() => { ... })          runs a WinForms test body on an STA thread (one at a time), rethrows its failure.
//   TestHost.Workspace("path", "text", ...) makes a temp workspace folder (schemas.txt "gauge=4.1" unless given,
//                                           featureclasses/Gauges.csv with X,Y,Name G1/G2 unless a feature class is given).
//   var (app, shell) = TestHost.Host(folder) the host's part: Application over the folder, the GIS, time series,
//                                           spreadsheet and Gauge Manager modules started, the Shell window.
//   TestHost.OnDialog(f => ...)             queues a handler for the next modal dialog on top (call on the STA thread,
//                                           before the action that opens it). A dialog comes "on top" when it opens, and
//                                           again when a dialog it opened closes. The handler fills the form and returns
//                                           true, or false when it is not the form it expects. A dialog on top that no
//                                           handler takes is answered Cancel/No/OK. Every dialog on top is logged in Seen.
//   TestHost.On<TForm>(f => ...)            the same for a dialog of that type (other dialogs on top are answered).
//   TestHost.Press(form, "OK")              clicks the form's button of that text or name (after the handler returns);
//   TestHost.Later(form, () => ...)         runs a step after the handler returns (steps run in the order given).
//   TestHost.TextOf(form)                   the form's caption, message and control texts, for asserts.
//   TestHost.Get<T>(obj, "_field") / Click(obj, "_button")   reach a view's controls as the user does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.SpreadsheetManager.Interfaces;
using Timer = System.Windows.Forms.Timer;
using HostApplication = LANNOLOR.Solutions.Generic.Application;

namespace LANNOLOR.Solutions.GaugeManager.Tests
{
    internal static class TestHost
    {
        #region Fields

        /// <summary>
        /// Held across start and join so only one STA body runs at a time, even when test threads
        /// overlap.
        /// </summary>
        private static readonly object _gate = new object();
        /// <summary>
        /// Per-thread state: each body runs on its own STA thread, and the Windows Forms timer
        /// ticks on the message loop of the thread that made it.
        /// </summary>
        [ThreadStatic] private static Queue<Func<Form, bool>> _handlers;
        [ThreadStatic] private static Form _top;
        [ThreadStatic] private static Timer _timer;
        [ThreadStatic] private static List<string> _seen;

        #endregion

        /// <summary>Texts of every modal dialog met on this thread, in order.</summary>
        public static List<string> Seen { get { return _seen ?? (_seen = new List<string>()); } }

        public static void RunSta(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                // Invariant culture keeps number and date texts the same on every machine.
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                try { body(); }
                catch (Exception e) { error = e; }
                finally
                {
                    // Cleanup runs even on failure, so no timer, handler or open form is left for
                    // the next body.
                    if (_timer != null) { _timer.Stop(); _timer.Dispose(); _timer = null; }
                    _handlers = null; _top = null; _seen = null;
                    foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive after a timed-out body.
            thread.IsBackground = true;
            lock (_gate)
            {
                thread.Start();
                // On timeout the body's thread is left running; only the waiting test fails.
                if (!thread.Join(TimeSpan.FromMinutes(2))) throw new TimeoutException("STA test body did not finish");
            }
            // ExceptionDispatchInfo keeps the body's own stack trace when its failure is rethrown
            // on the test thread.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static string Workspace(params string[] pathAndText)
        {
            string folder = Path.Combine(Path.GetTempPath(), "gm_" + Guid.NewGuid().ToString("N"));
            var files = new Dictionary<string, string>();
            files["schemas.txt"] = "gauge=4.1\n";
            // The default feature class is left out when any path (even index) names a feature
            // class; a given schemas.txt overwrites the default below.
            if (!pathAndText.Where((s, i) => i % 2 == 0).Any(p => p.StartsWith("featureclasses/")))
                files["featureclasses/Gauges.csv"] = "X,Y,Name\n10,20,G1\n30,40,G2\n";
            // A trailing path with no text is ignored.
            for (int i = 0; i + 1 < pathAndText.Length; i += 2) files[pathAndText[i]] = pathAndText[i + 1];
            foreach (var f in files)
            {
                string path = Path.Combine(folder, f.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, f.Value);
            }
            return folder;
        }

        public static (HostApplication app, Shell shell) Host(string folder)
        {
            var app = new HostApplication(new WorkspaceConnection(folder));
            app.Modules.Add(new GISModule());
            app.Modules.Add(new TimeSeriesModule());
            app.Modules.Add(new SpreadsheetModule());
            app.Modules.Add(new LANNOLOR.Solutions.GaugeManager.Business.Module());
            foreach (IModule m in app.Modules) m.StartUp(app);
            return (app, new Shell(app));
        }

        public static void OnDialog(Func<Form, bool> handler)
        {
            if (_handlers == null) _handlers = new Queue<Func<Form, bool>>();
            _handlers.Enqueue(handler);
            // One 50 ms polling timer per thread, made on the first handler.
            if (_timer == null)
            {
                _timer = new Timer { Interval = 50 };
                _timer.Tick += _Tick;
                _timer.Start();
            }
        }

        public static void On<TForm>(Action<TForm> fill) where TForm : Form
        {
            OnDialog(f =>
            {
                // Returning false leaves the handler queued and lets the dialog get the default
                // answer.
                if (!(f is TForm form)) return false;
                fill(form);
                return true;
            });
        }

        /// <summary>Handlers not yet used (0 once every expected dialog came).</summary>
        public static int Pending { get { return _handlers == null ? 0 : _handlers.Count; } }

        public static void Press(Form form, string text)
        {
            // "&" is dropped so mnemonic buttons match their plain text; First throws when no
            // button matches.
            Button button = All<Button>(form).First(b => b.Text.Replace("&", "") == text || b.Name == text);
            Later(form, button.PerformClick);
        }

        public static void Later(Form form, Action step)
        {
            // Posted, so the step runs after the handler and the current tick finish, in posting
            // order.
            form.BeginInvoke(step);
        }

        public static string TextOf(Form form)
        {
            FieldInfo msg = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return string.Join("\n", new[] { form.Text, msg == null ? null : (string)msg.GetValue(form) }
                .Concat(All<Control>(form).Select(c => c.Text)).Where(s => !string.IsNullOrEmpty(s)));
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t) yield return t;
                foreach (T inner in All<T>(c)) yield return inner;
            }
        }

        public static T Get<T>(object owner, string field)
        {
            // Private fields of base classes are only found by asking each base type in turn.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        /// <summary>Clicks a button or menu item held in a field, as the user would.</summary>
        public static void Click(object owner, string field)
        {
            object item = Get<object>(owner, field);
            if (item is ToolStripItem tsi) tsi.PerformClick();
            else ((Button)item).PerformClick();
        }

        private static void _Tick(object sender, EventArgs e)
        {
            // The last visible modal form in OpenForms is taken as the one on top.
            Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            // Same top as the last tick: already handled. When a nested dialog closes, its opener
            // becomes top again and is handled again.
            if (form == _top) return;
            _top = form;
            if (form == null) return;
            Seen.Add(TextOf(form));
            // Only the head handler is tried; if it declines, the dialog gets the default answer
            // and the handler waits for a later dialog.
            if (_handlers.Count > 0 && _handlers.Peek()(form))
            {
                _handlers.Dequeue();
                return;
            }
            // Cancel or No is preferred over OK; a form with none of them is closed with
            // DialogResult.Cancel.
            Button answer = All<Button>(form).FirstOrDefault(b => b.Text.Replace("&", "") == "Cancel" || b.Text.Replace("&", "") == "No")
                ?? All<Button>(form).FirstOrDefault(b => b.Text.Replace("&", "") == "OK");
            if (answer != null) form.BeginInvoke((Action)(() => answer.PerformClick()));
            else form.BeginInvoke((Action)(() => form.DialogResult = System.Windows.Forms.DialogResult.Cancel));
        }
    }
}
