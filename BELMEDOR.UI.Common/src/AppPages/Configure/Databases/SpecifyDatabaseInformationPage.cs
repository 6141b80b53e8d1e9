/*
 * Builds a wizard page in two passes: InitializeComponent creates the labels and text boxes and
 * places them at fixed pixel positions inside a standard panel, leaving every caption empty.
 * MyInitialization then nests that panel inside a wizard panel, takes the header, description,
 * image and all label captions from localized resources, and marks the step as required and
 * incomplete.
 */
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
	/// <summary>
	/// Wizard step that collects the database server, directory and name; the three text boxes are
	/// exposed read-only so the hosting wizard can read the entered values.
	/// </summary>
	public class SpecifyDatabaseInformationPage : UuiAppPage
    {
        protected AppPageWizardPanel pageWizardPanel;
		protected AppPageStandardPanel pnlSpecifyDatabaseInformationPage;
		protected Label serverLabel;
		protected TextBox serverTextBox;
		protected TextBox directoryTextBox;
		protected Label directoryLabel;
		protected TextBox databaseNameTextBox;
		protected Label databaseNameLabel;
		protected Label directionLabel2;
        protected Label directionLabel3;
        protected Label lblServerDescription;
        protected Label lblContinue;

        /// <summary>
        /// Each property returns the control itself rather than its text, so a caller can both read
        /// and change the entered values through it.
        /// </summary>
        public TextBox ServerTextBox { get { return serverTextBox; } }
		public TextBox DirectoryTextBox { get { return directoryTextBox; } }
		public TextBox DatabaseNameTextBox { get { return databaseNameTextBox; } }

		public SpecifyDatabaseInformationPage()
        {
            InitializeComponent();
			MyInitialization();
        }

        /// <summary>
        /// The designer container is released only on an explicit dispose; the base class runs on
        /// both paths.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
               { if (components != null)
                { components.Dispose(); } }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Nothing in the shown code assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Component Designer generated code

        /// <summary>
        /// Only positions, sizes and tab indexes are set here. The text boxes take TabIndex 1, 3
        /// and 5, so tabbing runs server, directory, then database name, matching their rows at y
        /// 48, 208 and 248.
        /// </summary>
        private void InitializeComponent()
        {
			pnlSpecifyDatabaseInformationPage = new BELMEDOR.UI.Common.Controls.AppPageStandardPanel();
			this.directionLabel2 = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
			this.serverLabel = new System.Windows.Forms.Label();
			this.databaseNameTextBox = new System.Windows.Forms.TextBox();
			this.databaseNameLabel = new System.Windows.Forms.Label();
			this.directoryTextBox = new System.Windows.Forms.TextBox();
			this.directoryLabel = new System.Windows.Forms.Label();
            this.directionLabel3 = new System.Windows.Forms.Label();
            this.lblServerDescription = new System.Windows.Forms.Label();
            this.lblContinue = new System.Windows.Forms.Label();
			this.innerPanel.SuspendLayout();
			this.pnlSpecifyDatabaseInformationPage.SuspendLayout();

            this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.databaseNameTextBox);
			this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.databaseNameLabel);
            this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.directionLabel3);
			this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.directoryTextBox);
			this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.directoryLabel);
			this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.serverTextBox);
			this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.serverLabel);
			this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.directionLabel2);
            this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.lblServerDescription);
            this.pnlSpecifyDatabaseInformationPage.Controls.Add(this.lblContinue);

			this.pnlSpecifyDatabaseInformationPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSpecifyDatabaseInformationPage.Location = new System.Drawing.Point(0, 0);
			this.pnlSpecifyDatabaseInformationPage.Name = "pnlSpecifyDatabaseInformationPage";
			this.pnlSpecifyDatabaseInformationPage.Size = new System.Drawing.Size(912,754);
			this.pnlSpecifyDatabaseInformationPage.TabIndex = 0;
           //
            // databaseNameTextBox
            //
            this.databaseNameTextBox.Location = new System.Drawing.Point(150, 248);
			this.databaseNameTextBox.Name = "databaseNameTextBox";
			this.databaseNameTextBox.Size = new System.Drawing.Size(216, 20);
			this.databaseNameTextBox.TabIndex = 5;
			this.databaseNameTextBox.Text = "";
			// 
			// databaseNameLabel
			// 
			this.databaseNameLabel.Location = new System.Drawing.Point(32, 248);
			this.databaseNameLabel.Name = "databaseNameLabel";
			this.databaseNameLabel.Size = new System.Drawing.Size(200, 28);
			this.databaseNameLabel.TabIndex = 4;
			// 
			// directoryTextBox
			// 
			this.directoryTextBox.Location = new System.Drawing.Point(150, 208);
			this.directoryTextBox.Name = "directoryTextBox";
			this.directoryTextBox.Size = new System.Drawing.Size(520, 20);
			this.directoryTextBox.TabIndex = 3;
			this.directoryTextBox.Text = "";
			// 
			// directoryLabel
			// 
			this.directoryLabel.Location = new System.Drawing.Point(32, 208);
			this.directoryLabel.Size = new System.Drawing.Size(200, 28);
			this.directoryLabel.Name = "directoryLabel";
			this.directoryLabel.TabIndex = 2;
			// 
			// serverTextBox
			// 
			this.serverTextBox.Location = new System.Drawing.Point(150, 48);
			this.serverTextBox.Name = "serverTextBox";
			this.serverTextBox.Size = new System.Drawing.Size(520, 20);
			this.serverTextBox.TabIndex = 1;
			this.serverTextBox.Text = "";
			// 
			// serverLabel
			// 
			this.serverLabel.Location = new System.Drawing.Point(32, 48);
			this.serverLabel.Size = new System.Drawing.Size(200, 28);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.TabIndex = 0;
            //
            // directionLabel3
            //
            this.directionLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.directionLabel3.Location = new System.Drawing.Point(150, 130);
            this.directionLabel3.Name = "directionLabel3";
            this.directionLabel3.Size = new System.Drawing.Size(700, 72);
            this.directionLabel3.TabIndex = 0;
            // 
            // directionLabel2
            // 
            this.directionLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.directionLabel2.Location = new System.Drawing.Point(32, 88);
            this.directionLabel2.Name = "directionLabel2";
            this.directionLabel2.Size = new System.Drawing.Size(624, 96);
            this.directionLabel2.TabIndex = 0;
			// 
			// SpecifyDatabaseInformationPage
			//
            this.Name = "SpecifyDatabaseInformationPage";
			this.ParentApp = null;
			this.innerPanel.ResumeLayout(false);
			this.pnlSpecifyDatabaseInformationPage.ResumeLayout(false);
            //
            // lblServerDescription
            //
            this.lblServerDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServerDescription.Location = new System.Drawing.Point(150, 25);
            this.lblServerDescription.Name = "lblServerDescription";
            this.lblServerDescription.Size = new System.Drawing.Size(700, 48);
            this.lblServerDescription.TabIndex = 3;
            //
            // lblContinue
            // 
            this.lblContinue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblContinue.Location = new System.Drawing.Point(24, 538);
            this.lblContinue.Name = "lblContinue";
            this.lblContinue.Size = new System.Drawing.Size(1000, 24);
            this.lblContinue.TabIndex = 4;
        }
        #endregion

		/// <summary>
		/// Runs after InitializeComponent, because it parents pnlSpecifyDatabaseInformationPage and
		/// fills the labels, so those controls must already exist.
		/// </summary>
		private void MyInitialization()
		{
			this.pageWizardPanel = new BELMEDOR.UI.Common.Controls.AppPageWizardPanel();
			this.pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			this.pageWizardPanel.ActionButtonEnabled = true;
			this.pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.DescriptionText");
			this.pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.HeaderText");
			this.pageWizardPanel.HeaderImage = (Image) LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase");
			// The content panel becomes the body of the wizard panel, and its Fill dock makes it
			// take the inner panel's whole area.
			this.pageWizardPanel.InnerPanel.Controls.Add(this.pnlSpecifyDatabaseInformationPage);
			// The Next button starts disabled; nothing in this class enables it, so whatever reads
			// the text boxes must turn it on.
			this.pageWizardPanel.NextButtonEnabled = false;
			// Keeps the content panel above any other control already in the wizard panel's inner
			// panel.
			this.pnlSpecifyDatabaseInformationPage.BringToFront();

			this.serverLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.ServerLabelText");
			this.directoryLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.DirectoryLabelText");
            this.databaseNameLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.DatabaseNameLabelText");
			this.directionLabel2.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.DirectionLabel2Text");
            // This warning sits at y 130, between the server row and the directory row.
            this.directionLabel3.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.WarningRemoteDirectory");
            this.lblServerDescription.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.ServerHeading");
            this.lblContinue.Text =LocalizableResources.GetString("string.Configure.Databases.SpecifyDatabaseInformationPage.ContinueText");
            // The wizard panel is added to this page's InnerPanel only after its own children are
            // in place, while layout is still suspended.
            InnerPanel.Controls.Add(pageWizardPanel);

			// The step is mandatory and begins incomplete, so the wizard should not treat it as
			// done until IsRequirementCompleted is set elsewhere.
			IsRequired = true;
			IsRequirementCompleted = false;

			TitleText = LocalizableResources.GetString("string.ConfigureDatabase");

			// Layout resumes inner first, then outer, matching the suspend order above.
			this.pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			// ResumeLayout(false) skips the pending layout pass, and Refresh then repaints the
			// page and its children at once.
			this.Refresh();
		}
	}
}
