/*
 * Wraps the generic web service proxy for the Word add-in, turning each service call into a bool
 * result plus an Error message instead of an exception. A single proxy with a cookie container
 * carries the session, so ValidateUser must succeed first; until then IsSessionExists reports no
 * session without contacting the service. Campaign saves and updates write the campaign record
 * first and the document attachment second. Each write is built as a DataSet from a schema fetched
 * from the service, and success is read from errorDescription in the first row returned. The
 * mail-merge methods fetch field lists and merge rows and reshape them into DataTables for Word.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Net;

namespace LorriLia.WordAddIn
{
    /// <summary>
    /// A layer of abstraction that sits between the LorriLia Generic web service
    /// and the prent tools for office. In this case it is Word.
    /// </summary>
    public class WordLorriLiaInterfaceLayer
    {
        #region Protcted globals
        /// <summary>
        /// Every method here that returns false sets this first. ValidateUser and the methods that
        /// read errorDescription also overwrite it on success, usually with an empty or null value,
        /// so it is only meaningful right after a false result.
        /// </summary>
        protected string _error;                                                    // Error message
        protected LorriLia.WordAddIn.OcWebServices.LorriLiaGeneric _ocWebServices;  // serivce object
        /// <summary>
        /// Stays true until a ValidateUser call is accepted, and nothing in this class sets it
        /// back, so after the first accepted login IsSessionExists always asks the service.
        /// </summary>
        protected bool _initialLoginNotCompleted = true;
        #endregion

        #region Public Methods
        public WordLorriLiaInterfaceLayer()
        {
            Connect.LogFunction("WordLorriLiaInterfaceLayer::IsSessionExists",
                string.Empty, string.Empty, string.Empty);
            _ocWebServices = new LorriLia.WordAddIn.OcWebServices.LorriLiaGeneric();
            // Without a CookieContainer the proxy keeps no cookies between calls, so the session
            // started by ValidateUser would not carry over to later requests on this proxy.
            _ocWebServices.CookieContainer = new System.Net.CookieContainer();
            _error = String.Empty;
        }
        public string Error
        {
            get
            {
                // Maps a null message, such as a null reply from ValidateUser, to an empty string.
                return _error == null ? string.Empty : _error;
            }
        }

        /// <summary>
        /// Returns false only when the service call throws; loggedin says whether a session exists.
        /// Before any accepted login it returns true with loggedin false and makes no service call.
        /// </summary>
        public bool IsSessionExists(out bool loggedin)
        {
            Connect.LogFunction("WordLorriLiaInterfaceLayer::IsSessionExists",
                string.Empty, string.Empty, string.Empty);
            loggedin = false;
            if (_initialLoginNotCompleted)
            {
                return true;
            }
            try
            {
                if (_ocWebServices.IsSessionExists())
                    loggedin = true;
                return true;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::IsSessionExists", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// The return value only reports whether the call completed; validated reports whether the
        /// credentials were accepted. A null or empty reply means acceptance. A non-empty reply is
        /// kept in Error as the rejection message while the method still returns true.
        /// </summary>
        public bool ValidateUser(string webservicesUrl, string emailAddress, string password, out bool validated)
        {
            Connect.LogFunction("WordLorriLiaInterfaceLayer::ValidateUser", 
                webservicesUrl, emailAddress, string.Empty);
            validated = false;
            try
            {
                // The URL is set before validating, so later calls on this proxy go to this
                // address even when the login is rejected.
                _ocWebServices.Url = webservicesUrl;
                _error = _ocWebServices.ValidateUser(emailAddress, password);
                if (string.IsNullOrEmpty(_error))
                {
                    validated = true;
                    // Only an accepted login saves the URL and email as defaults and lets
                    // IsSessionExists start querying the service.
                    Connect.UpdateUserDefaults(webservicesUrl, emailAddress);
                    _initialLoginNotCompleted = false;
                }
            }
            catch(Exception ex) 
            {
                Connect.LogError("WordLorriLiaInterfaceLayer::ValidateUser", ex.Message);
                _error = ex.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets the 2-tier table of LorriLia database items. 
        /// 1st tier is a list of databases (e.g. Internet Leads, GIts & Promotions, Contacts etc.)
        /// 2nd tier is for each database the fields available for mail merge
        /// </summary>
        /// <param name="dtParentChildItems"></param>
        /// <returns></returns>
        public bool GetMergeFields(out DataTable dtParentChildItems)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::GetMergeFields",
                    string.Empty, string.Empty, string.Empty);
                System.Data.DataSet dataSet = null;
                // Only the first table of the response is returned. An empty DataSet makes
                // Tables[0] throw, which ends in the catch with an empty table and false.
                dataSet = _ocWebServices.GetDataSet((int)OCServiceType.OCServiceTemplateParentChild, 15, string.Empty,string.Empty,string.Empty,-1);
                dtParentChildItems = dataSet.Tables[0];
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                dtParentChildItems = new DataTable();
                Connect.LogError("WordLorriLiaInterfaceLayer::GetMergeFields", ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds one string column per distinct merge field and one row per record the service
        /// returns for the selected contacts. The response's first row holds field names, and later
        /// rows hold values in the same column positions.
        /// </summary>
        public bool GetDataForMailMerge(List<string> arMergeFields,
            List<SelectItemsDlgItem> arSelectedContacts, out DataTable dtMergeData)
        {
            Connect.LogFunction("WordLorriLiaInterfaceLayer::GetDataForMailMerge", string.Empty, 
                string.Empty, string.Empty);
            try
            {
                // Get the data from web serice. Func #27 data is set of all contacts
                //sids that the member selected
                StringBuilder sb = new StringBuilder();
                // Joins the sids with single spaces, so a, b, c gives "a b c" and an empty
                // selection gives an empty string. Every item must be a SelectItemsDlgContactItem,
                // or the cast throws and the method returns false.
                for (int i = 0;i < arSelectedContacts.Count; i++)
                {
                    if (i != arSelectedContacts.Count - 1)
                        sb.Append(((SelectItemsDlgContactItem)arSelectedContacts[i]).SID + " ");
                    else
                        sb.Append(((SelectItemsDlgContactItem)arSelectedContacts[i]).SID);
                }
                System.Data.DataSet dataSet = _ocWebServices.GetDataByKey((int)OCServiceType.OCServiceTemplateKeyValue,15,sb.ToString());

                // The output table starts empty and gets string columns only, so every value
                // copied below goes through ToString.
                dtMergeData = new DataTable();
                // Build new data table that corresponds to the merge fields passed into 
                // this procedure
                bool columnValid = true;
                // Duplicate merge fields are added once at their first position; for example,
                // Name, City, Name yields the columns Name and City.
                foreach( string item in arMergeFields)
                {
                    foreach (DataColumn column in dtMergeData.Columns)
                    {
                        if (column.ColumnName == item)
                        {
                            columnValid = false;
                            break;
                        }
                    }
                    if (columnValid)
                        dtMergeData.Columns.Add(item, System.Type.GetType("System.String"));
                    // Resetting columnValid after each field keeps one duplicate from blocking the
                    // fields after it.
                    columnValid = true;
                }
                // Determine which columns in the data that has been passed are from the 
                // child table
                List<int> arIndexOfChildColumns = new List<int>();
                // For each output column, finds the response column whose header in row 0 matches
                // once dots become underscores; the header contact.firstName matches the merge
                // field contact_firstName. If the response has no rows, Rows[0] throws and the
                // method returns false.
                foreach(DataColumn column in dtMergeData.Columns)
                {
                    // A merge field with no matching name keeps index -1 and stays empty in the
                    // rows below.
                    arIndexOfChildColumns.Add(-1);
                    for (int i = 0; i < dataSet.Tables[0].Columns.Count;i++)
                    {
                        string name = dataSet.Tables[0].Rows[0][i].ToString();
                        if (column.ColumnName.Equals(name.Replace(".", "_")))
                        {
                            arIndexOfChildColumns[arIndexOfChildColumns.Count - 1] = i;
                            break;
                        }
                    }
                }
                // Starts at 1 to skip the header row, so a response holding only that row yields
                // columns but no data rows.
                for (int i = 1; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    DataRow row = dtMergeData.NewRow();
                    for (int j = 0; j < arIndexOfChildColumns.Count; j++)
                    {
                        if (arIndexOfChildColumns[j] != -1)
                            row[j] = dataSet.Tables[0].Rows[i][arIndexOfChildColumns[j]].ToString();
                    }
                    dtMergeData.Rows.Add(row);
                }

            }
            catch (Exception ex)
            {
                dtMergeData = new DataTable();
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::GetDataForMailMerge", ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets all confirmed contacts for the member. If selected campaign sid is passed in, 
        /// then those contacts sids are returned as the "selectd" contacts
        /// </summary>
        /// <param name="campaignSid"></param>
        /// <param name="contacts"></param>
        /// <returns></returns>
        public bool GetContacts(string campaignSid, 
            out SelectItemsDlgContactsCollection contacts)
        {
            Connect.LogFunction("WordLorriLiaInterfaceLayer::GetContacts",
                campaignSid, string.Empty, string.Empty);
            try
            {
                // Every contact row the service returns, with only sid, firstName and lastName,
                // becomes the collection's data before any preselection.
                DataSet dsAllContacts = _ocWebServices.GetDataSet((int)OCServiceType.OCServiceContact, -1, "sid,firstName,lastName",
                    string.Empty, string.Empty, -1);
                contacts = new SelectItemsDlgContactsCollection();
                contacts.CollectionData = dsAllContacts.Tables[0];
                // Get campaign contacts only if campaignsid is passed in
                if (campaignSid != string.Empty)
                {
                    DataSet dsCampaign = _ocWebServices.GetDataByKey((int)OCServiceType.OCServiceCampaignRecipients, -1, campaignSid);
                    // contactIds is a space-separated list, so "a b" gives a and b, and each is
                    // passed in turn to the collection's Selected setter. A recipients response
                    // with no rows throws here, and the caller gets a new collection and false.
                    string[] contactSids = dsCampaign.Tables[0].Rows[0]["contactIds"].ToString().Split(" ".ToCharArray());
                    foreach (string contactSid in contactSids)
                    {
                        contacts.Selected = contactSid;
                    }
                }
                
            }
            catch(Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::GetContacts", ex.Message);
                contacts = new SelectItemsDlgContactsCollection();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sets the selected organization for the member
        /// </summary>
        /// <param name="orgSidId"></param>
        /// <returns></returns>
        public bool SetOrg(string orgSidId)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::SetOrg", orgSidId, 
                    string.Empty, string.Empty);
                // A false reply from the service becomes a fixed message, and only exceptions are
                // logged.
                if (_ocWebServices.SetOrganization(orgSidId))
                    return true;
                else
                {
                    _error = "Unable to change to specified organization!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::SetOrg", ex.Message);
                return false;            
            }
        }
        /// <summary>
        /// Returns the selected Org from tblMember for the logged in member
        /// </summary>
        /// <param name="orgId"></param>
        /// <returns></returns>
        public bool GetOrgSid(out string orgId)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::GetOrgSid",
                    string.Empty, string.Empty, string.Empty);
                System.Data.DataSet ds = _ocWebServices.GetDataSet((int)OCServiceType.OcServiceSystemInfo, -1, 
                    string.Empty,string.Empty,string.Empty,-1);
                DataRow dr = ds.Tables[0].Rows[0];
                // Reads orgSid from the first row of the system-info response. On any failure,
                // including a missing row or a non-string value, the caller gets "-1" instead.
                orgId = (string) dr["orgSid"];
                return true;
            }
            catch (Exception ex)
            {
                orgId = "-1";
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::GetOrgSid", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Gets all campaigns from tblMarket Campaign that are available to member
        /// by received request. 
        /// </summary>
        /// <param name="campaigns"></param>
        /// <returns></returns>
        public bool GetCampaigns(out CampaignCollection campaigns)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::GetCampaigns",
                    string.Empty, string.Empty, string.Empty);
                DataSet ds = _ocWebServices.GetDataSet((int)OCServiceType.OCServiceCampaign, -1, string.Empty, string.Empty,
                    string.Empty, -1);
                campaigns = new CampaignCollection(ds.Tables[0]);
                return true;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::GetCampaigns", ex.Message);
                // On failure the caller still gets a CampaignCollection from the parameterless
                // constructor rather than null.
                campaigns = new CampaignCollection();
                return false;
            }
        }
        /// <summary>
        /// Updates campaign info and the attached file
        /// </summary>
        /// <param name="campaignSid"></param>
        /// <param name="attachmentSid"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public bool UpdateCampaign(string campaignSid, string attachmentSid, string name, string description)
        {
            try
            {
                // The info is written before the attachment. If the info step fails, the
                // attachment is not touched; if the attachment step fails, the new name and
                // description stay saved.
                Connect.LogFunction("WordLorriLiaInterfaceLayer::UpdateCampaign",
                    campaignSid, attachmentSid, name);
                // Update name and description. If failed, jump out
                if (!UpdateCampaignInfo(campaignSid, name, description))
                    return false;
                // Update attachment. If failed, jump out
                if (!UpdateCampaignAttachment(campaignSid, name, attachmentSid))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::UpdateCampaign", ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Rewrites the attachment row with the given attachment sid, using the bytes from
        /// Connect.Wia.GetCampaignBytes and a file name taken from the campaign name, so Spring
        /// gives Spring.doc.
        /// </summary>
        private bool UpdateCampaignAttachment(string campaignSid, string campaignName, string attachmentSid)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::UpdateCampaignAttachment",
                    campaignSid, attachmentSid, string.Empty);
                // Get document bytes
                byte[] bytes;
                if (!Connect.Wia.GetCampaignBytes(out bytes))
                {
                    _error = Connect.Wia.Error;
                    return false;
                }
                // Build datatable for wed service update
                System.IO.StringReader sReader = new System.IO.StringReader(_ocWebServices.GetXmlSchema((int)OCServiceType.OCServiceAttachment));
                DataSet dsDocument = new DataSet();
                dsDocument.ReadXmlSchema(sReader);
                sReader.Close();
                dsDocument.Tables.Add(new DataTable());
                DataTable dtDocument = dsDocument.Tables[0];
                DataRow drDocument = dtDocument.NewRow();
                drDocument["sid"] = attachmentSid;
                drDocument["fileName"] = campaignName + ".doc";
                drDocument["documentKey"] = string.Empty;
                drDocument["documentDescription"] = string.Empty;
                // Both attachment methods set the same fixed applicationId and
                // applicationSecondaryId and store the document unzipped.
                drDocument["applicationId"] = (int)ApplicationType.Campaigns;
                drDocument["applicationSecondaryId"] = 1;
                drDocument["id"] = campaignSid;
                drDocument["isZipped"] = false;
                drDocument["bytes"] = bytes;
                dtDocument.Rows.Add(drDocument);
                DataSet ds = _ocWebServices.Update((int)OCServiceType.OCServiceAttachment, dsDocument);
                // The service reports the outcome in errorDescription of the first returned row,
                // and a null or empty value means success. A DBNull there makes the string cast
                // throw, which lands in the catch.
                _error = (string)ds.Tables[0].Rows[0]["errorDescription"];
                if (string.IsNullOrEmpty(_error))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::UpdateCampaignAttachment", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Saves campaign info and the attached file as an email creative for the selected campaign
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public bool SaveCampaign(string name, string description)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::SaveCampaign",
                    name, description, string.Empty);
                // Insert & Save campaign info to database
                string campaignSid;
                // The campaign record must be inserted first, because its new sid becomes the id
                // of the attachment row.
                if (!InsertCampaignInfo(name, description, out campaignSid))
                    return false;
                // Set connect's camapaign sid to the one returned from web service
                Connect.Wia.CampaignSID = campaignSid;
                // Get campaign file bytes
                byte[] bytes;
                // If fetching the bytes or inserting the attachment fails, the campaign record
                // inserted above is not removed.
                if (!Connect.Wia.GetCampaignBytes(out bytes))
                {
                    _error = Connect.Wia.Error;
                    return false;
                }
                // Save campaign file to database
                if (!InsertCampaignAttachment(campaignSid, name, bytes))
                {
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::SaveCampaign", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Inserts campaign file to database using Generic web service
        /// </summary>
        /// <param name="campaignBytes"></param>
        /// <returns></returns>
        private bool InsertCampaignAttachment(string campaignSid, string campaignName, byte[] campaignBytes)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::InsertCampaignAttachment",
                    campaignSid, string.Empty, string.Empty);
                System.IO.StringReader sReader = new System.IO.StringReader(_ocWebServices.GetXmlSchema((int)OCServiceType.OCServiceAttachment));
                DataSet dsFileAttachment = new DataSet();
                dsFileAttachment.ReadXmlSchema(sReader);
                sReader.Close();
                dsFileAttachment.Tables.Add(new DataTable());
                DataTable dtFileAttachment = dsFileAttachment.Tables[0];
                DataRow drFileAttachment = dtFileAttachment.NewRow();
                // Unlike UpdateCampaignAttachment, sid is left empty here, and the document is
                // tied to the campaign only through id.
                drFileAttachment["sid"] = string.Empty;
                drFileAttachment["fileName"] = campaignName + ".doc";
                drFileAttachment["documentKey"] = string.Empty;
                drFileAttachment["documentDescription"] = string.Empty;
                drFileAttachment["applicationId"] = (int)ApplicationType.Campaigns;
                drFileAttachment["applicationSecondaryId"] = 1;
                drFileAttachment["id"] = campaignSid;
                drFileAttachment["isZipped"] = false;
                drFileAttachment["bytes"] = campaignBytes;
                dtFileAttachment.Rows.Add(drFileAttachment);
                DataSet ds = _ocWebServices.Insert((int)OCServiceType.OCServiceAttachment, dsFileAttachment);
                _error = (string)ds.Tables[0].Rows[0]["errorDescription"];
                if (string.IsNullOrEmpty(_error))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::InsertCampaignAttachment", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Inserts campaign name and description to database using Generic web service
        /// </summary>
        /// <returns></returns>
        private bool InsertCampaignInfo(string name, string description, out string campaignSid)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::InsertCampaignInfo",
                 name, description, string.Empty);
                System.IO.StringReader sReader = new System.IO.StringReader(_ocWebServices.GetXmlSchema((int)OCServiceType.OCServiceCampaign));
                DataSet dsCampaignInfo = new DataSet();
                dsCampaignInfo.ReadXmlSchema(sReader);
                sReader.Close();
                // Unlike the attachment methods, no table is added, so the campaign schema must
                // define at least one table or Tables[0] throws.
                DataRow drCampaignInfo = dsCampaignInfo.Tables[0].NewRow();
                drCampaignInfo["name"] = name;
                drCampaignInfo["description"] = description;
                dsCampaignInfo.Tables[0].Rows.Add(drCampaignInfo);
                DataSet ds = _ocWebServices.Insert((int)OCServiceType.OCServiceCampaign, dsCampaignInfo);
                _error = (string)ds.Tables[0].Rows[0]["errorDescription"];
                if (string.IsNullOrEmpty(_error))
                {
                    // The new campaign's sid is read from the response row; any failure path hands
                    // back an empty sid.
                    campaignSid = ds.Tables[0].Rows[0]["sid"].ToString();
                    return true;
                }
                campaignSid = string.Empty;
                return false;
            }
            catch(Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::InsertCampaignInfo", ex.Message);
                campaignSid = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Updates campaign name and description in the database 
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public bool UpdateCampaignInfo(string sid, string name, string description)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::UpdateCampaignInfo",
                    sid, name, description);
                // Build dataset for campaign info
                System.IO.StringReader sReader = new System.IO.StringReader(_ocWebServices.GetXmlSchema((int)OCServiceType.OCServiceCampaign));
                DataSet dsCampaignInfo = new DataSet();
                dsCampaignInfo.ReadXmlSchema(sReader);
                sReader.Close();
                DataRow drCampaignInfo = dsCampaignInfo.Tables[0].NewRow();
                // sid selects the campaign to update. Only name and description are filled, so any
                // other schema columns go in with the defaults NewRow gives them.
                drCampaignInfo["sid"] = sid;
                drCampaignInfo["name"] = name;
                drCampaignInfo["description"] = description;
                dsCampaignInfo.Tables[0].Rows.Add(drCampaignInfo);
                DataSet ds = _ocWebServices.Update((int)OCServiceType.OCServiceCampaign, dsCampaignInfo);
                _error = (string)ds.Tables[0].Rows[0]["errorDescription"];
                if (string.IsNullOrEmpty(_error)) 
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::UpdateCampaignInfo", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Updates the campaign recipients
        /// </summary>
        /// <param name="campaignSid"></param>
        /// <param name="arSelectedContacts"></param>
        /// <returns></returns>
        public bool UpdateCampaignRecipients(string campaignSid, List<SelectItemsDlgItem> arSelectedContacts)
        {

            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::UpdateCampaignRecipients", 
                    campaignSid, string.Empty, string.Empty);
                // Ignore if billboard type of campaign
                if (campaignSid == string.Empty)
                {
                    Connect.LogInfo("WordLorriLiaInterfaceLayer::UpdateCampaignRecipients",
                        "Campaign SID is empty string");
                    return true;
                }
                // Uses the same space-joined sid list as GetDataForMailMerge, so a, b gives "a b"
                // and an empty selection sends an empty string.
                StringBuilder sb = new StringBuilder();
                // Create string of contac sids seperated by space
                for (int i = 0; i < arSelectedContacts.Count; i++)
                {
                    if (i != arSelectedContacts.Count - 1)
                        sb.Append(((SelectItemsDlgContactItem)arSelectedContacts[i]).SID + " ");
                    else
                        sb.Append(((SelectItemsDlgContactItem)arSelectedContacts[i]).SID);
                }
                string schema = _ocWebServices.GetXmlSchema((int)OCServiceType.OCServiceCampaignRecipients);
                System.IO.StringReader sReader = new System.IO.StringReader(schema);
                DataSet ds = new DataSet();
                ds.ReadXmlSchema(sReader);
                sReader.Close();
                DataRow dr = ds.Tables[0].NewRow();
                dr["sid"] = campaignSid;
                // This is the same contactIds field that GetContacts splits on spaces to preselect
                // contacts.
                dr["contactIds"] = sb.ToString();
                ds.Tables[0].Rows.Add(dr);
                DataSet dsUpdate = _ocWebServices.Update((int)OCServiceType.OCServiceCampaignRecipients, ds);
                // Success is judged as in the campaign updates: a null or empty errorDescription
                // in the first returned row.
                _error = (string)dsUpdate.Tables[0].Rows[0]["errorDescription"];
                if (string.IsNullOrEmpty(_error))
                    return true;
                return false;

            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::UpdateCampaignRecipients", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Gets all orgs of the member from tblMemberOrgs
        /// </summary>
        /// <param name="arOrgs"></param>
        /// <returns></returns>
        public bool GetMemberOrgs(out List<Org> arOrgs)
        {
            // The list is assigned before the try, so a failure still hands the caller a list
            // holding any orgs added before the error.
            arOrgs = new List<Org>();
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::GetMemberOrgs",
                    string.Empty, string.Empty, string.Empty);
                // First get the current org for the member from tblMember
                System.Data.DataSet ds = _ocWebServices.GetDataSet((int)OCServiceType.OcServiceSystemInfo, -1, string.Empty, string.Empty,
                    string.Empty, -1);
                DataRow dr = ds.Tables[0].Rows[0];
                // The current org sid is read first so the matching org can be flagged as default
                // while the list is built; if none matches, no org is flagged.
                string currOrgSid = (string)dr["orgSid"];
                // Get all orgs from tblMemberOrgs
                ds = _ocWebServices.GetDataSet((int)OCServiceType.OCServiceGroup, -1, string.Empty, string.Empty,string.Empty, -1);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The string casts throw on a DBNull sid or orgName, which ends in the catch
                    // with a partial list.
                    Org org = new Org((string)row["sid"], (string)row["orgName"]);
                    if (org.OrgID.Equals(currOrgSid))
                        org.IsDefault = true;
                    arOrgs.Add(org);
                }
                return true;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::GetMemberOrgs", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Sets the org for the member in tblMember
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public bool SetOrganization(string sid)
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::SetOrganization", sid,
                    string.Empty, string.Empty);
                // Makes the same service call as SetOrg and differs only in the failure message.
                if (!_ocWebServices.SetOrganization(sid))
                {
                    _error = "Unable to change to new Organization.";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::SetOrganization", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Logs off member from webservice session if already logged in
        /// </summary>
        /// <returns></returns>
        public bool LogOff()
        {
            try
            {
                Connect.LogFunction("WordLorriLiaInterfaceLayer::LogOff",
                    string.Empty, string.Empty, string.Empty);
                bool loggedIn;
                // Before the first accepted login this returns true at once, because
                // IsSessionExists then reports no session without calling the service.
                if (!IsSessionExists(out loggedIn))
                    return false;
                if (!loggedIn)
                    return true;
                // The result of SessionOver is not checked, so reaching this line counts as a
                // successful log-off unless it throws.
                _ocWebServices.SessionOver();
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                Connect.LogError("WordLorriLiaInterfaceLayer::LogOff", ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes campaign and campaign attachment from database using webservice
        /// </summary>
        /// <param name="campaignSid"></param>
        /// <param name="attachmentSid"></param>
        /// <returns></returns>
        public bool DeleteCampaign(string campaignSid, string attachmentSid)
        {
            try
            {
                // The campaign record is deleted before its attachment, so if the second delete
                // fails the campaign is already gone. This method writes nothing to the log.
                bool succeed = _ocWebServices.Delete((int)OCServiceType.OCServiceCampaign, campaignSid);
                if (!succeed)
                {
                    _error = "Unknown error! Unable to delete name and description of campaign.";
                    return false;
                }
                succeed = _ocWebServices.Delete((int)OCServiceType.OCServiceAttachment, attachmentSid);
                if (!succeed)
                {
                    _error = "Unknown error! Unable to delete campaign document.";
                    return false;
                }

            }
            catch (Exception ex)
            {
                _error = ex.Message;
                return false;
            }
            return true;
        }

        #endregion
    }
}
