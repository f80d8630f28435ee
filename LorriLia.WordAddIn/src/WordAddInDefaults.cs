/*
 * Holds the add-in's saved settings (email address, web services URL and whether to delete the log
 * on exit), reading them from an XML file node by node in one constructor and writing them with
 * XmlSerializer in Serialize. Neither path throws: failures are logged through Connect and their
 * message is kept in Error.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LorriLia.WordAddIn {
    [Serializable]
    public class WordAddInDefaults {
        #region PIVATES
        /// <summary>
        /// Error is never reset on success, so it holds the message of the most recent failed load
        /// or save.
        /// </summary>
        private string _error = string.Empty;
        private string _emailAddress = string.Empty;
        private string _webServicesUrl = string.Empty;
        #endregion

        public bool DeleteLogFileOnExit {
            get {
                return _deleteLogOnExit;
            }
            set {
                _deleteLogOnExit = value;
            }
        }
        private bool _deleteLogOnExit = true;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, so this one must stay.
        /// </summary>
        public WordAddInDefaults() {
        }

        public WordAddInDefaults(string path) {
            Connect.LogFunction("WordAddInDefaults::WordAddInDefaults", string.Empty, string.Empty, string.Empty);
            // A missing file leaves the defaults (empty strings, delete-log true) with Error
            // empty.
            if (!File.Exists(path))
                return;
            try {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(path);
                XmlNodeList list = doc.DocumentElement.ChildNodes;
                // Unknown elements are skipped; a repeated element overwrites the earlier value.
                // An empty address element reads as an empty string. A DeleteLogFileOnExit value
                // other than true/false makes Convert throw; that stops the loop, and fields read
                // before it keep their new values.
                foreach (XmlNode node in list) {
                    if (node.Name.Equals("EmailAddress"))
                        _emailAddress = node.InnerText;
                    else if (node.Name.Equals("WebServicesUrl"))
                        _webServicesUrl = node.InnerText;
                    else if (node.Name.Equals("DeleteLogFileOnExit"))
                        _deleteLogOnExit = Convert.ToBoolean(node.FirstChild.Value);
                }
            } catch (Exception ex) {
                Connect.LogError("WordAddInDefaults::WordAddInDefaults", ex.Message);
                _error = ex.Message;
            }
        }

        /// <summary>
        /// Error is not copied, so the copy starts with an empty Error.
        /// </summary>
        public WordAddInDefaults(WordAddInDefaults o) {
            _emailAddress = o.EmailAddress;
            _webServicesUrl = o.WebServicesUrl;
            _deleteLogOnExit = o.DeleteLogFileOnExit;
        }

        public bool Serialize(string path) {
            Connect.LogFunction("WordAddInDefaults::Serialize", string.Empty, string.Empty, string.Empty);
            FileStream fs = null;
            try {
                // If writing fails after this delete, the old settings are gone and a partial file
                // may remain.
                if (File.Exists(path))
                    File.Delete(path);
                // XmlSerializer writes the public read/write properties as elements named
                // EmailAddress, WebServicesUrl and DeleteLogFileOnExit, which the loading
                // constructor reads back; Error has no setter and is not written.
                WordAddInDefaults o = new WordAddInDefaults(this);
                fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                XmlSerializer s = new XmlSerializer(o.GetType());
                s.Serialize(fs, o);
            } catch (Exception ex) {
                Connect.LogError("WordAddInDefaults::Serialize", ex.Message);
                _error = ex.Message;
                return false;
            } finally {
                // The stream is closed on both the success and failure paths.
                if (fs != null)
                    fs.Close();
            }
            return true;
        }

        public string Error {
            get {
                return _error;
            }
        }

        public string EmailAddress {
            get {
                return _emailAddress;
            }
            set {
                _emailAddress = value;
            }
        }

        public string WebServicesUrl {
            get {
                return _webServicesUrl;
            }
            set {
                _webServicesUrl = value;
            }
        }
    }
}
