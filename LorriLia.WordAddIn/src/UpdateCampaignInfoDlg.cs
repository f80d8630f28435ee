/*
 * Edits the name and description of one campaign held in a CampaignCollection. CurrentCampaignInfo
 * must run before Update is clicked, because it stores the collection and index and fills both
 * boxes. Update checks the typed name against the collection and sends the trimmed values through
 * Connect.Oc.UpdateCampaignInfo. Only when that call succeeds does it write the values back into
 * the collection entry and close with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    //******************************************
    // Dialog to update Campaign Info
    //******************************************
    public class UpdateCampaignInfoDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.TextBox tbName;
        private CampaignCollection _cc;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.tbName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(3, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name:";
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnCancel.Location = new System.Drawing.Point(237, 121);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(66, 36);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(397, 80);
            this.tbDescription.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Description:";
            // 
            // btnUpdate
            // 
            this.btnUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnUpdate.Location = new System.Drawing.Point(158, 121);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 2;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(66, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(397, 20);
            this.tbName.TabIndex = 5;
            // 
            // UpdateCampaignInfoDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 149);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateCampaignInfoDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Campaign Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        //****************************************************************
        #region private members
        //****************************************************************
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// -2 means CurrentCampaignInfo has not run yet. btnUpdate_Click refuses to continue while
        /// it is still -2.
        /// </summary>
        private int _index = -2;

        #endregion private members
        //****************************************************************
        #region Constructors
        //****************************************************************
        public UpdateCampaignInfoDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion Constructors
        //****************************************************************
        #region Event Handlers
        //****************************************************************
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close reports OK as well, the same result a successful update gives.
            DialogResult = DialogResult.OK;
            Close();
        }

        //----------------------------------------------------------
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // logic flow error, programming error
            if(_index == -2)
                throw new Exception("Current Campaign collection must be supplied!");

            // check if name is available
            if(_cc.IsCampaignNameTaken(_cc[_index].CampaignSID, tbName.Text) == true)
            {
                MessageBox.Show("Campaign name already exists. Please choose another name.");
                return;
            }

            // Update the campaign name and description
            if (Connect.Oc.UpdateCampaignInfo(_cc[_index].CampaignSID, tbName.Text.Trim(), 
                                              tbDescription.Text.Trim()) == false)
            {
                // A failed server update leaves the collection unchanged and keeps the dialog
                // open.
                MessageBox.Show(Connect.Oc.Error);
                return;
            }

            // change the selected node
            _cc[_index].Name = tbName.Text.Trim();
            // The entry changes only after the server accepted the update, so the collection and
            // the server stay in step.
            _cc[_index].Description = tbDescription.Text.Trim();

            // close dialog
            DialogResult = DialogResult.OK;
            Close();
        }

        public void CurrentCampaignInfo(int index, ref CampaignCollection cc)
        {
            // index goes straight to the collection's indexer, so it must be valid for cc.
            _index = index;
            _cc = cc;
            tbName.Text = _cc[index].Name;
            tbDescription.Text = _cc[index].Description;
        }

        #endregion Event Handlers

    } // end class
} // end namespace
