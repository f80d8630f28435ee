/*
 * Lets the user save the active Word document to LorriLia as a campaign of the organization picked
 * in cbOrg, and manage that organization's campaigns. RenderCampaigns loads the campaign list into
 * _cc and the list view. It runs when the dialog is built, after every organization change, and
 * after each rename, properties edit or delete, so _cc always reflects the latest load. Save
 * classifies the typed name with _cc.GetCampaignType, then creates, updates or, after
 * confirmation, overwrites a campaign through Connect.Oc. On success it records the organization
 * on Connect.Wia and closes with OK.
 */
using System;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    /// <summary>
    /// Wizard that saves the active document to LorriLia as a campaign of the chosen organization:
    /// a new campaign, its own campaign updated, or another one overwritten. The organization's
    /// campaigns can also be renamed, edited and deleted here.
    /// </summary>
    public class SaveAsCampaignDlg : Form
    {
        /// <summary>
        /// Campaigns of the organization selected in cbOrg, replaced on every RenderCampaigns call.
        /// The handlers below index it with the list view's selected index, so they rely on Render
        /// listing the campaigns in _cc's order.
        /// </summary>
        CampaignCollection _cc;
        private Label lblOrg;
        private SelectOrgComboBox cbOrg;
        private Label lblCampaigns;
        private ListView lvCampaigns;
        private Button btnRename;
        private Button btnProperties;
        private Button btnDelete;
        private Label lblName;
        private TextBox tbName;
        private Label lblDescription;
        private TextBox tbDescription;
        private Button btnSave;
        private Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        public SaveAsCampaignDlg()
        {
            InitializeComponent();

            // Added after the combo box's own handler, which switches the organization first.
            cbOrg.SelectedIndexChanged += new EventHandler(OnOrgSelectedIndexChanged);
            // Fills the list once for the organization cbOrg shows when the dialog is built; later
            // switches arrive through OnOrgSelectedIndexChanged.
            RenderCampaigns();
        }

        /// <summary>
        /// Lists the current organization's campaigns; when the document's own campaign is among
        /// them, its name and description fill Name and Description.
        /// </summary>
        private void RenderCampaigns()
        {
            string campaignName, campaignDescription;

            if (!Connect.Oc.GetCampaigns(out _cc))
                MessageBox.Show(Connect.Oc.Error);

            _cc.Render(ref lvCampaigns, out campaignName, out campaignDescription);
            // Name and Description are overwritten only when Render reports the document's own
            // campaign, as a non-empty name; otherwise the text the user typed stays, even across
            // organization switches.
            if (campaignName != string.Empty)
            {
                tbName.Text = campaignName;
                tbDescription.Text = campaignDescription;
            }
        }

        private void OnOrgSelectedIndexChanged(object sender, EventArgs e)
        {
            RenderCampaigns();
        }

        private void OnCampaignSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the selection is cleared, hence the count
            // check; MultiSelect is off, so index 0 is the only selection.
            if (lvCampaigns.SelectedIndices.Count > 0)
                tbName.Text = _cc[lvCampaigns.SelectedIndices[0]].Name;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Trimmed first, so a name made only of spaces counts as empty and is refused below.
            string name = tbName.Text.Trim();
            string description = tbDescription.Text.Trim();
            int index;
            bool saved;

            if (name.Equals(string.Empty))
            {
                MessageBox.Show("Campaign name must be furnished.");
                return;
            }

            // GetCampaignType sets index to the matching entry of _cc for the update and overwrite
            // cases; any result other than the two named ones means another existing campaign has
            // this name.
            switch (_cc.GetCampaignType(name, out index))
            {
                case CampaignType.NewCampaign:
                    saved = Connect.Oc.SaveCampaign(name, description);
                    break;
                case CampaignType.UpdatedCampaign:
                    saved = Connect.Oc.UpdateCampaign(_cc[index].CampaignSID, _cc[index].AttachmentSID, name, description);
                    break;
                default:
                    if (MessageBox.Show("Campaign \"" + _cc[index].Name + "\" already exists. Overwrite it?",
                                        Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                        return;
                    // The document becomes the campaign it overwrites.
                    Connect.Wia.CampaignSID = _cc[index].CampaignSID;
                    saved = Connect.Oc.UpdateCampaign(_cc[index].CampaignSID, _cc[index].AttachmentSID, name, description);
                    break;
            }

            // On failure the dialog stays open with Name and Description intact, so the save can
            // be retried.
            if (!saved)
            {
                MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // The organization is recorded only after a successful save; the cast assumes cbOrg
            // has an Org selected.
            Connect.Wia.OrgSID = ((Org)cbOrg.SelectedItem).OrgID;
            Connect.Wia.MarkActiveDocumentAsSaved();
            Connect.Menu.CampaignInfoEnabled = true;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            if (lvCampaigns.SelectedIndices.Count == 0)
                return;

            // The dialog gets _cc by reference and the selected position; afterwards
            // RenderCampaigns reloads the list, which also refills Name and Description when the
            // document's campaign is found.
            RenameCampaignDlg dlgRename = new RenameCampaignDlg();
            dlgRename.CurrentCampaignInfo(lvCampaigns.SelectedIndices[0], ref _cc);
            dlgRename.ShowDialog();
            dlgRename.Dispose();
            RenderCampaigns();
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            if (lvCampaigns.SelectedIndices.Count == 0)
                return;

            UpdateCampaignInfoDlg dlgProperties = new UpdateCampaignInfoDlg();
            dlgProperties.CurrentCampaignInfo(lvCampaigns.SelectedIndices[0], ref _cc);
            dlgProperties.ShowDialog();
            dlgProperties.Dispose();
            RenderCampaigns();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lvCampaigns.SelectedIndices.Count == 0)
                return;

            Campaign campaign = _cc[lvCampaigns.SelectedIndices[0]];
            if (MessageBox.Show("Delete campaign \"" + campaign.Name + "\"?", Text,
                                MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            // A failed delete is reported, yet the list is reloaded either way.
            if (!Connect.Oc.DeleteCampaign(campaign.CampaignSID, campaign.AttachmentSID))
                MessageBox.Show(Connect.Oc.Error);
            RenderCampaigns();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblOrg = new System.Windows.Forms.Label();
            this.cbOrg = new LorriLia.WordAddIn.SelectOrgComboBox();
            this.lblCampaigns = new System.Windows.Forms.Label();
            this.lvCampaigns = new System.Windows.Forms.ListView();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblOrg
            // 
            this.lblOrg.AutoSize = true;
            this.lblOrg.Location = new System.Drawing.Point(5, 9);
            this.lblOrg.Name = "lblOrg";
            this.lblOrg.Size = new System.Drawing.Size(69, 13);
            this.lblOrg.TabIndex = 0;
            this.lblOrg.Text = "Organization:";
            // 
            // cbOrg
            // 
            this.cbOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOrg.Location = new System.Drawing.Point(84, 6);
            this.cbOrg.Name = "cbOrg";
            this.cbOrg.Size = new System.Drawing.Size(224, 21);
            this.cbOrg.TabIndex = 1;
            // 
            // lblCampaigns
            // 
            this.lblCampaigns.AutoSize = true;
            this.lblCampaigns.Location = new System.Drawing.Point(5, 35);
            this.lblCampaigns.Name = "lblCampaigns";
            this.lblCampaigns.Size = new System.Drawing.Size(62, 13);
            this.lblCampaigns.TabIndex = 2;
            this.lblCampaigns.Text = "Campaigns:";
            // 
            // lvCampaigns
            // 
            this.lvCampaigns.HideSelection = false;
            this.lvCampaigns.Location = new System.Drawing.Point(8, 51);
            this.lvCampaigns.MultiSelect = false;
            this.lvCampaigns.Name = "lvCampaigns";
            this.lvCampaigns.Size = new System.Drawing.Size(300, 150);
            this.lvCampaigns.TabIndex = 3;
            this.lvCampaigns.View = System.Windows.Forms.View.List;
            this.lvCampaigns.SelectedIndexChanged += new System.EventHandler(this.OnCampaignSelectedIndexChanged);
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(316, 51);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(75, 23);
            this.btnRename.TabIndex = 4;
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.Location = new System.Drawing.Point(316, 80);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new System.Drawing.Size(75, 23);
            this.btnProperties.TabIndex = 5;
            this.btnProperties.Text = "Properties";
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(316, 109);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(5, 212);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 7;
            this.lblName.Text = "Name:";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(84, 209);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(307, 20);
            this.tbName.TabIndex = 8;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(5, 238);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 9;
            this.lblDescription.Text = "Description:";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(84, 235);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(307, 60);
            this.tbDescription.TabIndex = 10;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(235, 301);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(316, 301);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SaveAsCampaignDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(398, 331);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.lvCampaigns);
            this.Controls.Add(this.lblCampaigns);
            this.Controls.Add(this.cbOrg);
            this.Controls.Add(this.lblOrg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveAsCampaignDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Save As to LorriLia";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
