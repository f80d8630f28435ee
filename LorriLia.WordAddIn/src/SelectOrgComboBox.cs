/*
 * Combo box that fills itself with the member's organizations when it is constructed and switches
 * the active organization whenever the user picks another. Loading and switching both go through
 * Connect.Oc. If loading fails, the list stays empty, the message is kept in Error, and no change
 * handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    public class SelectOrgComboBox : ComboBox
    {
        #region Protected Fields
        protected string _error;
        #endregion
        #region Public Methods
        public SelectOrgComboBox()
        {
            _error = string.Empty;
            if (Connect.Oc != null)
            {
                List<Org> arOrgs;
                if (!Connect.Oc.GetMemberOrgs(out arOrgs))
                {
                    _error = Connect.Oc.Error;
                    return;
                }
                for (int i = 0; i < arOrgs.Count; i++)
                {
                    Items.Add(arOrgs[i]);
                    // If no org is flagged as default, SelectedIndex stays at -1; if several are
                    // flagged, the last one wins.
                    if (arOrgs[i].IsDefault)
                        SelectedIndex = i;
                }
                // The handler is subscribed only after the list is filled, so setting
                // SelectedIndex above does not trigger a SetOrg call.
                this.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
            }
        }
        #endregion
        #region Private Methods
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            Connect.LogEvent("SelectOrgComboBox::OnSelectedIndexChange", "Selected Org Changed");
            if (!Connect.Oc.SetOrg(((Org)this.SelectedItem).OrgID))
            {
                MessageBox.Show(Connect.Oc.Error);
            }
        }
        #endregion
        #region Public Properties
        public string Error
        {
            get
            {
                return _error;
            }
        }
        #endregion
    }
}
