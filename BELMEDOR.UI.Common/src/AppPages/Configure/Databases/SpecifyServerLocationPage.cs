/*
 * Lays out a wizard step for choosing a database server and entering a user name and a masked
 * password. InitializeComponent builds the panel and most of the fields. MyInitialization then
 * creates the server list and the wizard frame, places the server controls and replaces the
 * designer captions with localized text, so it must run after InitializeComponent. The page is
 * marked required and not yet completed, with Next enabled and the action button disabled.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
	/// <summary>
	///    Page used by the Configure Databases process to determine the UUI
	///    server's IP address.
	/// </summary>
	public class SpecifyServerLocationPage : UuiAppPage
	{
		#region Members

        /// <summary>
        /// Created in MyInitialization; it wraps pnlSpecifyServerLocationPage and is added to the
        /// page's InnerPanel.
        /// </summary>
        protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel pageWizardPanel;
		private BELMEDOR.UI.Common.Controls.AppPageStandardPanel pnlSpecifyServerLocationPage;
		/// <summary>
		/// Designer code never creates this list; MyInitialization creates it, adds it to the panel
		/// and positions it.
		/// </summary>
		protected System.Windows.Forms.ComboBox serverListComboBox;
		protected System.Windows.Forms.Label lblServerName;
		protected System.Windows.Forms.Label lblUserName;
		protected System.Windows.Forms.TextBox txtUserName;
		protected System.Windows.Forms.Label lblPassword;
		/// <summary>
		/// Masked with '*' in designer code, so typed characters are not shown.
		/// </summary>
		protected System.Windows.Forms.TextBox txtPassword;
		protected System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Designer code sizes it from the panel: 954 - 16 (its left edge) - 40 = 898 pixels wide
		/// and 30 high, and its Right anchor then lets it stretch with the panel.
		/// </summary>
		protected System.Windows.Forms.Label lblInfo;
		protected System.Windows.Forms.Label lblContinue;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Methods

        /// <summary>
        /// The default constructor.
        /// </summary>
		public SpecifyServerLocationPage()
		{
			// Order matters, because MyInitialization positions and captions controls that
			// InitializeComponent creates.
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
                if( components != null )
                    components.Dispose();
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
            this.pnlSpecifyServerLocationPage = new BELMEDOR.UI.Common.Controls.AppPageStandardPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblContinue = new System.Windows.Forms.Label();
            this.lblServerName = new System.Windows.Forms.Label();
			this.innerPanel.SuspendLayout();
			this.pnlSpecifyServerLocationPage.Controls.Add(this.pictureBox1);
			this.pnlSpecifyServerLocationPage.Controls.Add(this.txtUserName);
            this.pnlSpecifyServerLocationPage.Controls.Add(this.lblServerName);
            this.pnlSpecifyServerLocationPage.Controls.Add(this.lblUserName);
			this.pnlSpecifyServerLocationPage.Controls.Add(this.lblPassword);
			this.pnlSpecifyServerLocationPage.Controls.Add(this.txtPassword);
			this.pnlSpecifyServerLocationPage.Controls.Add(this.lblInfo);
			this.pnlSpecifyServerLocationPage.Controls.Add(this.lblContinue);
			this.pnlSpecifyServerLocationPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSpecifyServerLocationPage.Location = new System.Drawing.Point(0, 0);
			this.pnlSpecifyServerLocationPage.Name = "pnlSpecifyServerLocationPage";
			this.pnlSpecifyServerLocationPage.Size = new System.Drawing.Size(954, 497);
			this.pnlSpecifyServerLocationPage.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(16, 188);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 24);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(140, 170);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(240, 20);
			this.txtUserName.TabIndex = 1;
			this.txtUserName.Text = "";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(16, 170);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.TabIndex = 0;
			this.lblUserName.Text = "&User Name:";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(16, 210);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.TabIndex = 0;
			this.lblPassword.Text = "&Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(140, 210);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(240, 20);
			this.txtPassword.TabIndex = 1;
			this.txtPassword.Text = "";
			// 
			// lblInfo
			// 
			this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfo.Location = new System.Drawing.Point(16, 108);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(this.pnlSpecifyServerLocationPage.Width - lblInfo.Left - 40, 30);
			this.lblInfo.TabIndex = 0;
			// 
			// lblContinue
			// 
			this.lblContinue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblContinue.Location = new System.Drawing.Point(8, 538);
			this.lblContinue.Name = "lblContinue";
			this.lblContinue.Size = new System.Drawing.Size(1000, 16);
			this.lblContinue.TabIndex = 0;
			// 
			// SpecifyServerLocationPage
			// 
			this.Name = "SpecifyServerLocationPage";
			this.ParentApp = null;
			this.innerPanel.ResumeLayout(false);

		}
		#endregion

        private void MyInitialization()
        {
            this.pageWizardPanel = new AppPageWizardPanel();
            this.serverListComboBox = new ComboBox();

            this.pageWizardPanel.SuspendLayout();

            this.SuspendLayout();

            // Only Next is enabled on this step; the action button stays off.
            this.pageWizardPanel.ActionButtonEnabled = false;
            this.pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.SpecifyServerLocationPage.DescriptionText");
            this.pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.SpecifyServerLocationPage.HeaderText");
            this.pageWizardPanel.HeaderImage = ((System.Drawing.Image)(LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase")));

            this.pageWizardPanel.InnerPanel.Controls.Add(this.pnlSpecifyServerLocationPage);
            this.pageWizardPanel.NextButtonEnabled = true;

            this.pnlSpecifyServerLocationPage.BringToFront();
            // Added here because designer code creates the panel without the server list.
            this.pnlSpecifyServerLocationPage.Controls.Add(this.serverListComboBox);

            this.serverListComboBox.Location = new System.Drawing.Point(140, 20);
            this.serverListComboBox.Size = new System.Drawing.Size(200, 300);
            // lblServerName gets its position and size only here; designer code creates it and
            // adds it to the panel without either.
            this.lblServerName.Location = new System.Drawing.Point(16, 20);
            this.lblServerName.Size = new System.Drawing.Size(120, 24);

            // These captions come from LogOnToDatabasePage resource keys and overwrite the literal
            // user name and password text set in designer code.
            this.lblContinue.Text = LocalizableResources.GetString("string.Configure.Databases.LogOnToDatabasePage.ContinueText");
            this.lblInfo.Text = LocalizableResources.GetString("string.Configure.Databases.LogOnToDatabasePage.InfoText");
            this.lblPassword.Text = LocalizableResources.GetString("string.Configure.Databases.LogOnToDatabasePage.PasswordText");
            this.lblUserName.Text = LocalizableResources.GetString("string.Configure.Databases.LogOnToDatabasePage.UserNameText");
            this.lblServerName.Text = LocalizableResources.GetString("string.Configure.Databases.LogOnToDatabasePage.ServerNameText");

            this.InnerPanel.Controls.Add(this.pageWizardPanel);
            this.IsRequired = true;
            this.IsRequirementCompleted = false;

            this.TitleText = LocalizableResources.GetString("string.ConfigureDatabase");

            this.pageWizardPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            this.Refresh();
        }
        #endregion
	}
}
