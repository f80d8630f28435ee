/*
 * Shows a campaign's name and description in two read-only text boxes inside a fixed-size dialog
 * with no minimize or maximize box. Callers fill and read the text through CampaignName and
 * CampaignDescription, which go straight to the text boxes, and then show the form. Its only
 * button sets DialogResult to OK and closes it. StartPosition is Manual, so the dialog opens at
 * whatever Location the caller assigns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LorriLia.WordAddIn
{
	public class CampaignInfoDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label lblName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Label label1;

		public CampaignInfoDlg()
		{
			InitializeComponent();
		}

		#region Public Properties
		public string CampaignName
		{
			get
			{
				return tbName.Text;
			}
			set
			{
				tbName.Text = value;
			}
		}

		public string CampaignDescription
		{
			get
			{
				return tbDescription.Text;
			}
			set
			{
				tbDescription.Text = value;
			}
		}
		#endregion

		/// <summary>
		/// Setting DialogResult before Close makes a ShowDialog caller receive OK when this button
		/// is clicked.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();  
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(66, 12);
			this.tbName.Name = "tbName";
			this.tbName.ReadOnly = true;
			this.tbName.Size = new System.Drawing.Size(397, 20);
			this.tbName.TabIndex = 0;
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
			// btnClose
			// 
			this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.btnClose.Location = new System.Drawing.Point(200, 121);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Cancel";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(66, 36);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ReadOnly = true;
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
			// CampaignInfoDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(470, 149);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.tbName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CampaignInfoDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Campaign Info";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
