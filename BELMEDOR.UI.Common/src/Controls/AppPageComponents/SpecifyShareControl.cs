/*
 * Lays out a white panel with a share path box and Browse button, a user name box, a masked
 * password box and their labels. InitializeComponent places the controls, then MyInitialization
 * adjusts the button and fills the labels from localized resources. The path box, Browse button
 * and user name box are public fields, so the hosting page reads or wires them directly, while the
 * password is exposed only through read-only properties.
 */
using System.ComponentModel;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.UI;

using Microsoft.Win32;
using BELMEDOR.Share;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <remarks>
	/// This control requires to use under a <seealso cref="AppPage"/> class or implemet <seealso cref="IAppPageComponent"/> interface
	/// </remarks>
	public class SpecifyShareControl : AppPageStandardPanel
	{
        private System.Windows.Forms.Label sharePathLabel;
		public System.Windows.Forms.TextBox sharePathText;
		public System.Windows.Forms.Button browseButton;
		public System.Windows.Forms.TextBox userNameText;
		private System.Windows.Forms.Label userNameFormatLabel;
        private System.Windows.Forms.Label userNameLabel;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.TextBox passwordText;
		private System.Windows.Forms.Label label1;

        /// <summary>
        /// Reads and writes the user name box directly, so setting it replaces what the user typed.
        /// </summary>
        public string UserName
        {
            get { return userNameText.Text; }
            set { userNameText.Text = value; }
        }
        /// <summary>
        /// Returns the text of the masked box, whose PasswordChar is '*'.
        /// </summary>
        public string Password { get { return passwordText.Text; } }	
        /// <summary>
        /// Reads the same single password box as Password, so both properties always return
        /// identical text.
        /// </summary>
        public string VeriftyPassowrd { get { return passwordText.Text; } }	
    
        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Initialize 
		public SpecifyShareControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.sharePathLabel = new System.Windows.Forms.Label();
            this.sharePathText = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.userNameText = new System.Windows.Forms.TextBox();
            this.userNameFormatLabel = new System.Windows.Forms.Label();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // sharePathLabel
            // 
            this.sharePathLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.sharePathLabel.Location = new System.Drawing.Point(32, 56);
            this.sharePathLabel.Name = "sharePathLabel";
            this.sharePathLabel.Size = new System.Drawing.Size(399, 24);
            this.sharePathLabel.TabIndex = 0;
            // 
            // sharePathText
            // 
            this.sharePathText.Location = new System.Drawing.Point(152, 56);
            this.sharePathText.Name = "sharePathText";
            this.sharePathText.Size = new System.Drawing.Size(376, 20);
            this.sharePathText.TabIndex = 1;
            this.sharePathText.Text = "";
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(536, 56);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(80, 24);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            // 
            // userNameText
            // 
            this.userNameText.Location = new System.Drawing.Point(152, 176);
            this.userNameText.Name = "userNameText";
            this.userNameText.Size = new System.Drawing.Size(304, 20);
            this.userNameText.TabIndex = 3;
            this.userNameText.Text = "";
            // 
            // userNameFormatLabel
            // 
            this.userNameFormatLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.userNameFormatLabel.BackColor = System.Drawing.Color.White;
            this.userNameFormatLabel.Location = new System.Drawing.Point(32, 116);
            this.userNameFormatLabel.Name = "userNameFormatLabel";
            this.userNameFormatLabel.Size = new System.Drawing.Size(907, 43);
            this.userNameFormatLabel.TabIndex = 6;
            // 
            // userNameLabel
            // 
            this.userNameLabel.BackColor = System.Drawing.Color.White;
            this.userNameLabel.Location = new System.Drawing.Point(32, 176);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(120, 23);
            this.userNameLabel.TabIndex = 2;
            // 
            // passwordLabel
            // 
            this.passwordLabel.BackColor = System.Drawing.Color.White;
            this.passwordLabel.Location = new System.Drawing.Point(32, 208);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(120, 23);
            this.passwordLabel.TabIndex = 4;
            // 
            // passwordText
            // 
            this.passwordText.Location = new System.Drawing.Point(152, 208);
            this.passwordText.Name = "passwordText";
            this.passwordText.PasswordChar = '*';
            this.passwordText.Size = new System.Drawing.Size(304, 20);
            this.passwordText.TabIndex = 5;
            this.passwordText.Text = "";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(32, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(815, 23);
            this.label1.TabIndex = 6;
            // 
            // SpecifyShareControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.userNameText);
            this.Controls.Add(this.userNameFormatLabel);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordText);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.sharePathText);
            this.Controls.Add(this.sharePathLabel);
            this.Controls.Add(this.label1);
            this.Name = "SpecifyShareControl";
            this.Size = new System.Drawing.Size(967, 619);
            this.ResumeLayout(false);

        }
		
		/// <summary>
		/// Must run after InitializeComponent: it replaces the designer's 24-pixel button height
		/// with UIManager's default and overwrites label texts the designer left unset. label1 gets
		/// no text here.
		/// </summary>
		private void MyInitialization()
		{
			browseButton.Height = UIManager.Measurement.ButtonDefaultHeight;
			// System flat style lets the operating system draw the button.
			browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;

			// Label texts come from LocalizableResources by key, so a label shows whatever that
			// resource key returns.
			sharePathLabel.Text = LocalizableResources.GetString("string.SpecifyShareControl.SharePathLabelText" );  
            userNameFormatLabel.Text = LocalizableResources.GetString("string.SharePermissionsControl.UserNameFormatLabelText");
            userNameLabel.Text       = LocalizableResources.GetString("string.SharePermissionsControl.UserNameLabelText");
            passwordLabel.Text       = LocalizableResources.GetString("string.SharePermissionsControl.PasswordLabelText");
		}

        #endregion
    }
}
