/*
 * Wraps one Word Application object: it tags documents with named document variables (campaign
 * SID, organization SID, command ID) and reads them back, runs a mail merge from a DataTable, and
 * exports the active document's content as bytes. ExecuteMailMerge writes the table to a temporary
 * Word data file through CreateMailMergeDataFile and FillWordDataTableRow, merges it into a new
 * document, then prunes the recent-file list. Most members act on whatever document is active at
 * that moment, so calls that open or add documents change what later calls see. Merge and export
 * failures are logged, their message is kept for the Error property, and the call returns false.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

using LorriLia.Tools.Utility;

namespace LorriLia.WordAddIn
{
    public class WordInterfaceLayer
    {
        /// <summary>
        /// _error starts empty, so Error returns empty text until a merge or export fails.
        /// </summary>
        public WordInterfaceLayer(Word.Application app)
        {
            _app = app;
            _error = string.Empty;
        }
        #region Fields

        private Word.Application _app = null;
        private string _error = null;

        /// <summary>
        /// Missing.Value fills each optional COM parameter the interop calls take by ref. oFalse is
        /// passed where Word expects a false flag, such as the save-changes argument of Close.
        /// </summary>
        protected Object _missing = System.Reflection.Missing.Value;
        protected Object oFalse = false;
        #endregion Fields

        #region Implementation

        #region Word Interface

        /// <summary>
        /// Writes one DataRow into the given row of the document's first table. Word cells are
        /// 1-based, so column j of the record goes into cell j+1. InsertAfter appends the text to
        /// whatever the cell already holds.
        /// </summary>
        protected void FillWordDataTableRow(Word._Document dataDoc, int row, int colCnt, DataRow dr)
        {
            Connect.LogFunction("WordInterfaceLayer::FillWordDataTableRow", string.Empty, string.Empty, string.Empty);
            for (int j = 0; j < colCnt; j++)
            {
                dataDoc.Tables.Item(1).Cell(row, j + 1).Range.InsertAfter(dr[j].ToString());
            }
        }

        #endregion

        /// <summary>
        /// Counts open documents that carry an ocCampaignSid variable. The break stops at the first
        /// match, so each document counts once.
        /// </summary>
        public int CampaignCount
        {
            get
            {
                Connect.LogProperty("WordInterfaceLayer::CampaignCount", "Number of Campaigns open in Word");
                int count = 0;
                Object variableName = "ocCampaignSid";
                foreach (Word.Document doc in _app.Documents)
                {
                    foreach (Word.Variable variable in doc.Variables)
                    {
                        if (variable.Name.Equals(variableName))
                        {
                            count++;
                            break;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Returns the active document's ocCampaignSid value, or empty text when it has none.
        /// </summary>
        public string CampaignSID
        {
            get
            {
                Connect.LogProperty("WordInterfaceLayer::CampaignSID", "CampaignSID of Active Document");
                Object variableName = "ocCampaignSid";
                foreach (Word.Variable variable in _app.ActiveDocument.Variables)
                {
                    if (variable.Name.Equals(variableName))
                    {
                        return variable.Value;
                    }
                }
                return string.Empty;
            }
            // Updates the variable in place when it is present and otherwise adds it. Any Word
            // error is logged and dropped, so callers get no signal of failure.
            set
            {
                try
                {
                    string variableName = "ocCampaignSid";
                    Object varContent = value;

                    foreach (Word.Variable variable in _app.ActiveDocument.Variables)
                    {
                        if (variable.Name.Equals(variableName))
                        {
                            variable.Value = value;
                            return;
                        }
                    }
                    _app.ActiveDocument.Variables.Add(variableName, ref varContent);
                }
                catch (Exception ex)
                {
                    Connect.LogError("WordInterfaceLayer::CampaignSID", ex.Message);
                }
            }
        }

        /// <summary>
        /// Same pattern as CampaignSID, applied to the ocOrgSid variable.
        /// </summary>
        public string OrgSID
        {
            get
            {
                Connect.LogProperty("WordInterfaceLayer::OrgSID", "Organization SID of Active Document");
                Object variableName = "ocOrgSid";
                foreach (Word.Variable variable in _app.ActiveDocument.Variables)
                {
                    if (variable.Name.Equals(variableName))
                    {
                        return variable.Value;
                    }
                }
                return string.Empty;
            }
            set
            {
                try
                {
                    string variableName = "ocOrgSid";
                    Object varContent = value;

                    foreach (Word.Variable variable in _app.ActiveDocument.Variables)
                    {
                        if (variable.Name.Equals(variableName))
                        {
                            variable.Value = value;
                            return;
                        }
                    }
                    _app.ActiveDocument.Variables.Add(variableName, ref varContent);
                }
                catch (Exception ex)
                {
                    Connect.LogError("WordInterfaceLayer::ocOrgSid", ex.Message);
                }
            }
        }

        /// <summary>
        /// The command is stored as the decimal text of its enum value: value 3 is kept as "3" and
        /// read back as (AddInCommand)3. A missing variable or text that will not parse gives
        /// AddInCommand.None; the parse failure is logged first.
        /// </summary>
        public AddInCommand CommandID
        {
            get
            {
                Connect.LogProperty("WordInterfaceLayer::CommandID", "Command ID embedded in Active Document");
                try
                {
                    Object variableName = "ocCommandID";

                    foreach (Word.Variable variable in _app.ActiveDocument.Variables)
                    {
                        if (variable.Name.Equals(variableName))
                        {
                            return (AddInCommand)Convert.ToInt32(variable.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Connect.LogError("WordInterfaceLayer::commandID", ex.Message);
                }
                return AddInCommand.None;
            }
            set
            {
                try
                {
                    string variableName = "ocCommandID";

                    foreach (Word.Variable variable in _app.ActiveDocument.Variables)
                    {
                        if (variable.Name.Equals(variableName))
                        {
                            variable.Value = ((int)value).ToString();
                            return;
                        }
                    }
                    object varContent = ((int)value).ToString();
                    _app.ActiveDocument.Variables.Add(variableName, ref varContent);
                }
                catch (Exception ex)
                {
                    Connect.LogError("WordInterfaceLayer::ocCommandID", ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds the mail merge data source. Word creates the file with a header row of column
        /// names, the file is opened as a document, and each DataTable record is written into its
        /// first table before the document is saved and closed. Returns false, with _error set, on
        /// any failure.
        /// </summary>
        public bool CreateMailMergeDataFile(object filename, DataTable dt)
        {
            Connect.LogFunction("WordInterfaceLayer::CreateMailMergeDataFile", filename.ToString(), string.Empty, string.Empty);
            int r, c, row;
            Word._Document doc = null;

            StringBuilder sb = new StringBuilder();
            try
            {
                // Joins column names with commas and no trailing comma. The loop stops before the
                // last column, which is appended alone, so Name, City and Zip give
                // "Name,City,Zip". With zero columns, reading column 0 throws and the method
                // returns false.
                for (c = 0; c < dt.Columns.Count - 1; c++)
                    sb.Append(dt.Columns[c].ColumnName + ",");
                sb.Append(dt.Columns[c].ColumnName);

                object strHeader = sb.ToString();
                _app.ActiveDocument.MailMerge.CreateDataSource(ref filename, ref _missing, ref _missing, ref strHeader,
                    ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);

                doc = _app.Documents.Open(ref filename, ref _missing, ref _missing, ref _missing, ref _missing,
                    ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);
                // Row 1 holds the header, so records start at row 2. The first record fills the
                // row the table already has, and each later record adds a row first: three records
                // fill rows 2, 3 and 4 after two adds.
                row = 2;
                for (r = 0; r < dt.Rows.Count; r++)
                {
                    if (r != 0)
                        doc.Tables.Item(1).Rows.Add(ref _missing);
                    FillWordDataTableRow(doc, row, dt.Columns.Count, dt.Rows[r]);
                    row++;
                }
                // The data document was just saved, so closing it with saveChanges false loses
                // nothing and raises no prompt.
                doc.Save();
                object saveChanges = false;
                doc.Close(ref saveChanges, ref _missing, ref _missing);
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordInterfaceLayer::CreateMailMergeDataFile", ex.Message);
                // The data document is closed unsaved, so it holds no lock on the temp file.
                if (doc != null)
                    doc.Close(ref oFalse, ref _missing, ref _missing);
                return false;
            }

            return true;
        }

        public int DocumentCount
        {
            get
            {
                Connect.LogProperty("WordInterfaceLayer::DocumentCount", "Number of Word Documents opened");
                return _app.Documents.Count;
            }
        }
        
        public void AddDocument()
        {
            _app.Documents.Add(ref _missing, ref _missing, ref _missing, ref _missing);
        }

        /// <summary>
        /// Same lookup as the CampaignSID getter, but on any given document rather than only the
        /// active one.
        /// </summary>
        public string DocumentSID(Word._Document doc)
        {
            Object variableName = "ocCampaignSid";
            foreach (Word.Variable variable in doc.Variables)
            {
                if (variable.Name.Equals(variableName))
                {
                    return variable.Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Closes, without saving, every open document whose ocCampaignSid equals sid. Marking each
        /// one saved first keeps Word from asking to save. Untagged documents report an empty SID,
        /// so an empty sid closes all of them.
        /// </summary>
        public void CloseRemoveRecentFileReference(string sid)
        {
            // The documents are listed first, as closing one shifts the rest of the collection.
            List<Word._Document> documents = new List<Word._Document>();
            foreach (Word._Document doc in _app.Documents)
                documents.Add(doc);
            foreach (Word._Document doc in documents)
            {
                if (DocumentSID(doc).Equals(sid))
                {
                    doc.Saved = true;
                    doc.Close(ref oFalse, ref _missing, ref _missing);
                }
            }
        }

        /// <summary>
        /// Deletes recent-file entries whose Name matches exactly. ExecuteMailMerge and
        /// GetCampaignBytes pass a bare file name here, not a path.
        /// </summary>
        public void RemoveRecentFileReference(string filename)
        {
            foreach (Word.RecentFile recfile in _app.RecentFiles)
            {
                if (recfile.Name == filename) recfile.Delete();
            }
        }

        /// <summary>
        /// Best effort: a missing file is skipped, and any exception from the delete is ignored.
        /// </summary>
        public void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
            }
            catch { }
        }

        /// <summary>
        /// Removes each file in the add-in install directory whose name starts with
        /// MailMergeTmpFile, the prefix ExecuteMailMerge gives its data files. Files that cannot be
        /// deleted are left in place.
        /// </summary>
        public void DeleteMailMergeTempFiles()
        {
            Connect.LogFunction("DeleteMailMergeTempFiles", string.Empty, string.Empty, string.Empty);
            DirectoryInfo directory = new DirectoryInfo(Connect.AddInInstallDirectory);
            FileInfo[] temporaryFiles = directory.GetFiles("MailMergeTmpFile*.*");
            Connect.LogInfo("WordInterfaceLayer::DeleteMailMergeTempFiles", "Deleting any prior existing Mail Merge Temp files");

            foreach (FileInfo file in temporaryFiles) DeleteFile(file.FullName);
        }

        /// <summary>
        /// The main document is captured before the data file is opened and closed, so the merge
        /// runs against the document that was active at the call. The GUID without hyphens gives a
        /// unique 32-character part of the name.
        /// </summary>
        public bool ExecuteMailMerge(DataTable dt)
        {
            Connect.LogFunction("WordInterfaceLayer::ExecuteMailMerge", string.Empty, string.Empty, string.Empty);
            Word._Document doc = _app.ActiveDocument;
            string filename = string.Format("MailMergeTmpFile_{0}.doc",
                System.Guid.NewGuid().ToString().Replace("-", ""));

            // Old data files are cleared before the new one is written, so this run's file stays
            // on disk until the next merge.
            DeleteMailMergeTempFiles();
            string filenameString = string.Format("{0}\\{1}",Connect.AddInInstallDirectory,filename);
            try
            {
                if (CreateMailMergeDataFile(filenameString, dt) == false)
                    return false;
                // Merged output goes to a new document. Execute gets false, so Word does not pause
                // on merge errors.
                doc.MailMerge.Destination = Word.WdMailMergeDestination.wdSendToNewDocument;
                doc.MailMerge.Execute(ref oFalse);
                RemoveRecentFileReference(filename);
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordInterfaceLayer::ExecuteMailMerge", ex.Message);
                return false;
            }

            return true;
        }

        public void DeleteAllFilesInRecentFileList()
        {
            // From the last entry back, as deleting one shifts the indices of those after it.
            for (int i = _app.RecentFiles.Count; i >= 1; i--)
                _app.RecentFiles[i].Delete();
        }

        /// <summary>
        /// Turns each field code such as " MERGEFIELD Name " into "Name" by removing the keyword
        /// and trimming. Any switch after the name stays in the result.
        /// </summary>
        public List<string> MergeFields
        {
            get
            {
                Connect.LogProperty("WordInterfaceLayer::MergeFields", "Get array of Merge Fields in Active Document");
                List<string> arrFieldNames = new List<string>();
                foreach (Word.MailMergeField field in _app.ActiveDocument.MailMerge.Fields)
                {
                    string mergeFieldName = field.Code.Text;
                    mergeFieldName = mergeFieldName.Replace("MERGEFIELD", "").Trim();
                    arrFieldNames.Add(mergeFieldName);
                }
                return arrFieldNames;
            }
        }

        public int MergeFieldCount
        {
            get { return _app.ActiveDocument.MailMerge.Fields.Count; }
        }

        /// <summary>
        /// Marking Saved true makes Word treat the document as unmodified, so closing it raises no
        /// save prompt.
        /// </summary>
        public void MarkActiveDocumentAsSaved()
        {
            _app.ActiveDocument.Saved = true;
        }

        /// <summary>
        /// Message of the last failure in CreateMailMergeDataFile, ExecuteMailMerge or
        /// GetCampaignBytes. It is empty until one fails and is not cleared by a later success.
        /// </summary>
        public string Error
        {
            get { return _error; }
        }

        /// <summary>
        /// Copies the whole active document through the clipboard into a new document, saves that
        /// copy as LorriLiaTmpFile.doc in the install directory, reads the file back as bytes and
        /// deletes it. The clipboard contents are replaced along the way.
        /// </summary>
        public bool GetCampaignBytes(out byte[] campaignBytes)
        {
            Word.Document newDocument = null;
            try
            {
                Connect.LogFunction("WordInterfaceLayer::GetCampaignBytes",  string.Empty, string.Empty, string.Empty);
                // Read before the new document is activated, because CampaignSID acts on the
                // active document; setting it again afterwards tags the copy.
                string campaignSid = CampaignSID;
                _app.Selection.WholeStory();
                _app.Selection.Copy();
                newDocument = _app.Documents.Add(ref _missing, ref _missing, ref _missing, ref _missing);
                newDocument.Activate();
                if (!string.IsNullOrEmpty(campaignSid))
                {
                    CampaignSID = campaignSid;
                }
                _app.Selection.Paste();
                object filename = string.Format("{0}\\LorriLiaTmpFile.doc", Connect.AddInInstallDirectory);
                Connect.LogInfo("WordInterfaceLayer::GetCampaignBytes", "Deleting any prior existing LorriLiaTmpFile.doc");
                if (File.Exists(filename.ToString()))
                    File.Delete(filename.ToString());
                newDocument.SaveAs(ref filename, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
                    ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);

                // This local shadows the oFalse field. The copy was just saved, so it closes
                // without saving again.
                object oFalse = Word.WdSaveOptions.wdDoNotSaveChanges;
                newDocument.Close(ref oFalse, ref _missing, ref _missing);
                // Cleared so the catch block does not close a document that is already closed.
                newDocument = null;
                FileInfo fileinfo = new System.IO.FileInfo(filename.ToString());
                long filelength = fileinfo.Length;

                using (System.IO.FileStream fs = new System.IO.FileStream(filename.ToString(), System.IO.FileMode.Open,
                    System.IO.FileAccess.Read))
                {
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(fs);
                    // The file length read beforehand sizes the read, so the whole file comes back
                    // in one array.
                    campaignBytes = reader.ReadBytes((int)filelength);
                    fs.Close();
                    fs.Dispose();
                }
                Connect.LogInfo("WordInterfaceLayer::GetCampaignBytes", "Deleting newly created LorriLiaTmpFile.doc");
                if (File.Exists(filename.ToString()))
                    File.Delete(filename.ToString());
                RemoveRecentFileReference("LorriLiaTmpFile.doc");
                return true;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                // An out parameter must be set on every path, so a failure yields a single zero
                // byte along with false.
                campaignBytes = new Byte[1];
                campaignBytes[0] = 0;
                Connect.LogError("WordInterfaceLayer::GetCampaignBytes", ex.Message);
                // The copy is closed unsaved, so it does not stay open in Word.
                if (newDocument != null)
                    newDocument.Close(ref oFalse, ref _missing, ref _missing);
                return false;
            }
        }

        public Word.Application Application
        {
            get { return _app; }
        }

        public Word.Document ActiveDocument
        {
            get { return _app.ActiveDocument; }
        }

        /// <summary>
        /// Setting true hides unsaved changes from Word's close prompt; setting false marks the
        /// document as modified.
        /// </summary>
        public bool DocumentSaved
        {
            get { return _app.ActiveDocument.Saved; }
            set { _app.ActiveDocument.Saved = value; }
        }
        #endregion Implementation
    }
}
