/*
 * Builds and runs the first page of a report-creation wizard, where the user picks one of five
 * report types and fills in the report name, description, preparer and company. The constructor
 * lays out every control in code, then reads the stored user details through the session to
 * prefill the preparer and company boxes. Choosing a type marks the page complete, enables Next
 * and the select-computers task item, and proposes a dated default report name. Every text change
 * and type choice copies the field values into the page manager's ShareData and writes the
 * preparer and company back through the session. Next, Cancel and the action button either
 * navigate to another task item or hand off to the page manager to create the report.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKAPI;


using ReportLib = LORRITOR.Sitekeeper.Reports;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
    /// <summary>
    /// Summary description for SelectReportTypePage.
    /// </summary>
    public class SelectReportTypePage : BELMEDOR.UI.Common.UuiAppPage
    {
    
		#region Controls Definition
		protected AppPageWizardPanel pageWizardPanel;
		protected AppPageContentPanel contentPanel;
		protected System.Windows.Forms.Label reportTypeSectionLabel;
		protected System.Windows.Forms.Label reportNameSectionLabel;
		protected BELMEDOR.UI.Common.Controls.LinePanel line1;
		protected BELMEDOR.UI.Common.Controls.LinePanel line2;
		protected System.Windows.Forms.Panel reportTypePanel;
		protected System.Windows.Forms.Panel reportNamePanel;
		protected System.Windows.Forms.RadioButton swByComputerRadioButton;
		protected System.Windows.Forms.RadioButton swBySWTitleRadioButton;
		protected System.Windows.Forms.RadioButton hwByComputerRadioButton;
		protected System.Windows.Forms.RadioButton hwByDeviceRadioButton;
		protected System.Windows.Forms.RadioButton licenseComplianceRadioButton;
		protected System.Windows.Forms.CheckBox swByComputerCheckBox;
		protected System.Windows.Forms.CheckBox swBySWTitleCheckBox;
		protected System.Windows.Forms.Label swByComputerDescLabel;
		protected System.Windows.Forms.Label swBySWTitleDescLabel;
		protected System.Windows.Forms.Label hwByComputerDescLabel;
		protected System.Windows.Forms.Label hwByDeviceDescLabel;
		protected System.Windows.Forms.Label licenseComplianceDescLabel;
		protected System.Windows.Forms.Label reportNameLabel;
		protected System.Windows.Forms.Label reportDescLabel;
		protected System.Windows.Forms.Label reportPreparedByLabel;
		protected System.Windows.Forms.Label reportCompanyNameLabel;
		protected System.Windows.Forms.TextBox reportNameTextBox;
		protected System.Windows.Forms.TextBox reportDescTextBox;
		protected System.Windows.Forms.TextBox reportPreparedByTextBox;
		protected System.Windows.Forms.TextBox reportCompanyNameTextBox;
		
		/// <summary>
		/// Cached task item for the select-computers step, looked up on the first report-type
		/// choice and enabled from then on.
		/// </summary>
		protected TaskItem				            _selectComputersTaskItem = null;
		
		#endregion
		
		/// <summary>
		/// Current report name, read straight from the text box; it holds either the generated
		/// default or whatever the user typed.
		/// </summary>
		public string ReportName => reportNameTextBox.Text;

		/// <summary>
		/// Last default name written into the name box; null until a type is first chosen.
		/// Comparing it with the box text shows whether the user has typed over it.
		/// </summary>
		protected string _defaultReportName = null;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Creates the components container first, then builds all child controls and wires their
		/// events, so the controls exist as soon as the constructor returns.
		/// </summary>
		public SelectReportTypePage():base()
		{	
			InitializeComponent();
			MyInitialization();
		}
		
	
		/// <summary>
		/// Releases the components container only on an explicit dispose, then lets the base page
		/// dispose its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Private Methods
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// My Initialization.
		/// </summary>
		private void MyInitialization() 
		{
			// Every control is created before any layout is set, because later steps add controls
			// to one another and copy sizes and positions across them.
			pageWizardPanel = new BELMEDOR.UI.Common.Controls.AppPageWizardPanel();
			contentPanel = new AppPageContentPanel();
			reportTypeSectionLabel = new System.Windows.Forms.Label();
			reportNameSectionLabel = new System.Windows.Forms.Label();
			line1 = new BELMEDOR.UI.Common.Controls.LinePanel();
			line2 = new BELMEDOR.UI.Common.Controls.LinePanel();
			reportTypePanel = new System.Windows.Forms.Panel();
			reportNamePanel = new System.Windows.Forms.Panel();
			swByComputerRadioButton = new System.Windows.Forms.RadioButton();
			swBySWTitleRadioButton = new System.Windows.Forms.RadioButton();
			hwByComputerRadioButton = new System.Windows.Forms.RadioButton();
			hwByDeviceRadioButton = new System.Windows.Forms.RadioButton();
			licenseComplianceRadioButton = new System.Windows.Forms.RadioButton();
			swByComputerCheckBox = new System.Windows.Forms.CheckBox();
			swBySWTitleCheckBox = new System.Windows.Forms.CheckBox();
			swByComputerDescLabel = new System.Windows.Forms.Label();
			swBySWTitleDescLabel = new System.Windows.Forms.Label();
			hwByComputerDescLabel = new System.Windows.Forms.Label();
			hwByDeviceDescLabel = new System.Windows.Forms.Label();
			licenseComplianceDescLabel = new System.Windows.Forms.Label();
			reportNameLabel = new System.Windows.Forms.Label();
			reportDescLabel = new System.Windows.Forms.Label();
			reportPreparedByLabel = new System.Windows.Forms.Label();
			reportCompanyNameLabel = new System.Windows.Forms.Label();
			reportNameTextBox = new System.Windows.Forms.TextBox();
			reportDescTextBox = new System.Windows.Forms.TextBox();
			reportPreparedByTextBox = new System.Windows.Forms.TextBox();
			reportCompanyNameTextBox = new System.Windows.Forms.TextBox();
			// Layout stays suspended while docking and sizes are set, and is resumed near the end
			// of this method, so the page lays itself out once.
			pageWizardPanel.SuspendLayout();
			SuspendLayout();
			// 
			// contentPanel
			//
			contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			// Docked controls are laid out in reverse order of addition, so the last one added
			// ends up highest. From top down the page reads: report-type label, line1, type panel,
			// name-section label, line2, name panel.
			contentPanel.InnerPanel.Controls.Add(reportNamePanel);
			contentPanel.InnerPanel.Controls.Add(line2);
			contentPanel.InnerPanel.Controls.Add(reportNameSectionLabel);
			contentPanel.InnerPanel.Controls.Add(reportTypePanel);
			contentPanel.InnerPanel.Controls.Add(line1);
			contentPanel.InnerPanel.Controls.Add(reportTypeSectionLabel);
			// Padding values come from UIManager, so the margins match the other work-area pages.
			contentPanel.InnerPanel.DockPadding.Left = UIManager.Measurement.WorkAreaPaddingLeft;
			contentPanel.InnerPanel.DockPadding.Right = UIManager.Measurement.WorkAreaPaddingRight;
			contentPanel.InnerPanel.DockPadding.Top = UIManager.Measurement.WorkAreaPaddingTop;
			contentPanel.ShowTitle = false;
			contentPanel.UseSpecialPaintBackground = true;
			// 
			// reportTypeSectionLabel
			//
			reportTypeSectionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			reportTypeSectionLabel.Font = UIManager.Font.Normal;
			reportTypeSectionLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 15 pixels with bottom alignment keeps the section caption just above the separator
			// line that follows.
			reportTypeSectionLabel.Height = 15;
			// 
			// line1
			//
			line1.Dock = System.Windows.Forms.DockStyle.Top;
			line1.ForeColor = System.Drawing.Color.DarkGray;
			line1.Height = 15;
			line1.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Bottom;
			// 
			// reportTypePanel
			//
			reportTypePanel.Controls.Add(licenseComplianceRadioButton);
			reportTypePanel.Controls.Add(hwByDeviceRadioButton);
			reportTypePanel.Controls.Add(hwByComputerRadioButton);
			reportTypePanel.Controls.Add(swBySWTitleRadioButton);
			reportTypePanel.Controls.Add(swByComputerRadioButton);
			// All five radio buttons dock to the top at 25 pixels each, 5 × 25 = 125, which fits
			// inside the panel's 135 pixels. The last one added, software by computer, sits at the
			// top.
			reportTypePanel.Dock = System.Windows.Forms.DockStyle.Top;
			reportTypePanel.DockPadding.Left = 25;
			reportTypePanel.Height = 135;
			reportTypePanel.TabIndex = 1;
			// 
			// swByComputerRadioButton
			//
			swByComputerRadioButton.Name = "swByComputer";
			// Each Name is the value stored in ShareData as the selected report type, so changing
			// a Name changes what that key holds.
			swByComputerRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			swByComputerRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			swByComputerRadioButton.Font = UIManager.Font.Normal;
			swByComputerRadioButton.Height = 25;
			swByComputerRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// Each radio button has its own Click handler, and each passes the button on to
			// ProcessReportTypeRadioButtonClick.
			swByComputerRadioButton.Click += new EventHandler(swByComputerRadioButton_Click);
			// 
			// swByComputerCheckBox
			//
			swByComputerCheckBox.Enabled = false;
			// Starts disabled; ProcessReportTypeRadioButtonClick enables it only while its
			// matching report type is selected.
			swByComputerCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			swByComputerCheckBox.Font = UIManager.Font.Normal;
			swByComputerCheckBox.Location =  new Point(20, 20);
			swByComputerCheckBox.Size = new System.Drawing.Size(300, 20);
			swByComputerCheckBox.Click += new EventHandler(swByComputerCheckBox_Click);
			// 
			// swBySWTitleRadioButton
			//
			swBySWTitleRadioButton.Name = "swByProgram"; // CANNOT BE CHANGED
			swBySWTitleRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			swBySWTitleRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			swBySWTitleRadioButton.Font = UIManager.Font.Normal;
			// The other radio buttons copy the first one's height, so changing that single value
			// resizes the whole list.
			swBySWTitleRadioButton.Height = swByComputerRadioButton.Height;
			swBySWTitleRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			swBySWTitleRadioButton.Click += new EventHandler(swBySWTitleRadioButton_Click);
			// 
			// swBySWTitleCheckBox
			//
			swBySWTitleCheckBox.Enabled = false;
			swBySWTitleCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			swBySWTitleCheckBox.Font = UIManager.Font.Normal;
			// Both check boxes share one position.
			swBySWTitleCheckBox.Location =  swByComputerCheckBox.Location;
			swBySWTitleCheckBox.Size = new System.Drawing.Size(300, 20);
			swBySWTitleCheckBox.Click += new EventHandler(swBySWTitleCheckBox_Click);
			// 
			// hwByComputerRadioButton
			//
			hwByComputerRadioButton.Name = "hwByComputer";
			hwByComputerRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			hwByComputerRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			hwByComputerRadioButton.Font = UIManager.Font.Normal;
			hwByComputerRadioButton.Height = swByComputerRadioButton.Height;
			hwByComputerRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			hwByComputerRadioButton.Click += new EventHandler(hwByComputerRadioButton_Click);
			// 
			// hwByDeviceRadioButton
			//
			hwByDeviceRadioButton.Name = "hwByDevice"; // CANNOT BE CHANGED
			hwByDeviceRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			hwByDeviceRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			hwByDeviceRadioButton.Font = UIManager.Font.Normal;
			hwByDeviceRadioButton.Height = swByComputerRadioButton.Height;
			hwByDeviceRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			hwByDeviceRadioButton.Click += new EventHandler(hwByDeviceRadioButton_Click);
			// 
			// licenseComplianceRadioButton
			//
			licenseComplianceRadioButton.Name = "licenseCompliance";
			licenseComplianceRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			licenseComplianceRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			licenseComplianceRadioButton.Font = UIManager.Font.Normal;
			licenseComplianceRadioButton.Height = swByComputerRadioButton.Height;
			licenseComplianceRadioButton.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			licenseComplianceRadioButton.Click += new EventHandler(licenseComplianceRadioButton_Click);
			// 
			// reportNameSectionLabel
			//
			reportNameSectionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			reportNameSectionLabel.Font = UIManager.Font.Normal;
			reportNameSectionLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// line2
			//
			line2.Dock = System.Windows.Forms.DockStyle.Top;
			line2.ForeColor = System.Drawing.Color.DarkGray;
			line2.Height = 15;
			line2.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Bottom;
			// 
			// reportNamePanel
			//
			reportNamePanel.Controls.Add(reportNameLabel);
			reportNamePanel.Controls.Add(reportDescLabel);
			reportNamePanel.Controls.Add(reportPreparedByLabel);
			reportNamePanel.Controls.Add(reportCompanyNameLabel);
			// The four rows dock to the bottom in reverse order of addition, so company name is
			// lowest and report name highest. Their heights 25 + 60 + 25 + 25 = 135 exactly fill
			// the panel.
			reportNamePanel.Dock = System.Windows.Forms.DockStyle.Top;
			reportNamePanel.DockPadding.Left = 25;
			reportNamePanel.Height = 135;
			reportNamePanel.TabIndex = 2;
			// 
			// reportNameLabel
			//
			reportNameLabel.Controls.Add(reportNameTextBox);
			// Each row is a label that also holds its text box. The label's text shows in the 100
			// pixels to the left of the box.
			reportNameLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			reportNameLabel.Height = 25;
			// 
			// name
			//
			reportNameTextBox.Location = new Point(100, 0);
			// The other three text boxes copy this location and width, so they all line up in one
			// column.
			reportNameTextBox.Width = 500;
			// Each of the four text boxes calls UpdateShareData on every change, so ShareData
			// always matches what is on screen.
			reportNameTextBox.TextChanged += new EventHandler(reportNameTextBox_TextChanged);
			reportNameTextBox.TabIndex = 1;
			// 
			// reportDescLabel
			//
			reportDescLabel.Controls.Add(reportDescTextBox);
			reportDescLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			reportDescLabel.Height = 60;
			// 
			// desc
			//
			reportDescTextBox.Location = reportNameTextBox.Location;
			// Multiline, 55 pixels high, so it fits inside its 60-pixel row.
			reportDescTextBox.Multiline = true;
			reportDescTextBox.Size = new Size(reportNameTextBox.Width, 55);
			reportDescTextBox.TextChanged += new EventHandler(reportDescTextBox_TextChanged);
			reportDescTextBox.TabIndex = 2;
			// 
			// reportPreparedByLabel
			//
			reportPreparedByLabel.Controls.Add(reportPreparedByTextBox);
			reportPreparedByLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			reportPreparedByLabel.Height = reportNameLabel.Height;
			// 
			// reportPreparedByTextBox
			//
			reportPreparedByTextBox.Location = reportNameTextBox.Location;
			reportPreparedByTextBox.Width = reportNameTextBox.Width;
			reportPreparedByTextBox.TextChanged += new EventHandler(reportPreparedByTextBox_TextChanged);
			reportPreparedByTextBox.TabIndex = 3;
			// 
			// reportCompanyNameLabel
			//
			reportCompanyNameLabel.Controls.Add(reportCompanyNameTextBox);
			reportCompanyNameLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			reportCompanyNameLabel.Height = reportNameLabel.Height;
			// 
			// reportCompanyNameTextBox
			//
			reportCompanyNameTextBox.Location = reportNameTextBox.Location;
			reportCompanyNameTextBox.Width = reportNameTextBox.Width;
			reportCompanyNameTextBox.TextChanged += new EventHandler(reportCompanyNameTextBox_TextChanged);
			reportCompanyNameTextBox.TabIndex = 4;
			// 
			// pageWizardPanel
			//
			pageWizardPanel.ActionButtonEnabled = false;
			// Back, Next and the action button start disabled; choosing a report type enables
			// Next, and the action button follows the manager's completion state.
			pageWizardPanel.BackButtonEnabled = false;
			pageWizardPanel.NextButtonEnabled = false;
			pageWizardPanel.InnerPanel.Controls.Add(contentPanel);
			pageWizardPanel.ActionButtonClicked += new System.EventHandler(this.pageWizardPanel_ActionButtonClicked);
			pageWizardPanel.CancelButtonClicked += new System.EventHandler(this.pageWizardPanel_CancelButtonClicked);
			pageWizardPanel.NextButtonClicked += new System.EventHandler(this.pageWizardPanel_NextButtonClicked);
			pageWizardPanel.HelpButtonClicked += new System.EventHandler(this.pageWizardPanel_HelpButtonClicked);
			// Brings the fill-docked content panel to the front of the wizard panel, so it takes
			// only the space the wizard panel's other docked parts leave free.
			contentPanel.BringToFront();
			// 
			// InnerPanel
			//
            this.InnerPanel.Controls.Add(pageWizardPanel);
			// The page counts as required and starts incomplete; only a report-type choice sets it
			// complete, and nothing in this page clears it again.
			IsRequired = true;
			IsRequirementCompleted = false;
			// Localized text waits for ParentChanged, because ParentApp, the string source, is
			// only there once the page has a parent.
			ParentChanged += new System.EventHandler(this.SelectReportTypePage_ParentChanged);
			PageLoaded += new System.EventHandler(this.SelectReportTypePage_PageLoaded);
			
			
			pageWizardPanel.ResumeLayout(false);
			ResumeLayout(false);

			// Prefill from the stored user details. Any failure is swallowed, which leaves the two
			// boxes empty; the wizard still works.
			try
			{
				// The user-info object is requested from the session and then returned to it
				// through DeleteObject once its values are copied.
				UserInfo userInfo =SKApp.SKSession.NewUserInfo(null) ;
				reportPreparedByTextBox.Text = userInfo.FullName;
				reportCompanyNameTextBox.Text= userInfo.CompanyName;
				SKApp.SKSession.DeleteObject(userInfo);
			}
			catch
			{
				// nothing will happen
			}
		}
			

		#endregion
		#region Overridden Methods

		/// <summary>
		/// Puts the cursor in the report-name box when the page first loads.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			reportNameTextBox.Focus();
		}
		#endregion
		#region Event Handling methods
		/// <summary>
		/// Performs string initalization when control is bound to parent.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectReportTypePage_ParentChanged(object sender, System.EventArgs e)
		{
			// Runs on every parent change. With no parent nothing is touched, so texts already set
			// stay in place.
			if (this.ParentApp != null)
			{
				//
				// overall page,
				//
				TitleText = this.ParentApp.GetString ("string.CreateReport");
				pageWizardPanel.ActionButtonText = this.ParentApp.GetString("string.CreateReport.ButtonText");
				// The header image comes from the app's object resources and is cast to Image, so
				// that resource must hold an Image.
				pageWizardPanel.HeaderImage = (Image)this.ParentApp.GetObject("Image.SKApp.SelectReportType");
				pageWizardPanel.HeaderText = this.ParentApp.GetString("string.SelectReportType.HeaderText");
				pageWizardPanel.DescriptionText = this.ParentApp.GetString("string.SelectReportType.DescriptionText");
				
				//
				// individual controls
				//
				reportNameSectionLabel.Text = this.ParentApp.GetString ("string.SelectReportType.reportNameSectionLabel.Text");
				reportTypeSectionLabel.Text = this.ParentApp.GetString ("string.SelectReportType.reportTypeSectionLabel.Text");
				reportNameLabel.Text = this.ParentApp.GetString ("string.SelectReportType.reportNameLabel.Text");
				reportDescLabel.Text = this.ParentApp.GetString ("string.SelectReportType.reportDescLabel.Text");
				reportPreparedByLabel.Text = this.ParentApp.GetString ("string.SelectReportType.reportPreparedByLabel.Text");
				reportCompanyNameLabel.Text = this.ParentApp.GetString ("string.SelectReportType.reportCompanyNameLabel.Text");
				swByComputerRadioButton.Text = this.ParentApp.GetString ("string.SelectReportType.swByComputerRadioButton.Text");
				swBySWTitleRadioButton.Text = this.ParentApp.GetString ("string.SelectReportType.swBySWTitleRadioButton.Text");
				hwByComputerRadioButton.Text = this.ParentApp.GetString ("string.SelectReportType.hwByComputerRadioButton.Text");
				hwByDeviceRadioButton.Text = this.ParentApp.GetString ("string.SelectReportType.hwByDeviceRadioButton.Text");
				licenseComplianceRadioButton.Text = this.ParentApp.GetString ("string.SelectReportType.licenseComplianceRadioButton.Text");
				// Both check boxes share one caption string.
				swByComputerCheckBox.Text = this.ParentApp.GetString ("string.InstallLegacySoftware");
				swBySWTitleCheckBox.Text = this.ParentApp.GetString ("string.InstallLegacySoftware");
			}
		}
	
		/// <summary>
		/// Writes the current field values to ShareData before moving on, so the select-computers
		/// step sees the latest input.
		/// </summary>
		private void pageWizardPanel_NextButtonClicked(object sender, System.EventArgs e)
		{
			UpdateShareData();
			PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers");
		}

		private void pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			// Opens the app's help file at the topic named by a localized resource string.
			System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Type"));
		}
		
		/// <summary>
		/// Clears every page from the manager, then navigates to the select-report-type task item,
		/// which starts the wizard over with this step.
		/// </summary>
		private void pageWizardPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{		
			AppPageManager.ClearPages();
			PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
		}

		
		#endregion
		#region Report Type Methods

		/// <summary>
		/// The type handlers differ only in their sender; all the shared work is in
		/// ProcessReportTypeRadioButtonClick.
		/// </summary>
		private void swByComputerRadioButton_Click(object sender, System.EventArgs e)
		{
			ProcessReportTypeRadioButtonClick (sender as RadioButton);
		}


		/// <summary>
		/// Check box clicks are wired to empty handlers, so clicking one only changes its own
		/// checked state.
		/// </summary>
		private void swByComputerCheckBox_Click(object sender, System.EventArgs e)
		{
			// do nothing
		}

		private void swBySWTitleRadioButton_Click(System.Object sender, System.EventArgs e)
		{
			ProcessReportTypeRadioButtonClick (sender as RadioButton);

			// Runs after the shared handler, so this is the value the software-title check box
			// ends up with.
			swBySWTitleCheckBox.Enabled = true;
		}

		private void swBySWTitleCheckBox_Click(System.Object sender, System.EventArgs e)
		{
			// do nothing
		}

		private void hwByComputerRadioButton_Click(object sender, System.EventArgs e)
		{
			ProcessReportTypeRadioButtonClick (sender as RadioButton);
		}

		private void licenseComplianceRadioButton_Click(System.Object sender, System.EventArgs e)
		{
			ProcessReportTypeRadioButtonClick (sender as RadioButton);
		}

		private void hwByDeviceRadioButton_Click(System.Object sender, System.EventArgs e)
		{
			ProcessReportTypeRadioButtonClick (sender as RadioButton);
		}
		
		/// <summary>
		/// Common handling for a report-type choice: marks the page complete, enables Next and the
		/// select-computers task item, refreshes the action button, proposes a default name and
		/// publishes the chosen type.
		/// </summary>
		private void ProcessReportTypeRadioButtonClick (RadioButton selectedRadioButton)
		{
			IsRequirementCompleted = true;
			pageWizardPanel.NextButtonEnabled = true;
			//
			// "Select Computer" is always enabled
			//
			swByComputerCheckBox.Enabled = selectedRadioButton.Name == "swByComputer";
			swBySWTitleCheckBox.Enabled =  selectedRadioButton.Name == "swBySWTitle";
			// Lookup is lazy and needs a linked task item. If it finds nothing, the field stays
			// null and the lookup runs again on the next click.
			if (_selectComputersTaskItem == null && this.LinkedTaskItem != null)
			{
				_selectComputersTaskItem = this.LinkedTaskItem.ParentTaskNavigator.GetTaskItem("InventoryReporting.CreateReport.SelectComputers");
			}

			if (_selectComputersTaskItem != null)
			{
				_selectComputersTaskItem.Enabled = true;
			}

			// The action button follows the manager's overall state, so it may stay disabled after
			// this page is complete if other required pages are not.
			pageWizardPanel.ActionButtonEnabled = AppPageManager.AreAllRequirementsCompleted;

			// Replace the name only if none has been generated yet or the box still holds the last
			// default. Example: picking a type fills "<type> <date> <time>"; picking another type
			// replaces it; once the user edits the name, later picks leave it alone.
			if (_defaultReportName == null || _defaultReportName == reportNameTextBox.Text)
			{
				// Setting the text raises TextChanged, which already calls UpdateShareData before
				// the type keys are written below.
				reportNameTextBox.Text = _defaultReportName = selectedRadioButton.Text + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
			}
			
			if (_appPageManager != null)
			{
				// Both the internal Name and the displayed text of the chosen button are stored.
				_appPageManager.ShareData["SelectedReportType"] = selectedRadioButton.Name;
				_appPageManager.ShareData["SelectedReportTypeDisplayName"] = selectedRadioButton.Text;
			}
			UpdateShareData();
		}
		/// <summary>
		/// Copies all four text fields into ShareData, then saves preparer and company through the
		/// session, so they prefill the next time the page is built.
		/// </summary>
		private void UpdateShareData()
		{
			// Without a page manager the ShareData step is skipped, but the user-info save below
			// still runs.
			if (_appPageManager != null)
			{
				_appPageManager.ShareData["ReportName"] = reportNameTextBox.Text;
				_appPageManager.ShareData["PreparedBy"] = reportPreparedByTextBox.Text;
				_appPageManager.ShareData["CompanyName"] = reportCompanyNameTextBox.Text;
				_appPageManager.ShareData["ReportDescription"] = reportDescTextBox.Text;
			}

			// This save runs on every keystroke in any of the four boxes. Failures are ignored, so
			// typing is never interrupted.
			try
			{
				UserInfo userInfo = SKApp.SKSession.NewUserInfo(null);
				userInfo.FullName = reportPreparedByTextBox.Text;
				userInfo.CompanyName = reportCompanyNameTextBox.Text;
				userInfo.Save();
				SKApp.SKSession.DeleteObject(userInfo);
			}
			catch
			{
			}
		}

		private void reportCompanyNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			UpdateShareData();
		}

		private void reportPreparedByTextBox_TextChanged(object sender, EventArgs e)
		{
			UpdateShareData();
		}

		private void reportDescTextBox_TextChanged(object sender, EventArgs e)
		{
			UpdateShareData();
		}

		private void reportNameTextBox_TextChanged(object sender, EventArgs e)
		{
			UpdateShareData();
		}
		#endregion

		/// <summary>
		/// Runs each time the page loads, but does nothing until a page manager is attached.
		/// </summary>
		private void SelectReportTypePage_PageLoaded(object sender, System.EventArgs e)
		{
			if (AppPageManager == null)
			{
				return;
			}

			// A set flag means the wizard should skip straight past this page with the
			// license-compliance report chosen.
			if (SKApp.bNoScanSwitch)
			{
				// The flag is cleared first, so the automatic skip happens only once per time it
				// is set.
				SKApp.bNoScanSwitch = false;

				if (licenseComplianceRadioButton != null)
				{
					// Checked is set explicitly, then PerformClick raises Click, which runs the
					// shared handler and fills the default name and type keys.
					licenseComplianceRadioButton.Checked = true;
					licenseComplianceRadioButton.PerformClick();
				}

				UpdateShareData();
				// Navigates on just as the Next button would, after the fields have been written
				// to ShareData.
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers");
			}
			if (AppPageManager != null)
			{
				// Recomputes the action button each time the page loads, since other pages may
				// have been completed meanwhile.
				pageWizardPanel.ActionButtonEnabled = AppPageManager.AreAllRequirementsCompleted;
			}

		}

		/// <summary>
		/// Asks the session for a history list and fetches with a limit of 2. It returns true only
		/// when at least two entries come back.
		/// </summary>
		bool isScanDataExist () 
		{
			try 
			{
				ReportLib.HistoryList historyList = SKApp.SKSession.NewHistoryList();
				int n = historyList.Fetch(2);
				SKApp.SKSession.DeleteObject(historyList);
				// The list is given back to the session before returning, and it is not touched
				// afterwards.
				return ( n >= 2 );
			}
			catch (System.Exception ex)
			{
				// Any failure is shown in a message box with the full exception text, and the
				// method reports no data.
				System.Windows.Forms.MessageBox.Show(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Does nothing without a page manager; otherwise it casts the manager to the
		/// inventory-reporting manager type and asks it to create the report.
		/// </summary>
		private void pageWizardPanel_ActionButtonClicked(object sender, System.EventArgs e)
		{
			if (_appPageManager == null)
			{
				return;
			}
			((LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager)_appPageManager).PerformCreateReport();
		}

	}
}
