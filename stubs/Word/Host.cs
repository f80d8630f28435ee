// Stand-in for Microsoft Word as the add-in's host: `Word.exe ADDIN.dll [document ...]` loads the
// add-in, connects it, opens the documents and shows one window with the menu bar (File with New
// and Close, then the command bar popups) and the active document's name and text. Nothing more:
// no editing, printing or formatting.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    internal class Host : Form
    {
        private readonly Application _app;
        private readonly MenuStrip _menu = new MenuStrip();
        private readonly TextBox _document = new TextBox();
        private readonly Label _name = new Label();

        [STAThread]
        private static void Main(string[] args)
        {
            Application app = new ApplicationClass();
            // Real Word finds COM add-ins through their registration; here the first type in the
            // given assembly that implements IDTExtensibility2 and carries ProgIdAttribute is
            // taken, and First throws if there is none.
            Type addInType = Assembly.LoadFrom(args[0]).GetTypes().First(t =>
                typeof(IDTExtensibility2).IsAssignableFrom(t) && t.IsDefined(typeof(ProgIdAttribute), false));
            IDTExtensibility2 addIn = (IDTExtensibility2)Activator.CreateInstance(addInType);
            Array custom = new object[0];
            addIn.OnConnection(app, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
            addIn.OnStartupComplete(ref custom);
            object missing = Type.Missing;
            foreach (string file in args.Skip(1))
            {
                object fileName = System.IO.Path.GetFullPath(file);
                app.Documents.Open(ref fileName, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            }
            Host window = new Host(app);
            window.FormClosed += (sender, e) =>
            {
                addIn.OnBeginShutdown(ref custom);
                addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                app.Quit(ref missing, ref missing, ref missing);
            };
            System.Windows.Forms.Application.Run(window);
        }

        private Host(Application app)
        {
            _app = app;
            Width = 800;
            Height = 600;
            _document.Multiline = true;
            _document.ReadOnly = true;
            _document.ScrollBars = ScrollBars.Both;
            _document.Dock = DockStyle.Fill;
            _name.Dock = DockStyle.Bottom;
            Controls.Add(_document);
            Controls.Add(_name);
            Controls.Add(_menu);
            MainMenuStrip = _menu;
            Timer timer = new Timer();
            timer.Interval = 500;
            timer.Tick += (sender, e) => ShowDocument();
            timer.Start();
            ShowMenu();
        }

        private void ShowMenu()
        {
            _menu.Items.Clear();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            object missing = Type.Missing;
            file.DropDownItems.Add("&New", null, (sender, e) => Run(() => _app.Documents.Add(ref missing, ref missing, ref missing, ref missing)));
            file.DropDownItems.Add("&Close", null, (sender, e) => Run(() => _app.ActiveDocument.Close(ref missing, ref missing, ref missing)));
            _menu.Items.Add(file);
            foreach (CommandBarControl control in _app.CommandBars.ActiveMenuBar.Controls)
                _menu.Items.Add(MenuItem(control));
            ShowDocument();
        }

        /// <summary>
        /// A popup's items are made again each time it opens, so their captions and Enabled state
        /// are the add-in's current ones.
        /// </summary>
        private ToolStripMenuItem MenuItem(CommandBarControl control)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(control.Caption);
            item.Enabled = control.Enabled;
            CommandBarPopup popup = control as CommandBarPopup;
            if (popup == null)
            {
                item.Click += (sender, e) => Run(((CommandBarButton)control).Execute);
                return item;
            }
            EventHandler showItems = (sender, e) =>
            {
                item.DropDownItems.Clear();
                foreach (CommandBarControl child in popup.Controls)
                    item.DropDownItems.Add(MenuItem(child));
            };
            showItems(item, EventArgs.Empty);
            item.DropDownOpening += showItems;
            return item;
        }

        /// <summary>
        /// As in Word, a failing command does not end the program.
        /// </summary>
        private void Run(Action command)
        {
            try
            {
                command();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            BeginInvoke((Action)ShowMenu);
        }

        private void ShowDocument()
        {
            string shown = string.Empty;
            Text = "Word";
            _name.Text = "No document open";
            if (_app.Documents.Count > 0)
            {
                _Document doc = _app.ActiveDocument;
                Text = doc.Name + " - Word";
                _name.Text = doc.FullName;
                shown = doc.Body + string.Concat(doc.Tables.List.Select(t =>
                    string.Concat(t.Cells.Select(row => "\n" + string.Join("\t", row)))));
            }
            shown = shown.Replace("\r\n", "\n").Replace("\n", "\r\n");
            if (_document.Text != shown)
            {
                _document.Text = shown;
                _document.Select(0, 0);
            }
        }
    }
}
