// Stand-in for Microsoft Word (Microsoft.Office.Interop.Word): a document of plain text, merge
// fields, variables and tables, kept in memory and saved in the stand-in's own small XML format.
// Merge fields sit in the body as «name», as Word shows them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdMailMergeDestination
    {
        wdSendToNewDocument = 0,
    }

    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0,
    }

    public class _Document
    {
        private readonly Application _app;
        private readonly string _newName;
        private string _body = string.Empty;

        internal _Document(Application app, string newName)
        {
            _app = app;
            _newName = newName;
            Variables = new Variables();
            Tables = new Tables();
            MailMerge = new MailMerge(app, this);
            Saved = true;
        }

        internal static readonly Regex FieldPattern = new Regex("«([^»]*)»");

        /// <summary>
        /// Word takes Windows paths; this machine's separator is the slash.
        /// </summary>
        internal static string LocalPath(object fileName)
        {
            return ((string)fileName).Replace('\\', Path.DirectorySeparatorChar);
        }

        internal string FilePath { get; private set; }

        internal string Body
        {
            get { return _body; }
            set
            {
                _body = value;
                Saved = false;
            }
        }

        public string Name
        {
            get { return FilePath == null ? _newName : Path.GetFileName(FilePath); }
        }

        public string FullName
        {
            get { return FilePath == null ? _newName : FilePath; }
        }

        public Variables Variables { get; private set; }
        public Tables Tables { get; private set; }
        public MailMerge MailMerge { get; private set; }
        public bool Saved { get; set; }

        public void Activate()
        {
            _app.Documents.Activate((Document)this);
        }

        public void Save()
        {
            // Word's Save on a document that was never saved shows the Save As dialog; this stub
            // throws instead.
            if (FilePath == null)
                throw new InvalidOperationException("The document has no file name yet: use SaveAs.");
            Write(FilePath);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter)
        {
            // Only FileName is used: the format, the passwords and the other options are ignored,
            // unlike Word, and the file is always written in this stub's XML.
            Write(LocalPath(FileName));
            _app.RecentFiles.Add(FilePath);
        }

        /// <summary>
        /// Closes without saving; the document that was active before becomes active again.
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (!_app.OnDocumentBeforeClose((Document)this))
                _app.Documents.Close((Document)this);
        }

        internal void Write(string path)
        {
            new XElement("document",
                new XElement("body", _body),
                Variables.List.Select(v => new XElement("variable", new XAttribute("name", v.Name), v.Value)),
                Tables.List.Select(t => new XElement("table",
                    t.Cells.Select(row => new XElement("row", row.Select(cell => new XElement("cell", cell)))))))
                .Save(path);
            FilePath = path;
            Saved = true;
        }

        internal void Read(string path)
        {
            FilePath = path;
            if (path.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
            {
                _body = File.ReadAllText(path);
                return;
            }
            XElement document = XElement.Load(path);
            _body = (string)document.Element("body") ?? string.Empty;
            foreach (XElement variable in document.Elements("variable"))
                Variables.List.Add(new Variable((string)variable.Attribute("name"), variable.Value));
            foreach (XElement table in document.Elements("table"))
            {
                Table read = new Table();
                foreach (XElement row in table.Elements("row"))
                    read.Cells.Add(row.Elements("cell").Select(cell => cell.Value).ToArray());
                Tables.List.Add(read);
            }
        }
    }

    public class Document : _Document
    {
        internal Document(Application app, string newName)
            : base(app, newName)
        {
        }
    }

    /// <summary>
    /// A piece of a document: its text and the place where InsertAfter writes.
    /// </summary>
    public class Range
    {
        private readonly Func<string> _text;
        private readonly Action<string> _insertAfter;

        internal Range(Func<string> text, Action<string> insertAfter)
        {
            _text = text;
            _insertAfter = insertAfter;
        }

        public string Text
        {
            get { return _text(); }
        }

        public void InsertAfter(string Text)
        {
            _insertAfter(Text);
        }
    }

    public class Variables : IEnumerable
    {
        internal readonly List<Variable> List = new List<Variable>();

        /// <summary>
        /// As in Word, a name that is already there cannot be added again.
        /// </summary>
        public Variable Add(string Name, ref object Value)
        {
            if (List.Exists(v => v.Name == Name))
                throw new ArgumentException("The variable " + Name + " already exists.");
            Variable variable = new Variable(Name, Convert.ToString(Value));
            List.Add(variable);
            return variable;
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToArray().GetEnumerator();
        }
    }

    public class Variable
    {
        internal Variable(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; set; }
    }

    public class Tables
    {
        internal readonly List<Table> List = new List<Table>();

        public Table Item(int Index)
        {
            return List[Index - 1];
        }
    }

    public class Table
    {
        internal readonly List<string[]> Cells = new List<string[]>();

        public Rows Rows
        {
            get { return new Rows(this); }
        }

        public Cell Cell(int Row, int Column)
        {
            string[] row = Cells[Row - 1];
            // Text here is the bare cell string, whereas in Word a cell range's Text ends with the
            // end-of-cell mark.
            return new Cell(new Range(() => row[Column - 1], text => row[Column - 1] += text));
        }
    }

    public class Rows
    {
        private readonly Table _table;

        internal Rows(Table table)
        {
            _table = table;
        }

        public void Add(ref object BeforeRow)
        {
            // BeforeRow is ignored and the row always goes last, unlike Word, which inserts it
            // before that row; a table with no rows throws here.
            _table.Cells.Add(Enumerable.Repeat(string.Empty, _table.Cells[0].Length).ToArray());
        }
    }

    public class Cell
    {
        internal Cell(Range range)
        {
            Range = range;
        }

        public Range Range { get; private set; }
    }

    public class MailMergeFields : IEnumerable
    {
        private readonly _Document _doc;

        internal MailMergeFields(_Document doc)
        {
            _doc = doc;
        }

        public int Count
        {
            get { return _Document.FieldPattern.Matches(_doc.Body).Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _Document.FieldPattern.Matches(_doc.Body).Cast<Match>()
                .Select(m => new MailMergeField(m.Groups[1].Value)).GetEnumerator();
        }

        public MailMergeField Add(Range Range, string Name)
        {
            // Word's MailMergeFields.Add replaces a non-collapsed range with the field, but this
            // stub keeps the range's text and appends the field after it.
            Range.InsertAfter("«" + Name + "»");
            return new MailMergeField(Name);
        }
    }

    public class MailMergeField
    {
        internal MailMergeField(string name)
        {
            // Code only gives Text: it has no insert action, so InsertAfter on it throws
            // NullReferenceException, where Word would write into the field code.
            Code = new Range(() => " MERGEFIELD " + name + " ", null);
        }

        public Range Code { get; private set; }
    }

    public class MailMerge
    {
        private readonly Application _app;
        private readonly _Document _doc;
        private string _dataSource;

        internal MailMerge(Application app, _Document doc)
        {
            _app = app;
            _doc = doc;
            Fields = new MailMergeFields(doc);
        }

        public MailMergeFields Fields { get; private set; }
        public WdMailMergeDestination Destination { get; set; }

        /// <summary>
        /// Writes a data document whose table 1 holds the comma-separated header and one empty row,
        /// and attaches it to this document.
        /// </summary>
        public void CreateDataSource(ref object Name, ref object PasswordDocument, ref object WritePasswordDocument,
            ref object HeaderRecord, ref object MSQuery, ref object SQLStatement, ref object SQLStatement1,
            ref object Connection, ref object LinkToSource)
        {
            string[] header = ((string)HeaderRecord).Split(',');
            Table table = new Table();
            table.Cells.Add(header);
            table.Cells.Add(Enumerable.Repeat(string.Empty, header.Length).ToArray());
            Document data = new Document(_app, null);
            data.Tables.List.Add(table);
            _dataSource = _Document.LocalPath(Name);
            data.Write(_dataSource);
        }

        /// <summary>
        /// Makes a new active document holding the body once for each data row, every field
        /// replaced by that row's value under the field's name.
        /// </summary>
        public void Execute(ref object Pause)
        {
            // Pause and Destination are not consulted, unlike Word: the result always goes to a
            // new document.
            Document data = new Document(_app, null);
            data.Read(_dataSource);
            List<string[]> rows = data.Tables.Item(1).Cells;
            StringBuilder merged = new StringBuilder();
            for (int r = 1; r < rows.Count; r++)
            {
                string[] row = rows[r];
                merged.AppendLine(_Document.FieldPattern.Replace(_doc.Body, field =>
                {
                    int column = Array.IndexOf(rows[0], field.Groups[1].Value);
                    return column < 0 ? string.Empty : row[column];
                }));
            }
            object missing = Type.Missing;
            _app.Documents.Add(ref missing, ref missing, ref missing, ref missing).Body = merged.ToString();
        }
    }
}
