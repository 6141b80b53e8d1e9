/*
 * Shows a wizard step that asks whether to create a new database or use an existing one.
 * InitializeComponent lays out the controls, and MyInitialization then wraps them in a wizard
 * frame, sets their captions and wires the radio buttons, so it must run second because it uses
 * the panel and controls the designer code creates. Clicking either radio button shows or hides
 * the server box and the database list, which belong only to the existing-database choice. The
 * page marks itself required and not yet completed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
	/// <summary>
	/// Wizard page holding the new-or-existing choice; the create-new option starts checked, so the
	/// existing-database fields start hidden.
	/// </summary>
	public class SpecifyNewOrExistingPage : UuiAppPage
	{
        #region Controls

        /// <summary>
        /// Created in MyInitialization rather than in designer code; it hosts
        /// pnlSpecifyNewOrExistingPage and is itself added to the page's InnerPanel.
        /// </summary>
        protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel pageWizardPanel;
        protected BELMEDOR.UI.Common.Controls.AppPageStandardPanel pnlSpecifyNewOrExistingPage;
        protected System.Windows.Forms.RadioButton rbCreateNewDbHeading;
        protected System.Windows.Forms.Label lblCreateNewDbDescription;
        protected System.Windows.Forms.RadioButton rbUseExistingDbHeading;
        protected System.Windows.Forms.Label lblUseExistingDbDescription;
        protected System.Windows.Forms.Label lblContinue;
        protected System.Windows.Forms.Label serverLabel;  
        protected System.Windows.Forms.TextBox serverTextBox;
        protected System.Windows.Forms.Label databaseNameLabel;
        protected System.Windows.Forms.ComboBox databaseComboBox;
	    /// <summary>
	    /// Stays null in the shown code, so Dispose skips it.
	    /// </summary>
	    private System.ComponentModel.Container components = null;

        #endregion
        
        #region Methods

        /// <summary>
        /// InitializeComponent must come first, because MyInitialization adds the controls it
        /// creates to the wizard panel and sets their text.
        /// </summary>
        public SpecifyNewOrExistingPage()
        {
            this.InitializeComponent();
            this.MyInitialization();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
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
			this.pnlSpecifyNewOrExistingPage = new BELMEDOR.UI.Common.Controls.AppPageStandardPanel();
			this.lblCreateNewDbDescription = new System.Windows.Forms.Label();
			this.rbCreateNewDbHeading = new System.Windows.Forms.RadioButton();
			this.rbUseExistingDbHeading = new System.Windows.Forms.RadioButton();
			this.lblUseExistingDbDescription = new System.Windows.Forms.Label();
			this.lblContinue = new System.Windows.Forms.Label();
			this.databaseComboBox = new System.Windows.Forms.ComboBox();
			this.databaseNameLabel = new System.Windows.Forms.Label();
			this.serverTextBox = new System.Windows.Forms.TextBox();
			this.serverLabel = new System.Windows.Forms.Label();
			this.innerPanel.SuspendLayout();
			this.pnlSpecifyNewOrExistingPage.SuspendLayout();
			// 
			// pnlSpecifyNewOrExistingPage
			// 
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.lblCreateNewDbDescription);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.rbCreateNewDbHeading);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.rbUseExistingDbHeading);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.lblUseExistingDbDescription);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.lblContinue);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.databaseComboBox);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.databaseNameLabel);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.serverTextBox);
			this.pnlSpecifyNewOrExistingPage.Controls.Add(this.serverLabel);
			this.pnlSpecifyNewOrExistingPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSpecifyNewOrExistingPage.Location = new System.Drawing.Point(0, 0);
			this.pnlSpecifyNewOrExistingPage.Name = "pnlSpecifyNewOrExistingPage";
			this.pnlSpecifyNewOrExistingPage.Size = new System.Drawing.Size(1252, 556);
			this.pnlSpecifyNewOrExistingPage.TabIndex = 0;
			// 
			// lblCreateNewDbDescription
			// 
			this.lblCreateNewDbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblCreateNewDbDescription.Location = new System.Drawing.Point(48, 48);
			this.lblCreateNewDbDescription.Name = "lblCreateNewDbDescription";
			this.lblCreateNewDbDescription.Size = new System.Drawing.Size(1100, 68);
			this.lblCreateNewDbDescription.TabIndex = 1;
			// 
			// rbCreateNewDbHeading
			// 
			this.rbCreateNewDbHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rbCreateNewDbHeading.Checked = true;
			this.rbCreateNewDbHeading.Location = new System.Drawing.Point(24, 16);
			this.rbCreateNewDbHeading.Name = "rbCreateNewDbHeading";
			this.rbCreateNewDbHeading.Size = new System.Drawing.Size(1000, 24);
			this.rbCreateNewDbHeading.TabIndex = 0;
			this.rbCreateNewDbHeading.TabStop = true;
			// 
			// rbUseExistingDbHeading
			// 
			this.rbUseExistingDbHeading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rbUseExistingDbHeading.Location = new System.Drawing.Point(24, 128);
			this.rbUseExistingDbHeading.Name = "rbUseExistingDbHeading";
			this.rbUseExistingDbHeading.Size = new System.Drawing.Size(1000, 24);
			this.rbUseExistingDbHeading.TabIndex = 2;
			// 
			// lblUseExistingDbDescription
			// 
			this.lblUseExistingDbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblUseExistingDbDescription.Location = new System.Drawing.Point(40, 160);
			this.lblUseExistingDbDescription.Name = "lblUseExistingDbDescription";
			this.lblUseExistingDbDescription.Size = new System.Drawing.Size(1100, 68);
			this.lblUseExistingDbDescription.TabIndex = 3;
			// 
			// lblContinue
			// 
			this.lblContinue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblContinue.Location = new System.Drawing.Point(24, 538);
			this.lblContinue.Name = "lblContinue";
			this.lblContinue.Size = new System.Drawing.Size(1000, 24);
			this.lblContinue.TabIndex = 4;
			// 
			// databaseComboBox
			// 
			this.databaseComboBox.Location = new System.Drawing.Point(200, 302);
			this.databaseComboBox.Name = "databaseComboBox";
			this.databaseComboBox.Size = new System.Drawing.Size(280, 21);
			this.databaseComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.databaseComboBox.TabIndex = 7;
			// 
			// databaseNameLabel
			// 
			this.databaseNameLabel.Location = new System.Drawing.Point(82, 302);
			this.databaseNameLabel.Name = "databaseNameLabel";
			this.databaseNameLabel.Size = new System.Drawing.Size(200, 20);
			this.databaseNameLabel.TabIndex = 6;
			// 
			// serverTextBox
			// 
			this.serverTextBox.Location = new System.Drawing.Point(200, 254);
			this.serverTextBox.Name = "serverTextBox";
			this.serverTextBox.Size = new System.Drawing.Size(520, 20);
			this.serverTextBox.TabIndex = 5;
			this.serverTextBox.Text = "";
			// 
			// serverLabel
			// 
			this.serverLabel.Location = new System.Drawing.Point(82, 254);
			this.serverLabel.Size = new System.Drawing.Size(200, 28);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.TabIndex = 0;
			// 
			// SpecifyNewOrExistingPage
			// 
			this.Name = "SpecifyNewOrExistingPage";
			this.ParentApp = null;
			this.innerPanel.ResumeLayout(false);
			this.pnlSpecifyNewOrExistingPage.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Builds the wizard frame around the designer panel; layout is suspended on the new wizard
        /// panel and on the page while children and captions are set, then resumed once at the end,
        /// and the page is refreshed.
        /// </summary>
        private void MyInitialization()
        {
            this.pageWizardPanel = new AppPageWizardPanel();
            this.pageWizardPanel.SuspendLayout();

            this.SuspendLayout();

            // Only Next is offered on this step; the action button stays disabled.
            this.pageWizardPanel.ActionButtonEnabled = false;
            this.pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.DescriptionText");
            this.pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.HeaderText");
            this.pageWizardPanel.HeaderImage = ((System.Drawing.Image)(LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase")));

            this.pageWizardPanel.InnerPanel.Controls.Add(this.pnlSpecifyNewOrExistingPage);
            this.pageWizardPanel.NextButtonEnabled = true;

            this.pnlSpecifyNewOrExistingPage.BringToFront();

            this.rbUseExistingDbHeading.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.UseExistingDbHeadingText");
            this.lblUseExistingDbDescription.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.UseExistingDbDescriptionText");
            this.rbCreateNewDbHeading.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.CreateNewDbHeadingText");
            this.lblCreateNewDbDescription.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.CreateNewDbDescriptionText");
            this.lblContinue.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyNewOrExistingPage.ContinueText");
            // The server and database labels reuse the resource keys of
            // SpecifyExistingDatabaseInformationPage, so they show the same captions as that page.
            this.serverLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.ServerLabelText");
            this.databaseNameLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.DatabaseNameLabelText");

            // Field visibility follows clicks on the radio buttons; both buttons sit in the same
            // panel, so checking one unchecks the other.
            this.rbCreateNewDbHeading.Click += new System.EventHandler(this.rbCreateNewDbHeading_Click);
            this.rbUseExistingDbHeading.Click += new System.EventHandler(this.rbUseExistingDbHeading_Click);
            // Called directly once because setting Checked to true in designer code raises no
            // Click; without this call the server and database fields would show while create-new
            // is selected.
            this.rbCreateNewDbHeading_Click(this.rbCreateNewDbHeading, System.EventArgs.Empty);

            this.InnerPanel.Controls.Add(this.pageWizardPanel);
            // Marks the step as mandatory and not yet done; nothing in this class sets
            // IsRequirementCompleted to true.
            this.IsRequired = true;
            this.IsRequirementCompleted = false;

            this.TitleText = LocalizableResources.GetString("string.ConfigureDatabase");

            this.pageWizardPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            this.Refresh();
        }
        
        /// <summary>
        /// Reveals the server box, the database list and their labels, which only the
        /// existing-database choice needs.
        /// </summary>
        private void rbUseExistingDbHeading_Click(object sender, System.EventArgs e)
        {
           this.databaseComboBox.Show();
           this.databaseNameLabel.Show();
           this.serverTextBox.Show();
           this.serverLabel.Show();
        }

        /// <summary>
        /// Hides the four existing-database fields; MyInitialization also runs this once to match
        /// the initial selection.
        /// </summary>
        private void rbCreateNewDbHeading_Click(object sender, System.EventArgs e)
        {

            this.databaseComboBox.Hide();
            this.databaseNameLabel.Hide();
            this.serverTextBox.Hide();
            this.serverLabel.Hide();
        }
        #endregion 

    }
}
