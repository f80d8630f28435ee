using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Office = Microsoft.Office.Core;

namespace LorriLia.WordAddIn
{
    /// <summary>
	/// Menu generates and manages the Menu of the LorriLia Word Add-In
	/// </summary>
	public class Menu
	{
		#region members
		
		// the individual menu items
		protected SelectItemsDlg	_dlgContacts;
		/// <summary>
		/// Passed where COM methods take optional arguments that should use their defaults.
		/// </summary>
		protected object			missing = System.Reflection.Missing.Value;
        protected Office.CommandBarButton _miSignOnOff = null;
        protected Office.CommandBarButton _miInsertFields = null;
        protected Office.CommandBarButton _miMailMerge = null;
        protected Office.CommandBarButton _miSaveAsToLorriLia = null;
        protected Office.CommandBarButton _miCampaignInfo = null;
        /// <summary>
        /// Decides whether the sign-on item logs in or logs off, and is kept in step with its
        /// caption and the enabled items.
        /// </summary>
        protected LoginState _loginState;
      
        // Menubars and popups
        protected Office.CommandBar _menubar;
        protected Office.CommandBarPopup _cmdBarControl;

        #endregion members

        #region constructor
        /// <summary>
        /// Replaces any menu left behind with a new LorriLia popup on Word's active menu bar. It
        /// starts logged off, with only the login item enabled.
        /// </summary>
        public Menu()
        {
            DeleteAnyExistingMenu();

            _menubar = Connect.Wia.Application.CommandBars.ActiveMenuBar;
            // A permanent control: one left behind is what DeleteAnyExistingMenu and DeleteMenu
            // find by its tag.
            _cmdBarControl = (Office.CommandBarPopup)_menubar.Controls.Add(Office.MsoControlType.msoControlPopup,
                                                                           missing, missing, missing, false);
            _cmdBarControl.Caption = "LorriLia";
            _cmdBarControl.Tag = "LorriLiaMenu";

            _miSignOnOff = AddMenuItem("&Login to LorriLia", OnSignOnOffClick);
            _miInsertFields = AddMenuItem("Insert Campaign Fields", OnActivateInsertMergeFieldDlg);
            _miMailMerge = AddMenuItem("Execute Mail Merge", OnExecuteMailMerge);
            _miSaveAsToLorriLia = AddMenuItem("Save As to LorriLia", OnExecuteSaveAsToLorriLia);
            _miCampaignInfo = AddMenuItem("Campaign Info", OnExecuteCampaignInfo);

            LogUserOff();
        }

        private Office.CommandBarButton AddMenuItem(string caption,
                                                    Office._CommandBarButtonEvents_ClickEventHandler onClick)
        {
            Office.CommandBarButton menuItem = (Office.CommandBarButton)_cmdBarControl.Controls.Add(
                Office.MsoControlType.msoControlButton, missing, missing, missing, false);
            menuItem.Caption = caption;
            menuItem.Click += onClick;
            return menuItem;
        }
        #endregion constructor

        #region public properties
        /// <summary>
        /// Counts only the top-level controls of _menubar, returned as text for logging.
        /// </summary>
        public string MenuItemCount
        {
            get
            {
                return "Menu Items Count: " + _menubar.Controls.Count.ToString();
            }
        }

        #endregion public properties &
        //------------------------------------------------------------------
        #region event handlers
        //------------------------------------------------------------------
       
