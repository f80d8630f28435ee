// Stand-in for the Office command bars (Microsoft.Office.Core) and the add-in interface
// (Extensibility) that Word hands its add-ins. Word keeps menus in its Normal template: here the
// menu bar's permanent controls (added with Temporary false) are saved to MenuBar.xml beside this
// assembly when Word quits, if a permanent control was added or deleted, and loaded when it
// starts. A control added, or deleted, with Temporary true changes the running session only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10,
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        private static readonly string MenuFile =
            Path.Combine(Path.GetDirectoryName(typeof(CommandBars).Assembly.Location), "MenuBar.xml");

        internal bool Changed;

        internal CommandBars()
        {
            ActiveMenuBar = new CommandBar(this);
            if (File.Exists(MenuFile))
                Load(XElement.Load(MenuFile), ActiveMenuBar.Controls);
            Changed = false;
        }

        public CommandBar ActiveMenuBar { get; private set; }

        internal void Save()
        {
            if (Changed)
                Save(ActiveMenuBar.Controls, new XElement("menubar")).Save(MenuFile);
        }

        private static XElement Save(CommandBarControls controls, XElement saved)
        {
            foreach (CommandBarControl control in controls.List.Where(c => !c.Temporary))
            {
                XElement item = new XElement("control", new XAttribute("type", control.Type),
                    new XAttribute("caption", control.Caption), new XAttribute("tag", control.Tag));
                CommandBarPopup popup = control as CommandBarPopup;
                saved.Add(popup == null ? item : Save(popup.Controls, item));
            }
            return saved;
        }

        private static void Load(XElement saved, CommandBarControls controls)
        {
            foreach (XElement item in saved.Elements("control"))
            {
                CommandBarControl control = controls.Add(Enum.Parse(typeof(MsoControlType), (string)item.Attribute("type")),
                    Type.Missing, Type.Missing, Type.Missing, false);
                control.Caption = (string)item.Attribute("caption");
                control.Tag = (string)item.Attribute("tag");
                if (control is CommandBarPopup)
                    Load(item, ((CommandBarPopup)control).Controls);
            }
        }
    }

    public class CommandBar
    {
        internal CommandBar(CommandBars bars)
        {
            Controls = new CommandBarControls(bars);
        }

        public CommandBarControls Controls { get; private set; }

        /// <summary>
        /// The first control of that type (when given) and tag (when given); Recursive looks into
        /// popups too.
        /// </summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            // Id and Visible are ignored, unlike Office, which also filters the controls by them.
            return Find(Controls, Type, Tag, Recursive is bool && (bool)Recursive);
        }

        private static CommandBarControl Find(CommandBarControls controls, object type, object tag, bool recursive)
        {
            foreach (CommandBarControl control in controls.List)
            {
                if ((!(type is MsoControlType) || control.Type == (MsoControlType)type)
                    && (!(tag is string) || control.Tag == (string)tag))
                    return control;
                CommandBarPopup popup = control as CommandBarPopup;
                CommandBarControl found = recursive && popup != null ? Find(popup.Controls, type, tag, true) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly CommandBars _bars;
        internal readonly List<CommandBarControl> List = new List<CommandBarControl>();

        internal CommandBarControls(CommandBars bars)
        {
            _bars = bars;
        }

        public int Count
        {
            get { return List.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToArray().GetEnumerator();
        }

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarControl control = Type is MsoControlType && (MsoControlType)Type == MsoControlType.msoControlPopup
                ? (CommandBarControl)new CommandBarPopup(_bars) : new CommandBarButton();
            control.Bars = _bars;
            control.Parent = this;
            control.Temporary = Temporary is bool && (bool)Temporary;
            List.Add(control);
            _bars.Changed |= !control.Temporary;
            return control;
        }
    }

    public abstract class CommandBarControl
    {
        internal CommandBars Bars;
        internal CommandBarControls Parent;
        internal bool Temporary;

        protected CommandBarControl()
        {
            Caption = Tag = string.Empty;
            Enabled = true;
        }

        public abstract MsoControlType Type { get; }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public bool Enabled { get; set; }

        public void Delete(object Temporary)
        {
            Parent.List.Remove(this);
            Bars.Changed |= !this.Temporary && !(Temporary is bool && (bool)Temporary);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(CommandBars bars)
        {
            Controls = new CommandBarControls(bars);
        }

        public override MsoControlType Type
        {
            get { return MsoControlType.msoControlPopup; }
        }

        public CommandBarControls Controls { get; private set; }
    }

    public class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public override MsoControlType Type
        {
            get { return MsoControlType.msoControlButton; }
        }

        public void Execute()
        {
            bool cancelDefault = false;
            if (Click != null)
                Click(this, ref cancelDefault);
        }
    }
}

namespace Extensibility
{
    public enum ext_ConnectMode
    {
        ext_cm_Startup = 1,
    }

    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
    }

    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
        void OnAddInsUpdate(ref Array custom);
        void OnStartupComplete(ref Array custom);
        void OnBeginShutdown(ref Array custom);
    }
}
