/*
 * A wizard page that collects a server name in a textbox and shows a combo box for a database
 * name. InitializeComponent builds the controls on a content panel, and MyInitialization then
 * nests that panel in an AppPageWizardPanel. MyInitialization also loads the localized text and
 * header image and marks the page as required and incomplete. Callers reach the server textbox
 * through ServerTextBox.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.AppPages.Configure.Databases
{
	public class SpecifyExistingDatabaseInformationPage : UuiAppPage
	{
		protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel pageWizardPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageStandardPanel pnlSpecifyExistingDatabaseInformationPage;
		protected System.Windows.Forms.Label serverLabel;
		protected System.Windows.Forms.TextBox serverTextBox;
		protected System.Windows.Forms.Label databaseNameLabel;
		protected System.Windows.Forms.Label directionLabel1;
		protected System.Windows.Forms.Label directionLabel2;
		protected System.Windows.Forms.ComboBox databaseComboBox;
    private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must come first, because MyInitialization labels the controls it
		/// creates and nests their panel in the wizard frame.
		/// </summary>
		public SpecifyExistingDatabaseInformationPage()
		{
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
        // components is never assigned here, so this check prevents a null dereference.
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

		/// <summary>
		/// Read-only access to the server textbox control
		/// </summary>
		public TextBox ServerTextBox
		{
			// Only the reference is read-only. Callers get the live control and can read or change
			// the server name it holds.
			get {return serverTextBox;}
		}    

		/// <summary>
		/// Creates the six controls, puts them on the content panel at fixed pixel positions and
		/// docks that panel to fill its parent. The panel is not attached to any parent yet, and
		/// the label text is left unset here. Both are handled in MyInitialization.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlSpecifyExistingDatabaseInformationPage = new AppPageStandardPanel();
			this.databaseComboBox = new System.Windows.Forms.ComboBox();
			this.databaseNameLabel = new System.Windows.Forms.Label();
			this.serverTextBox = new System.Windows.Forms.TextBox();
			this.serverLabel = new System.Windows.Forms.Label();
			this.directionLabel1 = new System.Windows.Forms.Label();
			this.directionLabel2 = new System.Windows.Forms.Label();
			this.innerPanel.SuspendLayout();
			this.pnlSpecifyExistingDatabaseInformationPage.SuspendLayout();
			this.pnlSpecifyExistingDatabaseInformationPage.Controls.Add(this.databaseComboBox);
			this.pnlSpecifyExistingDatabaseInformationPage.Controls.Add(this.databaseNameLabel);
			this.pnlSpecifyExistingDatabaseInformationPage.Controls.Add(this.serverTextBox);
			this.pnlSpecifyExistingDatabaseInformationPage.Controls.Add(this.serverLabel);
			this.pnlSpecifyExistingDatabaseInformationPage.Controls.Add(this.directionLabel1);
			this.pnlSpecifyExistingDatabaseInformationPage.Controls.Add(this.directionLabel2);
			this.pnlSpecifyExistingDatabaseInformationPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSpecifyExistingDatabaseInformationPage.Location = new System.Drawing.Point(0, 0);
			this.pnlSpecifyExistingDatabaseInformationPage.Name = "pnlSpecifyExistingDatabaseInformationPage";
			this.pnlSpecifyExistingDatabaseInformationPage.Size = new System.Drawing.Size(820, 728);
			this.pnlSpecifyExistingDatabaseInformationPage.TabIndex = 0;
			// 
			// databaseComboBox
			// 
			this.databaseComboBox.Location = new System.Drawing.Point(136, 144);
			this.databaseComboBox.Name = "databaseComboBox";
			this.databaseComboBox.Size = new System.Drawing.Size(280, 21);
			this.databaseComboBox.TabIndex = 5;
			// 
			// databaseNameLabel
			// 
			this.databaseNameLabel.Location = new System.Drawing.Point(32, 152);
			this.databaseNameLabel.Name = "databaseNameLabel";
			this.databaseNameLabel.Size = new System.Drawing.Size(100, 18);
			this.databaseNameLabel.TabIndex = 4;
			// 
			// serverTextBox
			// 
			this.serverTextBox.Location = new System.Drawing.Point(136, 104);
			this.serverTextBox.Name = "serverTextBox";
			this.serverTextBox.Size = new System.Drawing.Size(520, 20);
			this.serverTextBox.TabIndex = 1;
			this.serverTextBox.Text = "";
			// 
			// serverLabel
			// 
			this.serverLabel.Location = new System.Drawing.Point(32, 104);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.TabIndex = 0;
			// 
			// directionLabel1
			// 
			this.directionLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.directionLabel1.Location = new System.Drawing.Point(32, 8);
			this.directionLabel1.Name = "directionLabel1";
			this.directionLabel1.Size = new System.Drawing.Size(616, 72);
			this.directionLabel1.TabIndex = 0;
			// 
			// directionLabel2
			// 
			this.directionLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.directionLabel2.Location = new System.Drawing.Point(24, 280);
			this.directionLabel2.Name = "directionLabel2";
			this.directionLabel2.Size = new System.Drawing.Size(616, 16);
			this.directionLabel2.TabIndex = 0;
			// 
			// SpecifyExistingDatabaseInformationPage
			// 
			this.Name = "SpecifyExistingDatabaseInformationPage";
			this.ParentApp = null;
			this.innerPanel.ResumeLayout(false);
			this.pnlSpecifyExistingDatabaseInformationPage.ResumeLayout(false);

		}

    /// <summary>
    /// Wraps the designer panel in the wizard frame and applies localized text. Each SuspendLayout
    /// is paired with a ResumeLayout at the end of the method.
    /// </summary>
    private void MyInitialization()
    {
			// The wizard frame is created in code, not by the designer, so this field is null
			// until the constructor's second call runs.
			pageWizardPanel = new AppPageWizardPanel();
			pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			//
			// pageWizardPanel
			// 
			pageWizardPanel.ActionButtonEnabled = true;
			pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.DescriptionText");
			pageWizardPanel.HeaderText = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.HeaderText");
			// The object stored under this key is cast to Image, so any other object type there
			// makes the cast throw.
			pageWizardPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.ConfigureDatabase");
			// The content panel must be inside the wizard panel before the wizard panel is added
			// to this page.
			pageWizardPanel.InnerPanel.Controls.Add(pnlSpecifyExistingDatabaseInformationPage);
			// The Next and action buttons are enabled from the start, and this class does not
			// check the server or database fields first.
			pageWizardPanel.NextButtonEnabled = true;


			//
			// pnlSpecifyExistingDatabaseInformationPage
			//
			pnlSpecifyExistingDatabaseInformationPage.BringToFront();
			// These labels get their text only here, after InitializeComponent placed them with no
			// text.
			serverLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.ServerLabelText");
			databaseNameLabel.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.DatabaseNameLabelText");
			directionLabel1.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.DirectionLabel1Text");
			directionLabel2.Text = LocalizableResources.GetString("string.Configure.Databases.SpecifyExistingDatabaseInformationPage.DirectionLabel2Text");

			//
			// SpecifyExistingDatabaseInformationPage
			//
			this.InnerPanel.Controls.Add(pageWizardPanel);
			// The page is required and starts incomplete. Nothing in this class marks it complete.
			this.IsRequired = true;
			this.IsRequirementCompleted = false;

			this.TitleText = LocalizableResources.GetString("string.ConfigureDatabase");

			pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			// ResumeLayout(false) above skips an immediate layout pass, and Refresh then redraws
			// the page with the new text and image.
			this.Refresh();
    }
  }
}