        public bool IsUserValidated()
        {
            Connect.LogInfo("Menu::IsUserValidated", "Checking IsSessionExists");
            bool bSessionExists, bRet;

            LogInDlg dlgLogIn;

            // A false return means the call itself failed; whether a session exists comes back
            // separately in bSessionExists.
            bRet = Connect.Oc.IsSessionExists(out bSessionExists);
            if (bRet == false)
            {
                MessageBox.Show(Connect.Oc.Error);
                return false;
            }

            // session exists, return
            if(bSessionExists == true)
                return true;


            // there are none, 
            // popup the dialog for the user to login
            using (dlgLogIn = new LogInDlg())
            {
                // Only OK counts as validated; Cancel, closing the window or a failed service call all
                // return false.
                if (dlgLogIn.ShowDialog() == DialogResult.OK)
                    return true;
            }

            return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// This is the Event Handler for LogonOff
        /// </summary>
        //------------------------------------------------------------------
        public void OnSignOnOffClick(Office.CommandBarButton Ctrl,
                                     ref bool CancelDefault)
		{
            // Toggles between logging in and logging off depending on _loginState.
            Connect.LogSubTitle("Menu::OnSignOnOffClick", "Menu Option");

            // login
            if(_loginState.Equals(LoginState.LoggedOff) == true) {
               
                //******************************************************
                // When logging on, make sure that there
                // is at least one session
                // Let the user decide, re-using or restarting
                //******************************************************
                if (IsUserValidated())
                {   

                    // Show or hide other menu options depending upon login
                    _loginState = LoginState.LoggedIn;
                    // LogUserOff puts this caption back and disables the same items again.
                    _miSignOnOff.Caption = "&Log Off";
                    _miInsertFields.Enabled = true;
                    _miMailMerge.Enabled = true;
                    _miSaveAsToLorriLia.Enabled = true;

                    // show campaign info option only if the current document is part of a campaign
                    if(Connect.Wia.CampaignSID != string.Empty)
                        _miCampaignInfo.Enabled = true;
                }
                //***************
            }
            // logoff
            else
                LogUserOff();
		}

        private void OnActivateInsertMergeFieldDlg(Office.CommandBarButton Ctrl,
                                                   ref bool CancelDefault)
        {
            Connect.LogSubTitle("Menu::OnActivateInsertMergeFieldDlg", "Menu Option");

            // Checked before validation so no login prompt appears when there is no document to
            // act on.
            if (Connect.Wia.DocumentCount == 0)
            {
                MessageBox.Show("This menu option requires at least one document to be opened!");
                return;
            }

            //******************************************************
            // make sure that the user is logged on
            //******************************************************
            if (IsUserValidated() == false)
            {
                // A declined or failed login also resets the menu, so the items stay disabled
                // while logged off.
                LogUserOff();
                return;
            }
            //***************

            Connect.ShowMergeFieldsDlg(true);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// This is the Event Handler for Execute Mail Merge
        /// </summary>
        //------------------------------------------------------------------
        private void OnExecuteMailMerge(Office.CommandBarButton Ctrl,
                                        ref bool CancelDefault)
        {
            Connect.LogSubTitle("Menu::OnExecuteMailMerge", "Menu Option");

            List<string> lstMergeFields = null;
            List<Org> orgs;
            SelectItemsDlgContactsCollection cc;
            DataTable dtData;
            bool bRet;

            if (Connect.Wia.DocumentCount == 0)
            {
                MessageBox.Show("This menu option requires at least one document to be opened!");
                return;
            }

            // -------------------------------------------------------
            // make sure there are Campaign Fields in the document
            // -------------------------------------------------------
            if (Connect.Wia.MergeFieldCount == 0)
            {
                MessageBox.Show("This menu option requires at least one Campaign field to be present!");
                // The item stays disabled until something sets MailMergeEnabled again or the user
                // logs in again.
                Connect.Menu.MailMergeEnabled = false;

                return;
            }
            // ------------------------------------------------------- 

            //******************************************************
            // make sure that the user is logged on
            //******************************************************
            if (IsUserValidated() == false)
            {
                LogUserOff();
                return;
            }
            //***************

            cc = null;
            Connect.LogInfo("Menu::OnExecuteMailMerge", "Getting contacts");
            // Contacts come for the document's campaign in the currently active organization.
            bRet = Connect.Oc.GetContacts(Connect.Wia.CampaignSID, out cc);
            if (bRet == false)
            {
                MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // get the member orgs
            Connect.LogInfo("Menu::OnExecuteMailMerge", "Getting Member Orgs");
            // The member orgs fill the dialog's org list; picking one reloads contacts through
            // OnOrgListSelectedIndexChanged.
            bRet = Connect.Oc.GetMemberOrgs(out orgs);
            if (bRet == false)
            {
                MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // The previous run's dialog is released before a new one is made.
            if (_dlgContacts != null)
                _dlgContacts.Dispose();
            _dlgContacts = new SelectItemsDlg();
            _dlgContacts.Items = cc;
            _dlgContacts.MemberOrgs = orgs;

            _dlgContacts.ButtonDoneText = "Execute Mail Merge";
            // A new dialog is created on every run, so this handler is never attached twice to one
            // combo.
            _dlgContacts.cbOrgs.SelectedIndexChanged += new EventHandler(OnOrgListSelectedIndexChanged);
            _dlgContacts.ShowDialog();
            // Any result other than OK leaves both the document and the service untouched.
            if (_dlgContacts.DialogResult != DialogResult.OK)
                return;

            try
            {
                // The merge makes its new document the active one, so the campaign is read first.
                string campaignSid = Connect.Wia.CampaignSID;

                // get the names of all merge fields
                Connect.LogInfo("Menu::OnExecuteMailMerge", "Getting Word Mail Merge Fields");
                // The field names in the document decide which columns GetDataForMailMerge
                // returns.
                lstMergeFields = Connect.Wia.MergeFields;

                // get the data from LorriLia
                bRet = Connect.Oc.GetDataForMailMerge(lstMergeFields, _dlgContacts.SelectedItems, out dtData);
                
                // error retrieving mail merge data from LorriLia
                if (bRet == false)
                {
                    MessageBox.Show(Connect.Oc.Error);
                    return;
                }

                Connect.LogInfo("Menu::OnExecuteMailMerge", "Executing Mail Merge");
                // now execute the mail merge
                bRet = Connect.Wia.ExecuteMailMerge(dtData);
                // A failed merge is shown and leaves the campaign's recipients as they were.
                if (bRet == false)
                {
                    Connect.LogError("Menu::OnExecuteMailMerge", Connect.Wia.Error);
                    MessageBox.Show(Connect.Wia.Error);
                    return;
                }

                // now update lorrilia
                bRet = Connect.Oc.UpdateCampaignRecipients(campaignSid, _dlgContacts.SelectedItems);
                if (bRet == false)
                {
                    Connect.LogError("Menu::OnExecuteMailMerge", Connect.Oc.Error);
                    MessageBox.Show(Connect.Oc.Error);
                }

            }
            catch (Exception ex)
            {
                // Errors from Word or the service inside the try are logged and shown here instead
                // of leaving the button event.
                Connect.LogError("Menu::OnExecuteMailMerge", ex.Message);

                MessageBox.Show(ex.Message);
            }

        }

        //------------------------------------------------------------------
        /// <summary>
        /// Event Handler for changing Orgs
        /// </summary>
        //------------------------------------------------------------------
        private void OnOrgListSelectedIndexChanged(object sender, EventArgs e)
        {
            Connect.LogEvent("Menu::OnOrgListSelectedIndexChanged", "User Changed Orgs");

            // The combo items must be Org instances; the selected OrgID becomes the active
            // organization before contacts are fetched.
            string orgSid = ((Org)((ComboBox)sender).SelectedItem).OrgID;
            bool bRetVal;

            // set the organization to the one selected
            bRetVal = Connect.Oc.SetOrganization(orgSid);
            if (bRetVal == false)
            {
                System.Windows.Forms.MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // get contacts for chosen Org
            SelectItemsDlgContactsCollection cc;
            cc = null;
            Connect.LogInfo("Menu::OnOrgListSelectedIndexChanged", "Getting contacts for selected Org");
            // Contacts are fetched again for the same campaign, now in the newly active
            // organization.
            bRetVal = Connect.Oc.GetContacts(Connect.Wia.CampaignSID, out cc);
            if (bRetVal == false)
            {
                MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // Replaces the whole item list in the open dialog.
            _dlgContacts.Items = cc;

        }

        //------------------------------------------------------------------
        /// <summary>
        /// This is the Event Handler for SaveAsLorriLia
        /// </summary>
        //------------------------------------------------------------------
        private void OnExecuteSaveAsToLorriLia(Office.CommandBarButton Ctrl,
                                                 ref bool CancelDefault)
        {
            Connect.LogSubTitle("Menu::OnExecuteSaveAsToLorriLia", "Menu Option");

            SaveAsCampaignDlg dlgSaveAsCampaign;
            int curWordLeft;
            int curWordTop;

            if (Connect.Wia.DocumentCount == 0)
            {
                MessageBox.Show("This menu option requires at least one document to be opened!");
                return;
            }

            //******************************************************
            // make sure that the user is logged on
            //******************************************************
            if (IsUserValidated() == false)
            {
                LogUserOff();
                return;
            }
            //***************

            // bring up wizard
            dlgSaveAsCampaign = new SaveAsCampaignDlg();
            // Word gives Left and Top in points; times 96/72 gives pixels at 96 DPI. Example: Left
            // 300 pt becomes 399 px, so the dialog sits at 529.
            curWordLeft = (int)(Connect.Wia.Application.Left * 1.333333);
            curWordTop = (int)(Connect.Wia.Application.Top * 1.333333);
            dlgSaveAsCampaign.Left = curWordLeft + 130;
            dlgSaveAsCampaign.Top = curWordTop + 150;

            dlgSaveAsCampaign.ShowDialog();
            dlgSaveAsCampaign.Dispose();

        }





        /// <summary>
        /// Looks in the active org first, then switches through every other member org. Returns
        /// null with error set on any failed call or when no org holds sid.
        /// </summary>
        public static Campaign GetCampaign(string sid, out string error)
        {
            error = String.Empty;

            CampaignCollection cc;
            string orgSid = String.Empty;

            Connect.LogFunction("Menu::OnExecuteCampaignInfo", String.Empty, String.Empty, 
                                String.Empty);

            // Get all campaigns
            if(Connect.Oc.GetCampaigns(out cc) == false)
            {
                error = Connect.Oc.Error;
                return null;
            }

            // check if one of them matches
            int ind;
            Campaign cm;
            cm = cc.GetCampaign(sid, out ind);
            if(cm != null)
                return cm;
            else
            {
                // get all Orgs
                List<Org> orgs;
                if(Connect.Oc.GetMemberOrgs(out orgs) == false)
                {
                    error = Connect.Oc.Error;
                    return null;
                }

                // Get current Org SID
                if (Connect.Oc.GetOrgSid(out orgSid) == false)
                {
                    error = Connect.Oc.Error;
                    return null;
                }

                // loop thru them to look for the Campaign we are looking for
                foreach (Org org in orgs)
                {
                    // current org already taken care of
                    if (org.OrgID == orgSid)
                        continue;

                    // GetCampaigns takes no org argument, so the active org is switched before
                    // each lookup.
                    if(Connect.Oc.SetOrg(org.OrgID) == false)
                    {
                        error = Connect.Oc.Error;
                        Connect.Oc.SetOrg(orgSid);
                        return null;
                    }

                    if(Connect.Oc.GetCampaigns(out cc) == false)
                    {
                        error = Connect.Oc.Error;
                        Connect.Oc.SetOrg(orgSid);
                        return null;
                    }

                    // check if campaign is here
                    cm = cc.GetCampaign(sid, out ind);
                    if (cm == null)
                        continue;

                    // reset org to original org
                    if(Connect.Oc.SetOrg(orgSid) == false)
                    {
                        error = Connect.Oc.Error;
                        return null;
                    }

                    // The original org was set again just above, so the caller carries on in the
                    // org it started in.
                    return cm;
                }

                // Also reached when the active org is the only member org. The original org is
                // set again, so the caller carries on in the org it started in.
                Connect.Oc.SetOrg(orgSid);
                error = "Campaign was not found in any of your organizations.";
                return null;
            }
        }
       
        
        //------------------------------------------------------------------
        /// <summary>
        /// This is the Event Handler for Campaign Info
        /// </summary>
        //------------------------------------------------------------------
        private void OnExecuteCampaignInfo(Office.CommandBarButton Ctrl,
                                           ref bool CancelDefault)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Get current campaign SID
            string campSid;
            campSid = Connect.Wia.CampaignSID;
            string error;
            // May switch the active organization while searching.
            Campaign cm = GetCampaign(campSid, out error);
            if(cm == null)
            {
                MessageBox.Show(error);
                return;
            }

            Cursor.Current = Cursors.Default;

                // Now display campaign info
            CampaignInfoDlg dlgCampInfo = new CampaignInfoDlg();

            dlgCampInfo.CampaignName = cm.Name;
            dlgCampInfo.CampaignDescription = cm.Description;

            // popup the campaign info form at the top left of word window
            int curWordLeft = (int)(Connect.Wia.Application.Left * 1.333333);
            int curWordTop = (int)(Connect.Wia.Application.Top * 1.333333);
            dlgCampInfo.Left =  curWordLeft + 130;
            dlgCampInfo.Top = curWordTop + 150;
            dlgCampInfo.ShowDialog();
            dlgCampInfo.Dispose();
        }
        //------------------------------------------------------------------
        public LoginState LoginState
        {
            get { return _loginState; }
        }
        //------------------------------------------------------------------
        public void LogUserOff()
        {
            // Hides the merge fields panel and resets every menu item to the logged-off state.
            Connect.LogFunction("Menu::LogUserOff", string.Empty, string.Empty,
                                string.Empty);
            //******************************************************
            // When logging off, turn off merge fields panel in any case
            //******************************************************
            Connect.ShowMergeFieldsDlg(false);
            //***************

            // Ok logout
            bool bRet = Connect.Oc.LogOff();
            // A failed server logoff is only reported; the menu is still reset below.
            if (bRet == false)
            {
                System.Windows.Forms.MessageBox.Show(Connect.Oc.Error);
            }

            // show or hide other menu options depending upon login
            _miSignOnOff.Caption = "&Login to LorriLia";
            _loginState = LoginState.LoggedOff;
            _miInsertFields.Enabled = false;
            _miMailMerge.Enabled = false;
            _miSaveAsToLorriLia.Enabled = false;
            _miCampaignInfo.Enabled = false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Delete any Menu remaining behind
        /// </summary>
        //------------------------------------------------------------------
        private void DeleteAnyExistingMenu()
        {
            Connect.LogFunction("Menu::DeleteAnyExistingMenu", string.Empty, string.Empty,
                                string.Empty);
            try
            {
				// Finds a visible popup tagged LorriLiaMenu anywhere on the active menu bar,
				// submenus included, so an earlier menu is not left beside a new one.
				Office.CommandBarPopup cmControl = (Office.CommandBarPopup) Connect.Wia.Application.CommandBars.ActiveMenuBar.FindControl(Office.MsoControlType.msoControlPopup, 
                                                                                                                                                System.Type.Missing, "LorriLiaMenu", true, true);
				if (cmControl != null) 
				{
					cmControl.Delete(true);
				} 
			}
			catch (Exception e)
			{
                // Failures are logged and shown instead of leaving this method.
                Connect.LogError("Menu::DeleteAnyExistingMenu", e.Message);

				MessageBox.Show(e.Message);
			}
		}

        //------------------------------------------------------------------
        public bool MailMergeEnabled
        {
            set
            {
                _miMailMerge.Enabled = value;
            }
        }
        //------------------------------------------------------------------
        public bool MenuEnabled
        {
            get
            {
                // Enables or disables the whole popup, all its items included.
                return _cmdBarControl.Enabled;
            }
            set
            {
                _cmdBarControl.Enabled = value;
            }
        }
        //------------------------------------------------------------------
        public bool CampaignInfoEnabled
        {
            get
            {
                return _miCampaignInfo.Enabled;
            }
            set
            {
                _miCampaignInfo.Enabled = value;
            }
        }
        #endregion event handlers
    }
}
