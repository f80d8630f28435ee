/*
 * Hosts a COM add-in for Word. The constructor loads the user defaults file and opens the log
 * under the install directory. OnConnection wraps the Word application, builds the menu and
 * subscribes to document change and close events. All collaborators live in static fields, so
 * other classes reach them through the static properties and helpers here. On each document change
 * the merge fields dialog is hidden, campaign info is enabled only for a campaign document while
 * logged in, and a pending new-campaign command triggers sign-on; the log is disposed when the
 * last document closes and recreated on demand by the Log* helpers.
 */
using System;
using Extensibility;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LorriLia.Tools;
using Utility = LorriLia.Tools.Utility;
using Word = Microsoft.Office.Interop.Word;

namespace LorriLia.WordAddIn
{
    /// <summary>
    ///   The object for implementing an Add-in.
    /// </summary>
    [GuidAttribute("FE047415-48FB-4DED-A377-2688B75D99B6"), ProgId("LorriLia.WordAddIn.Connect")]
    public partial class Connect : Extensibility.IDTExtensibility2
	{
		#region Private Member Attributes
		
		protected static Word.Document _activeCampaign;
		/// <summary>
		/// class used to interface with microsoft office word application, documents, elements
		/// </summary>
		protected static WordInterfaceLayer _wia;
		/// <summary>
		/// class used to interface with LorriLia web services
		/// </summary>
		protected static WordLorriLiaInterfaceLayer _oc;
		protected static Menu _menu;

		/// <summary>
		/// merge field dialog
		/// </summary>
        protected static MergeFieldsDlg _dlgMf;
        /// <summary>
        /// Defaults read from LorriLiaDefaults.xml in the install directory; UpdateUserDefaults
        /// writes them back to that same file.
        /// </summary>
        protected static WordAddInDefaults _user;
        protected static Org _defaultOrg;
        /// <summary>
        /// Null after the last document closes; every Log* helper recreates it before writing.
        /// </summary>
        protected static Utility.Log _log;

        protected bool _loggedIn;
        protected static string _addInInstallDirectory;
        protected Campaign _currentCampaign;
		#endregion 
		
        public Connect()
        {
            _defaultOrg = new Org();
            // The install directory must be resolved first, since both the log folder and the
            // defaults file path are built from it.
            _addInInstallDirectory = Utility.Constants.GetSetupDir();
            _log = new Utility.Log(_addInInstallDirectory + "\\Log", 365);

            _user = new WordAddInDefaults(
                _addInInstallDirectory + "\\LorriLiaDefaults.xml");


            // This has to come after the defaults are loaded, because the delete-on-exit choice is
            // read from them.
            _log.DeleteOnExit = _user.DeleteLogFileOnExit;       
            _oc = new WordLorriLiaInterfaceLayer();
        }



        #region user defaults file handling

        /// <summary>
        /// Sets both values in memory and persists all defaults to the file the constructor loads,
        /// so the change outlasts the session; the WebServicesUrl and UserEmailAddress setters
        /// below change memory only and write nothing to disk.
        /// </summary>
        public static void UpdateUserDefaults(string webServicesUrl, string userEmailAddress)
        {
            LogFunction("Connect::UpdateUserDefaults", webServicesUrl, userEmailAddress, string.Empty);

            _user.EmailAddress = userEmailAddress;
            _user.WebServicesUrl = webServicesUrl;            
            _user.Serialize(_addInInstallDirectory + "\\LorriLiaDefaults.xml");
        }


        public static string WebServicesUrl
        {
            get { return _user.WebServicesUrl; }
            set {  _user.WebServicesUrl = value; }
        }


        public static string UserEmailAddress
        {
            get { return _user.EmailAddress; }
            set { _user.EmailAddress = value; }
        }


        #endregion


        #region IDTExtensibility2 Members
        /// <summary>
        /// Keeps Word in the interface layer, builds the LorriLia menu and hooks Word's document
        /// events.
        /// </summary>
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            Word.Application app = (Word.Application)application;

            // Built here because it needs the Word application object; OnDocumentChange reads it,
            // and that handler is only attached after this point.
            _wia = new WordInterfaceLayer(app);
            _menu = new Menu();

