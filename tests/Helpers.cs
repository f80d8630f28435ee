/*
 * Shared fixtures for the add-in tests. Dialogs answers the modal forms a command opens, from a
 * timer that ticks inside their message loops. Service runs the web service as a local process on
 * a free port. AddInTest starts Word, connects the add-in with one document open, and gives
 * helpers to drive the menu. ServiceTest adds a running Service. Parallel test runs are turned off
 * because every test shares the static Connect state, Application.OpenForms and the files in
 * InstallDir.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Extensibility;
using LorriLia.Tools.Utility;
using Xunit;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorriLia.WordAddIn.Tests
{
    /// <summary>
    /// Answers the dialogs a job opens, from a Windows Forms timer, as a user would: each step waits
    /// for its form (by Name; "MessageBox" for a message box) and acts on it. Every message box's text
    /// is kept in Messages; one that no step waits for is closed with OK.
    /// </summary>
    internal class Dialogs : IDisposable
    {
        /// <summary>
        /// A FIFO of form names and actions, of which only the head is ever matched.
        /// </summary>
        private readonly Queue<KeyValuePair<string, Action<Form>>> _steps = new Queue<KeyValuePair<string, Action<Form>>>();
        /// <summary>
        /// Forms whose step action is still running, left out of each tick so that a step is not
        /// started twice and a form that is being worked on is never closed automatically.
        /// </summary>
        private readonly HashSet<Form> _busy = new HashSet<Form>();
        /// <summary>
        /// Message boxes whose text has already been recorded, so that a box that stays open across
        /// several ticks is counted once.
        /// </summary>
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        /// <summary>
        /// Records when each unanswered modal form was first noticed, for the 20-second limit.
        /// </summary>
        private readonly Dictionary<Form, DateTime> _shown = new Dictionary<Form, DateTime>();
        private readonly Timer _timer = new Timer();
        public readonly List<string> Messages = new List<string>();

        public Dialogs()
        {
            // A Windows Forms timer ticks on the UI thread whenever a message loop pumps,
            // including a modal dialog's loop. That is how answers arrive while a menu Execute
            // call is blocked.
            _timer.Interval = 50;
            _timer.Tick += OnTick;
            _timer.Start();
        }

        public Dialogs Then(string formName, Action<Form> act)
        {
            _steps.Enqueue(new KeyValuePair<string, Action<Form>>(formName, act));
            return this;
        }

        public bool Done
        {
            get { return _steps.Count == 0; }
        }

        private void OnTick(object sender, EventArgs e)
        {
            // The snapshot with ToList matters, because the actions can open or close forms while
            // the loop runs.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_busy.Contains(f)).ToList())
            {
                bool messageBox = form.GetType().Name == "MessageBoxForm";
                // HashSet.Add returns false for a box that has already been seen, so that box is
                // skipped on this tick.
                if (messageBox && !_seen.Add(form))
                    continue;
                if (messageBox)
                    Messages.Add(Text(form));
                // Only the queue head is compared. With the queue holding LogInDlg and then a
                // second LogInDlg, an error box that appears in between matches neither step, so
                // the branch below closes it with OK.
                if (_steps.Count > 0 && _steps.Peek().Key == (messageBox ? "MessageBox" : form.Name))
                {
                    // Run from the message loop, not the timer, so that the dialogs a step opens are
                    // answered too.
                    Action<Form> act = _steps.Dequeue().Value;
                    _busy.Add(form);
                    form.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            act(form);
                        }
                        finally
                        {
                            // The form is released even if the action throws, so later ticks can
                            // match it again.
                            _busy.Remove(form);
                        }
                    }));
                }
                else if (messageBox)
                    form.DialogResult = DialogResult.OK;
                else if (form.Modal && WaitedTooLong(form))
                {
                    // A dialog that no step waits for is closed, so that no test hangs.
                    Messages.Add("Unexpected " + form.Name);
                    // Cancelling returns control to the blocked caller, and the message above lets
                    // the assertion on Messages show what happened.
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private bool WaitedTooLong(Form form)
        {
            // The time is stored on the first call only, and later calls measure from it.
            if (!_shown.ContainsKey(form))
                _shown[form] = DateTime.Now;
            return DateTime.Now - _shown[form] > TimeSpan.FromSeconds(20);
        }

        public static string Text(Form messageBox)
        {
            // Reads the non-public msgbox_text field of the message box form by reflection.
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
        }

        public static T Control<T>(Form form, string name) where T : Control
        {
            // The search is recursive through child controls. Single throws when no control or
            // more than one has that name, and the cast throws on a control of another type.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Type(Form form, string textBox, string text)
        {
            Control<TextBox>(form, textBox).Text = text;
        }

        public static void Click(Form form, string button)
        {
            Control<Button>(form, button).PerformClick();
        }

        public void Dispose()
        {
            // Stopping the timer ends all answering, and any steps still queued are dropped.
            _timer.Dispose();
        }
    }

    /// <summary>
    /// The LorriLia web service stand-in, started for one test on a free port of this machine.
    /// </summary>
    public class Service : IDisposable
    {
        private readonly Process _process;
        public readonly string Url;

        public Service()
        {
            // Port 0 lets the system choose a free port. The listener is stopped right away so the
            // service can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string program = Path.GetFullPath(Path.Combine(Constants.GetSetupDir(),
                "../../stubs/LorriLiaService/bin/Debug/net10.0/LorriLiaService.dll"));
            // The service DLL is started directly under dotnet with that port.
            _process = Process.Start(new ProcessStartInfo("dotnet", "\"" + program + "\" --urls http://127.0.0.1:" + port) { UseShellExecute = false });
            Url = "http://127.0.0.1:" + port + "/lorrilia/service/web/driver.asmx";
            // Polls every 100 ms until a TCP connection succeeds. After 30 seconds the last
            // SocketException is rethrown.
            for (DateTime end = DateTime.Now.AddSeconds(30); ; System.Threading.Thread.Sleep(100))
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return;
                }
                catch (SocketException)
                {
                    if (DateTime.Now > end)
                        throw;
                }
            }
        }

        /// <summary>
        /// A client of the service of its own, logged in as the member.
        /// </summary>
        public OcWebServices.LorriLiaGeneric Client()
        {
            // Each client gets its own cookie container, so each one has a session separate from
            // the add-in's and from other clients'. The result of ValidateUser is not checked.
            OcWebServices.LorriLiaGeneric client = new OcWebServices.LorriLiaGeneric();
            client.Url = Url;
            client.CookieContainer = new CookieContainer();
            client.ValidateUser("ann@example.com", "spring");
            return client;
        }

        public void Dispose()
        {
            // Calling this a second time, after the process has already exited, only waits on it.
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>
    /// Word with the add-in connected as Word connects it, and one document open.
    /// </summary>
    public abstract class AddInTest : IDisposable
    {
        protected static readonly string InstallDir = Constants.GetSetupDir();
        protected readonly Word.Application Word;
        protected readonly Connect AddIn;
        internal readonly Dialogs Dialogs = new Dialogs();
        /// <summary>
        /// Passed by ref for every optional Word interop argument.
        /// </summary>
        protected object Missing = System.Type.Missing;

        protected AddInTest()
        {
            // Removing the saved defaults and the menu bar file means each test starts without
            // them.
            File.Delete(Path.Combine(InstallDir, "LorriLiaDefaults.xml"));
            File.Delete(Path.Combine(InstallDir, "MenuBar.xml"));
            Word = new Word.ApplicationClass();
            AddIn = new Connect();
            Array custom = new object[0];
            // The add-in is connected with the startup mode and with itself as the add-in
            // instance.
            AddIn.OnConnection(Word, ext_ConnectMode.ext_cm_Startup, AddIn, ref custom);
            // Every test therefore starts with one active document holding "Dear ".
            NewDocument("Dear ");
        }

        /// <summary>
        /// A new document with the given text; each «name» in it is inserted as a merge field.
        /// </summary>
        protected Word.Document NewDocument(string body)
        {
            Word.Document doc = Word.Documents.Add(ref Missing, ref Missing, ref Missing, ref Missing);
            // The capturing group keeps the delimiters in the split result. "Hello
            // «Contact_firstName»" becomes "Hello ", "«Contact_firstName»" and "", and each piece
            // is handled in order at the selection.
            foreach (string part in Regex.Split(body, "(«[^»]*»)"))
            {
                if (part.StartsWith("«"))
                    doc.MailMerge.Fields.Add(Word.Selection.Range, part.Trim('«', '»'));
                else
                    Word.Selection.Range.InsertAfter(part);
            }
            return doc;
        }

        protected static Form OpenForm(string name)
        {
            // Throws unless exactly one open form has that name.
            return Application.OpenForms.Cast<Form>().Single(form => form.Name == name);
        }

        protected static string[] Items(Form form, string listBox)
        {
            return Dialogs.Control<ListBox>(form, listBox).Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        protected static void SelectOrganization(Form form, string name)
        {
            ComboBox orgs = Dialogs.Control<ComboBox>(form, "cbOrg");
            // The combo box holds Org objects and one is matched by OrgName. Single throws when
            // the name is missing or appears twice.
            orgs.SelectedItem = orgs.Items.Cast<Org>().Single(org => org.OrgName == name);
        }

        protected Office.CommandBarPopup LorriLiaMenu
        {
            get
            {
                // The cast of a null result gives null when the popup is missing.
                return (Office.CommandBarPopup)Word.CommandBars.ActiveMenuBar.FindControl(
                    Office.MsoControlType.msoControlPopup, Missing, "LorriLiaMenu", true, true);
            }
        }

        protected Office.CommandBarButton MenuItem(string caption)
        {
            // Captions are compared exactly, including any & accelerator, as in "&Log Off".
            return LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().Single(item => item.Caption == caption);
        }

        /// <summary>
        /// Answers the next login dialog as the member, or with another password.
        /// </summary>
        protected void AnswerLogIn(string url, string password = "spring")
        {
            // This only queues the answer. It suits cases where something other than the login
            // menu item opens the dialog.
            Dialogs.Then("LogInDlg", dlg =>
            {
                Dialogs.Type(dlg, "tbUrl", url);
                Dialogs.Type(dlg, "tbEmailAddress", "ann@example.com");
                Dialogs.Type(dlg, "tbPassword", password);
                Dialogs.Click(dlg, "btnLogin");
            });
        }

        protected void LogIn(string url)
        {
            AnswerLogIn(url);
            // The answer is queued before Execute, because Execute blocks while the dialog is
            // open.
            MenuItem("&Login to LorriLia").Execute();
        }

        public virtual void Dispose()
        {
            Dialogs.Dispose();
            Connect.ShowMergeFieldsDlg(false);
        }
    }

    /// <summary>
    /// Word with the add-in, and the LorriLia web service stand-in running.
    /// </summary>
    public abstract class ServiceTest : AddInTest
    {
        /// <summary>
        /// Derived field initializers run before the base constructor, so the service is already up
        /// when Word and the add-in start.
        /// </summary>
        protected readonly Service Service = new Service();

        public override void Dispose()
        {
            // The dialog timer is stopped before the service process is killed.
            base.Dispose();
            Service.Dispose();
        }
    }
}
