// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word): the application object with its
// documents, selection and recent files, kept in memory. Word does not run here and no registry
// serves its type library; only the members the project's code calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

// The tests read a document's text as the host window shows it.
[assembly: InternalsVisibleTo("Tests")]

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();

    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);

    public class Application
    {
        public Application()
        {
            Documents = new Documents(this);
            Selection = new Selection(this);
            RecentFiles = new RecentFiles();
            CommandBars = new CommandBars();
            Width = 600;
        }

        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;

        public Documents Documents { get; private set; }
        public Selection Selection { get; private set; }
        public RecentFiles RecentFiles { get; private set; }
        public CommandBars CommandBars { get; private set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// The document activated last; as in Word, asking for it with no document open fails.
        /// </summary>
        public Document ActiveDocument
        {
            get
            {
                if (Documents.List.Count == 0)
                    throw new InvalidOperationException("This command is not available because no document is open.");
                return Documents.List[Documents.List.Count - 1];
            }
        }

        /// <summary>
        /// Brings Word to the front; the host window shows the active document on its own.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Closes the documents, then saves the menu bar's permanent controls, as Word saves its
        /// Normal template.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            foreach (Document doc in Documents)
                doc.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
            CommandBars.Save();
        }

        internal void OnDocumentChange()
        {
            if (DocumentChange != null)
                DocumentChange();
        }

        internal bool OnDocumentBeforeClose(Document doc)
        {
            bool cancel = false;
            if (DocumentBeforeClose != null)
                DocumentBeforeClose(doc, ref cancel);
            return cancel;
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Documents : IEnumerable
    {
        private readonly Application _app;
        private int _newDocuments;
        // In order of activation: the active document is the last one.
        internal readonly List<Document> List = new List<Document>();

        internal Documents(Application app)
        {
            _app = app;
        }

        public int Count
        {
            get { return List.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToArray().GetEnumerator();
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            _newDocuments++;
            return Activate(new Document(_app, "Document" + _newDocuments));
        }

        /// <summary>
        /// Reads a file written by Save or SaveAs, or a plain .txt file as body text.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible)
        {
            Document doc = new Document(_app, null);
            doc.Read(_Document.LocalPath(FileName));
            _app.RecentFiles.Add(doc.FullName);
            return Activate(doc);
        }

        internal Document Activate(Document doc)
        {
            if (List.Count > 0 && List[List.Count - 1] == doc)
                return doc;
            List.Remove(doc);
            List.Add(doc);
            _app.OnDocumentChange();
            return doc;
        }

        internal void Close(Document doc)
        {
            List.Remove(doc);
            _app.OnDocumentChange();
        }
    }

    /// <summary>
    /// The insertion point is the end of the active document's body.
    /// </summary>
    public class Selection
    {
        private readonly Application _app;
        private string _selected = string.Empty;
        private string _clipboard = string.Empty;

        internal Selection(Application app)
        {
            _app = app;
        }

        public Range Range
        {
            get
            {
                _Document doc = _app.ActiveDocument;
                return new Range(() => string.Empty, text => doc.Body += text);
            }
        }

        public void WholeStory()
        {
            _selected = _app.ActiveDocument.Body;
        }

        public void Copy()
        {
            _clipboard = _selected;
        }

        public void Paste()
        {
            _app.ActiveDocument.Body += _clipboard;
        }
    }

    public class RecentFiles : IEnumerable
    {
        internal readonly List<RecentFile> List = new List<RecentFile>();

        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>
        /// The entry at a position counted from 1, as in Word.
        /// </summary>
        public RecentFile this[int Index]
        {
            get { return List[Index - 1]; }
        }

        internal void Add(string path)
        {
            RecentFile file = new RecentFile(this, System.IO.Path.GetFileName(path));
            List.RemoveAll(f => f.Name == file.Name);
            List.Add(file);
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToArray().GetEnumerator();
        }
    }

    public class RecentFile
    {
        private readonly RecentFiles _files;

        internal RecentFile(RecentFiles files, string name)
        {
            _files = files;
            Name = name;
        }

        public string Name { get; private set; }

        public void Delete()
        {
            _files.List.Remove(this);
        }
    }
}