            // Handlers are attached only after _wia and _menu exist, since OnDocumentChange reads
            // both of them.
            app.DocumentChange += new Word.ApplicationEvents4_DocumentChangeEventHandler(OnDocumentChange);
            app.DocumentBeforeClose += new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(OnBeforeDocumentClose);
        }


        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
                
        }


        public void OnAddInsUpdate(ref System.Array custom)
        {
            
        }


        public void OnStartupComplete(ref System.Array custom)
        {            
            
        }


        public void OnBeginShutdown(ref System.Array custom)
        {
        }
        #endregion

        #region Microsoft Word Event Handlers

        private void OnDocumentChange()
        {
            bool bInvalidate;
           
            // With no documents left, the log is disposed and nulled and the menu updates below
            // are skipped; a later Log* call opens a fresh log.
            if (_wia.DocumentCount == 0)
            {
                _log.Dispose();
                _log = null;
                return;
            }

            //hides window if it is open, doesn't matter if not null
            Connect.ShowMergeFieldsDlg(false);

            //hides or renders related menu commands
            if (_wia.CampaignSID != string.Empty && _menu.LoginState == LoginState.LoggedIn)
                _menu.CampaignInfoEnabled = true;
            else
                _menu.CampaignInfoEnabled = false;

            // A pending new-campaign command signs the user on if they are logged off, then is
            // reset to None so later document changes do not repeat it.
            if (_wia.CommandID == AddInCommand.NewCampaign)
            {                
                if (_menu.LoginState == LoginState.LoggedOff)
                {
                    // The handler takes this flag by ref; its value afterwards is not read here.
                    bInvalidate = false;
                    _menu.OnSignOnOffClick(null, ref bInvalidate);
                }
                _wia.CommandID = AddInCommand.None;
            }            
        }


        private void OnBeforeDocumentClose(Word.Document Doc, ref bool Cancel)
        {

        }

        #endregion

        public static WordLorriLiaInterfaceLayer Oc
        {
            get { return _oc; }
        }

        public static WordInterfaceLayer Wia
        {
            get { return _wia; }
        }


        public static Menu Menu
        {
            get { return _menu; }
        }

        public static void ShowMergeFieldsDlg(bool choice)
        {
            // Showing always builds a fresh dialog: any existing one is hidden and disposed first,
            // so at most one instance is alive at a time.
            if (choice == true)
            {
                if (_dlgMf != null)
                {
                    _dlgMf.Hide();
                    _dlgMf.Dispose();
                    _dlgMf = null;
                }
                _dlgMf = new MergeFieldsDlg();

                // The dialog disposes itself when the merge fields cannot be fetched.
                if (_dlgMf.IsDisposed)
                    _dlgMf = null;
                else
                    _dlgMf.Show();
                
            }
            else
            {
                // Hiding does nothing when no dialog exists, which is why OnDocumentChange can
                // call it on every document change.
                if (_dlgMf != null)
                {
                    _dlgMf.Hide();
                    _dlgMf.Dispose();
                    _dlgMf = null;
                }
            }
        }


        /// <summary>
        /// Each Log* helper recreates the log if it was disposed after the last document closed, so
        /// logging works at any time; the recreated log keeps the user's delete-on-exit default.
        /// </summary>
        public static void LogError(string title, string description)
        {            
            if (_log == null)
            {
                _log = new Utility.Log( _addInInstallDirectory + "\\Log", 365);
                _log.DeleteOnExit = _user.DeleteLogFileOnExit;
            }

            _log.WriteError(title, description);
        }

        public static void LogEvent(string title, string description)
        {
            if (_log == null)
            {
                _log = new Utility.Log(_addInInstallDirectory + "\\Log", 365);
                _log.DeleteOnExit = _user.DeleteLogFileOnExit;
            }

            _log.Write(LorriLia.Tools.Utility.LogState.Event, title, description);
        }

        public static void LogSubTitle(string title, string description)
        {
            if (_log == null)
            {
                _log = new Utility.Log(_addInInstallDirectory + "\\Log", 365);
                _log.DeleteOnExit = _user.DeleteLogFileOnExit;
            }

            _log.WriteSubTitle(title, description);
        }

        public static void LogFunction(string functionName, string arg1, string arg2, string arg3)
        {
            if (_log == null)
            {
                _log = new Utility.Log(_addInInstallDirectory + "\\Log", 365);
                _log.DeleteOnExit = _user.DeleteLogFileOnExit;
            }

            // Only three arguments are logged; the fourth argument slot is always passed empty.
            _log.WriteFunction(functionName, arg1, arg2, arg3, string.Empty);
        }

        public static void LogProperty(string propertyName, string propertyDescription)
        {
            if (_log == null)
            {
                _log = new Utility.Log(_addInInstallDirectory + "\\Log", 365);
                _log.DeleteOnExit = _user.DeleteLogFileOnExit;
            }

            _log.WriteProperty(propertyName, propertyDescription);
        }

        public static void LogInfo(string title, string description)
        {
            if (_log == null)
            {
                _log = new Utility.Log(_addInInstallDirectory + "\\Log", 365);
                _log.DeleteOnExit = _user.DeleteLogFileOnExit;
            }

            _log.WriteInfo(title, description);
        }

        public static Org DefaultOrg
        {
            get { return _defaultOrg; }   
        }

        public static string AddInInstallDirectory
        {
            get { return _addInInstallDirectory; }
        }
    }
}
