/*
 * Renames one campaign held in a caller's CampaignCollection. CurrentCampaignInfo must be called
 * before Update is clicked; until then _index stays -2 and Update throws. Update requires a
 * trimmed name that is not empty and differs from the current name ignoring case. The name must
 * also not be used by another campaign. It then saves the name through
 * Connect.Oc.UpdateCampaignInfo, keeping the description, and changes the in-memory name only
 * after that succeeds, closing with OK.
 */
using System;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    public class RenameCampaignDlg : Form
    {
        CampaignCollection _cc;
        private Label lblCurrentCampaignName;
        private TextBox tbName;
        private Label lblNewName;
        private Button btnUpdate;
        private Button btnCancel;
        /// <summary>
        /// -2 marks that CurrentCampaignInfo has not run yet.
        /// </summary>
        private int _index = -2;
        private System.ComponentModel.IContainer components = null;

        public RenameCampaignDlg()
        {
            InitializeComponent();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (_index == -2)
                throw new Exception("Current Campaign collection must be supplied!");

            if (tbName.Text.Trim().Equals(string.Empty))
            {
                MessageBox.Show("Campaign name must be furnished.");
                return;
            }

            // The check ignores case, so changing only the case, as "Sales" to "sales", is
            // rejected as unchanged.
            if(tbName.Text.Trim().ToLower().Equals(_cc[_index].Name.Trim().ToLower()))
            {
                MessageBox.Show("Campaign name has not changed. Please provide a new name.");
                return;
            }

            // The campaign's own sid is passed so that its own entry is skipped.
            if (_cc.IsCampaignNameTaken(_cc[_index].CampaignSID, tbName.Text.Trim()))
            {
                MessageBox.Show("Campaign name already used. Please provide a different name.");
                return;
            }

            // The server is updated first. On failure the local name stays as it was and the
            // dialog stays open.
            if (!Connect.Oc.UpdateCampaignInfo(_cc[_index].CampaignSID, tbName.Text.Trim(), _cc[_index].Description))
            {
                MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // The entry belongs to the caller's collection, so the caller sees the new name once
            // the dialog returns OK.
            _cc[_index].Name = tbName.Text.Trim();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// index must be a valid position in cc, and the label shows that campaign's current name.
        /// </summary>
        public void CurrentCampaignInfo(int index, ref CampaignCollection cc)
        {
            _index = index;
            _cc = cc;
            lblCurrentCampaignName.Text = "Current Name: " + _cc[index].Name;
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
            this.lblCurrentCampaignName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblNewName = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCurrentCampaignName
            // 
            this.lblCurrentCampaignName.AutoSize = true;
            this.lblCurrentCampaignName.Location = new System.Drawing.Point(5, 8);
            this.lblCurrentCampaignName.Name = "lblCurrentCampaignName";
            this.lblCurrentCampaignName.Size = new System.Drawing.Size(81, 13);
            this.lblCurrentCampaignName.TabIndex = 0;
            this.lblCurrentCampaignName.Text = "Current  Name: ";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(70, 26);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(349, 20);
            this.tbName.TabIndex = 1;
            // 
            // lblNewName
            // 
            this.lblNewName.AutoSize = true;
            this.lblNewName.Location = new System.Drawing.Point(5, 29);
            this.lblNewName.Name = "lblNewName";
            this.lblNewName.Size = new System.Drawing.Size(66, 13);
            this.lblNewName.TabIndex = 0;
            this.lblNewName.Text = "New Name: ";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(136, 51);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 2;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(215, 51);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // RenameCampaignDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(426, 81);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblNewName);
            this.Controls.Add(this.lblCurrentCampaignName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameCampaignDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rename Campaign";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
