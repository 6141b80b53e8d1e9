/*
 * Last page of the install or uninstall wizard, where the user names the job and may add a
 * description before the operation runs. On page load or manager change it fills the options
 * control from the manager's ShareData: job name, selected software name and version, the
 * SetItAndForgetIt value and the current computer list. Name and description edits are written
 * back into ShareData as they happen. A blank name is refused with a warning and replaced by the
 * last accepted name. The action button runs PerformOperation on the install or uninstall manager,
 * chosen by _bInstall, and then clears the pages.
 */
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.AppPages;
using LORRITOR.Sitekeeper.SKAPI;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BELMEDOR.UI.Common.Controls.DataGrids;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	public class SelectOptionsPage : BELMEDOR.UI.Common.UuiAppPage
	{	
		#region Constructor

		public SelectOptionsPage(bool bInstall)
		{				
			_bInstall = bInstall;

			InitializeComponent();
			MyInitialization();
		}
		#endregion Constructor

		#region Protected Class Members

		/// <summary>
		/// True for install, false for uninstall; picks texts and the manager type used when
		/// running the operation.
		/// </summary>
		protected bool _bInstall;
		protected AppPageWizardPanel _pageWizardPanel;
		protected SoftwareOptionsControl _softwareOptionsControl;
		/// <summary>
		/// Last non-blank job name, used to restore the field when the user empties it.
		/// </summary>
		protected string _previousJobNameText;

		#endregion Protected Class Members

		/// <summary>
		/// Designer component container, created in InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Dispose
		// NOTE: Required by the Windows Forms Designer
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Initialization

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		private void MyInitialization()
		{
			_pageWizardPanel = new AppPageWizardPanel();
			_softwareOptionsControl = new SoftwareOptionsControl();

			//_pageWizardPanel
			_pageWizardPanel.SuspendLayout();
			// Layout is suspended on both the panel and the page while children are added, then
			// resumed together at the end of this method.
			this.SuspendLayout();

			//_softwareOptionsControl
			_softwareOptionsControl.Dock = System.Windows.Forms.DockStyle.Fill;	
			_softwareOptionsControl.NameText.TextChanged += new EventHandler(NameText_TextChanged);
			_softwareOptionsControl.DescriptionText.TextChanged += new EventHandler(DescriptionText_TextChanged);

			//_AppPageWizardPanel
			_pageWizardPanel.NextButtonEnabled = false;
			_pageWizardPanel.ActionButtonEnabled = true;
			_pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SoftwareDeployment.SelectOptions.HeaderText");

			if (_bInstall)
			{
				_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SoftwareDeployment.Summary.Install.DescriptionText");
			}
			else
			{
				_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SoftwareDeployment.Summary.Uninstall.DescriptionText");				
			}
			
			_pageWizardPanel.HeaderImage = (Image) LocalizableResources.GetObject("Image.SKApp.InstallSoftware");

			// The options control fills the wizard panel's inner area, and the panel fills the
			// page.
			_pageWizardPanel.InnerPanel.Controls.Add(_softwareOptionsControl);
			_softwareOptionsControl.BringToFront();
						
			if (_bInstall)
			{
				this.TitleText = LocalizableResources.GetString("string.InstallSoftware");
				_pageWizardPanel.ActionButtonText =  LocalizableResources.GetString("string.InstallSoftwareAction");	
			}
			else
			{
				this.TitleText = LocalizableResources.GetString("string.UninstallSoftware");
				_pageWizardPanel.ActionButtonText =  LocalizableResources.GetString("string.UninstallSoftwareAction");				
			}
 

			//this
			this.InnerPanel.Controls.Add(_pageWizardPanel);
			IsRequired = false;
			//initialize RequirementCompleted to true whose default value is false to work around wizard control selection issue as default IsRequired flag value is false
			IsRequirementCompleted = true;

			_pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			// Events are hooked only after every control exists, so no handler runs against
			// half-built controls.
			SubscribeToEvents();

		}

		private void SubscribeToEvents()
		{
			//Subscribe to events
			PageLoaded += new EventHandler(OnPageLoaded);
			AppPageManagerChanged += new EventHandler(OnAppPageManagerChanged);
			_pageWizardPanel.BackButtonClicked += new EventHandler(OnBackButtonClicked);
			_pageWizardPanel.ActionButtonClicked += new EventHandler(OnActionButtonClicked);
			_pageWizardPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);
            _pageWizardPanel.HelpButtonClicked += new EventHandler(_pageWizardPanel_HelpButtonClicked);
		}

		/// <summary>
		/// Does nothing until a manager is attached; called on both page load and manager change,
		/// so it re-reads ShareData each time.
		/// </summary>
		private void InitializePage()
		{
			if (_appPageManager!=null)
			{
				//Initialize the controls
				if (_appPageManager.ShareData["JobName"] != null)
					_softwareOptionsControl.NameText.Text = _appPageManager.ShareData["JobName"] as String;

				//software info
				if (_appPageManager.ShareData["selectedSoftware"] != null)
				{
					// Display string is the product name, a space, then the version; for example
					// "Editor" and "3.1" give "Editor 3.1".
					_softwareOptionsControl.SelectedSoftwareName = ((SelectedSoftware) (_appPageManager.ShareData["selectedSoftware"])).ProductName + " " +
						((SelectedSoftware) (_appPageManager.ShareData["selectedSoftware"])).Version;					
				}

				if (_appPageManager.ShareData["SetItAndForgetIt"] != null)
					_softwareOptionsControl.SetItAndForgetIt = _appPageManager.ShareData["SetItAndForgetIt"] as String;			
		
				// The manager must be this namespace's AppPageManager type for this cast to
				// succeed.
				_softwareOptionsControl.SelectedComputerList = ((AppPageManager) _appPageManager).GetCurrentComputerList();
				
				//Intialize previous job name text
				_previousJobNameText = _softwareOptionsControl.NameText.Text;
				
				//Need to update control's status initialy.
				UpdateControlState();			
			}			
		}

		#endregion Initialization

		#region Event Handling

		private void OnBackButtonClicked(object sender, System.EventArgs e)
		{
			// Disabled on leaving; UpdateControlState enables it again the next time the page is
			// initialized with a manager.
			_pageWizardPanel.ActionButtonEnabled = false;
			
			if (_bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSchedule");			
			else
                PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSchedule");
		}
		
		private void OnCancelButtonClicked(object sender, System.EventArgs e)
		{			
			AppPageManager.ClearPages();

			if (_bInstall)
			{
                PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");	
			}
			else
			{
                PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");	
			}
		}

		private void OnActionButtonClicked(object sender, System.EventArgs e)
		{
			if (_appPageManager == null)
				return;

			if (_bInstall)
			{
				((SoftwareDeployment.InstallSoftware.AppPageManager) _appPageManager).PerformOperation();			
			}
			else
			{
				((SoftwareDeployment.UninstallSoftware.AppPageManager) _appPageManager).PerformOperation();
			}
            // Clears the collected pages only after PerformOperation returns, so the operation
            // still sees the wizard data.
            AppPageManager.ClearPages();
		}

		private void OnPageLoaded(object sender, System.EventArgs e)
		{
			InitializePage();
		}

		private void OnAppPageManagerChanged(object sender, System.EventArgs e)
		{		
			InitializePage();
		}

		private void NameText_TextChanged(object sender, System.EventArgs e)
		{
			// Whitespace-only names count as empty; for example "   " shows the warning and
			// restores the previous name.
			if (_softwareOptionsControl.NameText.Text.Trim() == "")
			{
                MessageBox.Show(LocalizableResources.GetString("string.RequiredFieldCannotBeEmpty"),
					"Sitekeeper", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Restoring the text raises this handler again with a non-blank value, which
				// stores it back into ShareData and _previousJobNameText.
				_softwareOptionsControl.NameText.Text = _previousJobNameText;
			}
			else
			{
				_appPageManager.ShareData["JobName"] = _softwareOptionsControl.NameText.Text;
				_previousJobNameText = _softwareOptionsControl.NameText.Text;
			}
		}

		private void DescriptionText_TextChanged(object sender, System.EventArgs e)
		{
			// Every change is copied straight to ShareData without checks, so an empty description
			// is allowed.
			_appPageManager.ShareData["JobDescription"] = 
				_softwareOptionsControl.DescriptionText.Text;
		}
		#endregion Event Handling

		#region Private Helpers

		private void UpdateControlState()
		{
			// Without a manager there is nothing to act on, so the button state is left unchanged.
			if (_appPageManager == null)
				return;

			_pageWizardPanel.ActionButtonEnabled = true;		
		}
        #endregion Private Helpers

        private void _pageWizardPanel_HelpButtonClicked(object sender, EventArgs e)
        {
            // The help topic key comes from localized resources and opens in the application's
            // help file.
            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.AdditionalOption"));
        }
	}
}
