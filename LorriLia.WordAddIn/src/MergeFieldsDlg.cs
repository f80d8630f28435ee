/*
 * Lets the user pick a parent and a child merge field and insert the pair into the Word document
 * at the selection. The constructor loads the field rows through Connect.Oc.GetMergeFields and
 * hands them to a ParentChildItemsCollection, which fills both combo boxes. It then places the
 * form near Word's window. After each parent change the child box is refilled for that parent.
 * Insert joins the two choices with an underscore, adds a mail-merge field and returns focus to
 * Word.
 */
using System;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    public class MergeFieldsDlg : Form
    {
        ParentChildItemsCollection _pcic;

        private System.ComponentModel.IContainer components = null;
        private ComboBox cbParent;
        private ComboBox cbChild;
        private Button btnInsert;
        private Button btnClose;

        public MergeFieldsDlg()
        {
            Connect.LogFunction("MergeFieldsDlg::MergeFieldsDlg", string.Empty, string.Empty, string.Empty);

            InitializeComponent();

            System.Data.DataTable dt;

            // On failure the dialog closes, the user is logged off and construction stops here.
            if (!Connect.Oc.GetMergeFields(out dt))
            {
                MessageBox.Show(Connect.Oc.Error);
                Close();
                Connect.Menu.LogUserOff();
                return;
            }

            _pcic = new ParentChildItemsCollection(dt);
            _pcic.InitParentChildComboBoxes(cbParent, cbChild);
            // Index 0 needs at least one item in each box. The handler is attached only
            // afterwards, so this setup does not trigger a child refill.
            cbParent.SelectedIndex = cbChild.SelectedIndex = 0;
            cbParent.SelectedIndexChanged += new EventHandler(OnParentSelectedIndexChanged);

            //Render near main form
            int mainFormLeft = (int)(Connect.Wia.Application.Left * 1.333333);
            int mainFormWidth = (int)(Connect.Wia.Application.Width * 1.333333);
            // The right edge is clamped to the primary monitor. For example, a left of 1500 px
            // plus a width of 800 px on a 1920 px screen gives 2300, which becomes 1920.
            int displayFormRightSide = mainFormLeft + mainFormWidth > SystemInformation.PrimaryMonitorSize.Width ? SystemInformation.PrimaryMonitorSize.Width : mainFormLeft + mainFormWidth;
            int mainFormTop = (int)(Connect.Wia.Application.Top * 1.333333);

            // In that example Left becomes 1920 - 383 = 1537.
            Left = displayFormRightSide - 383;
            Top = mainFormTop + 33;
        }

        private void OnParentSelectedIndexChanged(object sender, EventArgs e)
        {
            Connect.LogEvent("MergeFieldsDlg::OnParentSelectedIndexChanged", "Selected Parent Campaign Field Changed");

            // The new parent index selects which child names to load.
            _pcic.RenderChildComboBox(cbParent.SelectedIndex, cbChild);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            Connect.Menu.MailMergeEnabled = true;

            // For example, parent "Contact" and child "FirstName" give the field
            // "Contact_FirstName".
            string fieldName = cbParent.SelectedItem.ToString() + "_" + cbChild.SelectedItem.ToString();

            Connect.LogEvent("MergeFieldsDlg::btnInsert_Click", "Insert Campaign Field");

            Connect.Wia.ActiveDocument.MailMerge.Fields.Add(
                Connect.Wia.Application.Selection.Range,
                fieldName);

            // Focus goes back to Word while this TopMost dialog stays open for further inserts.
            Connect.Wia.Application.Activate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Connect.LogEvent("MergeFieldsDlg::btnClose_Click", "Exit Insert Campaign Field Dialog");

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
            this.cbParent = new System.Windows.Forms.ComboBox();
            this.cbChild = new System.Windows.Forms.ComboBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbParent
            // 
            this.cbParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParent.FormattingEnabled = true;
            this.cbParent.Location = new System.Drawing.Point(12, 12);
            this.cbParent.Name = "cbParent";
            this.cbParent.Size = new System.Drawing.Size(158, 21);
            this.cbParent.TabIndex = 0;
            // 
            // cbChild
            // 
            this.cbChild.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChild.FormattingEnabled = true;
            this.cbChild.Location = new System.Drawing.Point(176, 12);
            this.cbChild.Name = "cbChild";
            this.cbChild.Size = new System.Drawing.Size(158, 21);
            this.cbChild.TabIndex = 1;
            // 
            // btnInsert
            // 
            this.btnInsert.Location = new System.Drawing.Point(97, 45);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(75, 23);
            this.btnInsert.TabIndex = 2;
            this.btnInsert.Text = "Insert";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(176, 45);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // MergeFieldsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 74);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.cbChild);
            this.Controls.Add(this.cbParent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MergeFieldsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Insert Campaign Mail Merge Fields";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
