/*
 * Collects a user name and a password typed twice for share permissions, using three labelled text
 * boxes at fixed positions. InitializeComponent builds and places the controls. MyInitialization
 * then loads the label captions from localized resources, and callers read the entered values
 * through the accessor properties.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Summary description for SharePermissionsControl.
	/// </summary>
	public class SharePermissionsControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Label userNameFormatLabel;
        private System.Windows.Forms.Label userNameLabel;
        /// <summary>
        /// This field is public and is also returned by UserNameText, so both give the same TextBox
        /// instance.
        /// </summary>
        public System.Windows.Forms.TextBox userNameText;
        private System.Windows.Forms.Label passwordLabel;
        /// <summary>
        /// Both password boxes mask their input with '*', as set in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.TextBox passwordText;
        private System.Windows.Forms.Label verifyPasswordLabel;
        private System.Windows.Forms.TextBox verifyPasswordText;

        #region Accessor Methods
      
        public System.Windows.Forms.TextBox UserNameText
        {
            get { return userNameText; }
        }

        public System.Windows.Forms.TextBox PasswordText
        {
            get { return passwordText; }
        }

        public System.Windows.Forms.TextBox VerifyPasswordText
        {
            get { return verifyPasswordText; }
        }
        #endregion Accessor Methods
       
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        public SharePermissionsControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the labels it fills in are created there
            // and would still be null before it runs.
            MyInitialization();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the components container is disposed here, and the child controls are released
            // through the base UserControl's Dispose.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.userNameFormatLabel = new System.Windows.Forms.Label();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.verifyPasswordLabel = new System.Windows.Forms.Label();
            this.userNameText = new System.Windows.Forms.TextBox();
            this.passwordText = new System.Windows.Forms.TextBox();
            this.verifyPasswordText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // userNameFormatLabel
            // 
            this.userNameFormatLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.userNameFormatLabel.BackColor = System.Drawing.Color.White;
            this.userNameFormatLabel.Location = new System.Drawing.Point(40, 16);
            this.userNameFormatLabel.Name = "userNameFormatLabel";
            this.userNameFormatLabel.Size = new System.Drawing.Size(592, 23);
            this.userNameFormatLabel.TabIndex = 0;
            // 
            // userNameLabel
            // 
            this.userNameLabel.BackColor = System.Drawing.Color.White;
            this.userNameLabel.Location = new System.Drawing.Point(40, 56);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(112, 23);
            this.userNameLabel.TabIndex = 0;
            // 
            // passwordLabel
            // 
            this.passwordLabel.BackColor = System.Drawing.Color.White;
            this.passwordLabel.Location = new System.Drawing.Point(40, 96);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(112, 23);
            this.passwordLabel.TabIndex = 0;
            // 
            // verifyPasswordLabel
            // 
            this.verifyPasswordLabel.BackColor = System.Drawing.Color.White;
            this.verifyPasswordLabel.Location = new System.Drawing.Point(40, 136);
            this.verifyPasswordLabel.Name = "verifyPasswordLabel";
            this.verifyPasswordLabel.Size = new System.Drawing.Size(112, 23);
            this.verifyPasswordLabel.TabIndex = 0;
            // 
            // userNameText
            // 
            this.userNameText.Location = new System.Drawing.Point(176, 56);
            this.userNameText.Name = "userNameText";
            this.userNameText.Size = new System.Drawing.Size(304, 20);
            this.userNameText.TabIndex = 1;
            this.userNameText.Text = "";
            // 
            // passwordText
            // 
            this.passwordText.Location = new System.Drawing.Point(176, 96);
            this.passwordText.Name = "passwordText";
            this.passwordText.PasswordChar = '*';
            this.passwordText.Size = new System.Drawing.Size(304, 20);
            this.passwordText.TabIndex = 1;
            this.passwordText.Text = "";
            // 
            // verifyPasswordText
            // 
            this.verifyPasswordText.Location = new System.Drawing.Point(176, 136);
            this.verifyPasswordText.Name = "verifyPasswordText";
            this.verifyPasswordText.PasswordChar = '*';
            this.verifyPasswordText.Size = new System.Drawing.Size(304, 20);
            this.verifyPasswordText.TabIndex = 1;
            this.verifyPasswordText.Text = "";
            // 
            // SharePermissionsControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.userNameText);
            this.Controls.Add(this.userNameFormatLabel);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.verifyPasswordLabel);
            this.Controls.Add(this.passwordText);
            this.Controls.Add(this.verifyPasswordText);
            this.Name = "SharePermissionsControl";
            this.Size = new System.Drawing.Size(664, 184);
            this.ResumeLayout(false);

        }
        #endregion

        private void MyInitialization()
        {
            // Label captions come only from resource keys, so changing them means editing the
            // resource strings rather than this code.
            userNameFormatLabel.Text = LocalizableResources.GetString("string.SharePermissionsControl.UserNameFormatLabelText");            
            userNameLabel.Text = LocalizableResources.GetString("string.SharePermissionsControl.UserNameLabelText");            
            passwordLabel.Text = LocalizableResources.GetString("string.SharePermissionsControl.PasswordLabelText");           
            verifyPasswordLabel.Text = LocalizableResources.GetString("string.SharePermissionsControl.VerifyPasswordLabelText");
        }
	}
}
