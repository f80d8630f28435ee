/*
 * Shows a modal login form for the web services URL, email and password, and ends with
 * DialogResult.OK only after Connect.Oc.ValidateUser accepts the credentials. The constructor
 * fills the email and URL from Connect's stored settings, falling back to a fixed local URL,
 * places the form relative to the Word window, and hooks Load so focus can start on the password.
 * Clicking Login first runs the typed URL through ParseUrl to turn a page address into the service
 * address, then validates; Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    /// <summary>
    /// Summary description for LogInDlg.
    /// </summary>
    public class LogInDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbEmailAddress;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbUrl;
        private System.Windows.Forms.Label label3;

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
			this.label1 = new System.Windows.Forms.Label();
			this.tbEmailAddress = new System.Windows.Forms.TextBox();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnLogin = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbUrl = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Email Address:";
			// 
			// tbEmailAddress
			// 
			this.tbEmailAddress.Location = new System.Drawing.Point(98, 42);
			this.tbEmailAddress.Name = "tbEmailAddress";
			this.tbEmailAddress.Size = new System.Drawing.Size(354, 20);
			this.tbEmailAddress.TabIndex = 1;
			// 
			// tbPassword
			// 
			this.tbPassword.AcceptsTab = true;
			this.tbPassword.Location = new System.Drawing.Point(98, 68);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.Size = new System.Drawing.Size(354, 20);
			this.tbPassword.TabIndex = 3;
			this.tbPassword.UseSystemPasswordChar = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Password:";
			// 
			// btnLogin
			// 
			this.btnLogin.Location = new System.Drawing.Point(155, 94);
			this.btnLogin.Name = "btnLogin";
			this.btnLogin.Size = new System.Drawing.Size(75, 23);
			this.btnLogin.TabIndex = 4;
			this.btnLogin.Text = "Login";
			this.btnLogin.UseVisualStyleBackColor = true;
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(234, 94);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tbUrl
			// 
			this.tbUrl.AcceptsReturn = true;
			this.tbUrl.Location = new System.Drawing.Point(98, 17);
			this.tbUrl.Name = "tbUrl";
			this.tbUrl.Size = new System.Drawing.Size(354, 20);
			this.tbUrl.TabIndex = 7;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 19);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(93, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Web Services Url:";
			// 
			// LogInDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(464, 124);
			this.Controls.Add(this.tbUrl);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnLogin);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbEmailAddress);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogInDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "LorriLia Web Services Login";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region private members
		private System.ComponentModel.IContainer components = null;
		#endregion private members

		public LogInDlg()
		{
            Connect.LogFunction("LogInDlg::LogInDlg", "", "", "");

            // Windows Form Designer support
			InitializeComponent();

            // Show registry settings, if any
            tbEmailAddress.Text = Connect.UserEmailAddress;

            // An empty stored URL is replaced by the fixed default address, so the box starts
            // filled in.
            if (Connect.WebServicesUrl == String.Empty)
                tbUrl.Text = "http://localhost/lorrilia/service/web/driver.asmx";
            else
                tbUrl.Text = Connect.WebServicesUrl;

            // popup the dialog at the top left of word window
            int curWordLeft = (int)(Connect.Wia.Application.Left * 1.333333);
            // Example: Word at Left 300 and Top 60 gives 399 and 79 after the int cast truncates,
            // so the form opens at 529, 229. These values take effect because StartPosition is
            // Manual.
            int curWordTop = (int)(Connect.Wia.Application.Top * 1.333333);
            this.Left = curWordLeft + 130;
            this.Top = curWordTop + 150;

            //  on load place the cursor on the password field
            Load += new EventHandler(OnFormLoad);
		}

        //----------------------------------------------------------
        /// <summary>
        /// Place mouse on the Password field
        /// </summary>
        //----------------------------------------------------------
        private void OnFormLoad(object sender, EventArgs e)
        {
            Connect.LogFunction("LogInDlg::OnFormLoad", sender.ToString(), "", "");

            // Focus jumps to the password only when an email came from settings; otherwise the tab
            // order starts at the email box.
            if(tbEmailAddress.Text != string.Empty)
                tbPassword.Select();
        }

		//----------------------------------------------------------
		/// <summary>
		/// Event Handler for login button click
		/// </summary>
		//----------------------------------------------------------
		private void btnLogin_Click(object sender, System.EventArgs e)
		{
            Connect.LogEvent("LogInDlg::btnLogin_Click", "Starting Login Process");

            // clean url and check if valid
            string orgUrl = this.ParseUrl(this.tbUrl.Text.Trim());
            
            // if not fully formatted url, error
            if(this.IsCorrectlyFormedUrl() == false)
            {
                MessageBox.Show("Please enter valid Web Services Url. Hint, you can create your first campaign from LorriLia to have this field automatically provided.");
                return;
            }

            // The wait cursor covers the blocking ValidateUser call below.
            Cursor.Current = Cursors.WaitCursor;

            // perform login
			bool bValidUser,
				 bRet;
			// bRet tells whether the call itself worked; bValidUser is read only after that and
			// tells whether the credentials matched.
			bRet = Connect.Oc.ValidateUser(orgUrl, tbEmailAddress.Text.Trim(),
				                           tbPassword.Text.Trim(), out bValidUser);
			if(bRet == false)
			{
				MessageBox.Show(Connect.Oc.Error);
                // A failed call closes the form without setting DialogResult to OK, so a modal
                // caller does not see a successful login.
                Close();
                return;
			}
			Cursor.Current = Cursors.Default;

			if(bValidUser == false)
			{
                Connect.LogError("LogInDlg::btnLogin_Click", 
                                 "Unrecognized Email address or password!");
				MessageBox.Show("Unrecognized Email address or password!");
				// Wrong credentials keep the dialog open so the user can try again.
				return;
			}

            // exit dialog
			this.DialogResult = DialogResult.OK;

            Connect.LogInfo("LogInDlg::btnLogin_Click", "Closing dialog");
            this.Close();
		}

        //------------------------------------------------------------------
        private string ParseUrl(string url)
        {
            try
            {
                // Make sure that we extract the Web Services URL from user input
                // like http://localhost/lorrilia/serve/web/default.aspx
                // This last html page is obviously not part of the Web Services URL
                string orgUrl = String.Empty;
                // The match ignores case. Input ending in .../app/Default.aspx becomes
                // .../app/service/web/driver.asmx, and input without that page name passes through
                // unchanged.
                if (url.ToLower().Contains("default.aspx"))
                {
                    // The cut happens at the page name, so anything after it, such as a query, is
                    // dropped too.
                    orgUrl = url.Substring(0, url.ToLower().IndexOf("default.aspx"));
                    orgUrl += "service/web/driver.asmx";
                }
                else
                {
                    orgUrl = url;
                }

                return orgUrl;
            }
            catch (Exception)
            {
                // Any failure here surfaces as a new Exception with a message worded for the user.
                throw new Exception("Error in parsing LorriLia Url. Please verify LorriLia Url!");
            }
        }

        //------------------------------------------------------------------
        private bool IsCorrectlyFormedUrl()
        {
            return true;
        }

        //----------------------------------------------------------
		/// <summary>
		/// Event Handler for cancel button click
		/// </summary>
		//----------------------------------------------------------
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            // Cancel reports DialogResult.Cancel, so the caller's ShowDialog check does not treat
            // it as a login.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
		}		
	}
}
