/*
 * Hosts the last step of the agent install/uninstall wizard. It shows the job name, chosen
 * software, SetItAndForgetIt value and target computers held in the page manager's ShareData. As
 * the user edits, it copies the job name and description back into ShareData. The action button
 * runs the manager's PerformOperation, then clears the wizard and returns to the agent computer
 * list. The constructor only builds the panel and hooks handlers; the content is filled when
 * PageLoaded or AppPageManagerChanged fires with a manager attached. Back navigation and the
 * default job name both follow the install flag passed to the constructor.
 */
using System;
using System.Data;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Scheduler;
using LORRITOR.Sitekeeper.Task;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;


namespace LORRITOR.Sitekeeper.UI.SKAgentManagement
{
	/// <summary>
    /// Summary of the Agent Installation  page.
    /// </summary>
    public class SummaryPage : UuiAppPage
    {
		#region Protected Member Variables
		/// <summary>
		/// Wizard frame that supplies the header, description and the Back, Cancel, Help and action
		/// buttons; the options control is docked inside its InnerPanel.
		/// </summary>
		protected AppPageWizardPanel		_pageWizardPanel;
		/// <summary>
		/// Shows and edits the job name and description, and displays the chosen software and the
		/// computer list.
		/// </summary>
		protected SoftwareOptionsControl	_softwareOptionsControl;
        
        /// <summary>
        /// True for install, false for uninstall. It is set once in the constructor and read by
        /// SetDefaultJobTitle and OnBackButtonClicked.
        /// </summary>
        protected bool _bInstall;
        /// <summary>
        /// Last accepted non-blank job name, put back into the name box when the user blanks it.
        /// </summary>
        protected string _previousJobNameText;
       	
        #endregion //Protected Member Variables


        #region Constructor, Destructor, Initialization
		/// <summary>
		/// The mode is stored first. Derived constructors then overwrite the wizard panel's texts
		/// and image after this constructor returns.
		/// </summary>
		public SummaryPage(bool bInstall)
        {
            _bInstall = bInstall;
            MyInitialization();
        }

        private void MyInitialization()
        {
			this._pageWizardPanel = new AppPageWizardPanel();
            this._softwareOptionsControl = new SoftwareOptionsControl();

            // Layout is suspended while the child controls are added and docked, then resumed
            // without forcing an immediate relayout.
            this._pageWizardPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _softwareOptionsControl
            // 
            this._softwareOptionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pageWizardPanel.InnerPanel.Controls.Add(this._softwareOptionsControl);
            this._softwareOptionsControl.BringToFront();
            //
            // _pageWizardPanel
            //
            this._pageWizardPanel.NextButtonEnabled = false;
            this.InnerPanel.Controls.Add(this._pageWizardPanel);
            // The page counts as required but already complete from construction on, and no
            // handler here changes that.
            this.IsRequired = true;
            this.IsRequirementCompleted = true;

            this._pageWizardPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            //
            //	Subscribe after setting the default values.
            //
            SubscribeToEvents();
            SetControlText();
        }

        #endregion //Constructor, Destructor, Initialization


        #region Protected Methods
		/// <summary>
		/// Copies wizard state from ShareData into the options control. It does nothing until a
		/// manager is attached, which is why both PageLoaded and AppPageManagerChanged call it.
		/// </summary>
		private void InitializePage()
		{
            if (_appPageManager != null)
            {
                if (_appPageManager.ShareData["JobName"] != null)
                {
                    // Assigning the name box raises NameText_TextChanged, which writes a non-blank
                    // name back into ShareData and _previousJobNameText.
                    this._softwareOptionsControl.NameText.Text = _appPageManager.ShareData["JobName"] as String;

                    // A null JobName and an empty JobName both end with the generated default
                    // title.
                    if("" == (_appPageManager.ShareData["JobName"] as string))
                    {
                        SetDefaultJobTitle();
                    }
                }
                else
                {
                    SetDefaultJobTitle();
                }

                if (_appPageManager.ShareData["selectedSoftware"] != null)
                {
                    // The display name is the product name, a space, then the version; for example
                    // product P with version V shows as "P V".
                    this._softwareOptionsControl.SelectedSoftwareName = ((SelectedSoftware)_appPageManager.ShareData["selectedSoftware"]).ProductName + " " + ((SelectedSoftware)_appPageManager.ShareData["selectedSoftware"]).Version;
                }

                if (_appPageManager.ShareData["SetItAndForgetIt"] != null)
                {
                    this._softwareOptionsControl.SetItAndForgetIt = _appPageManager.ShareData["SetItAndForgetIt"] as string;
                }

                // The cast requires the manager to be the agent-management AppPageManager type;
                // any other type throws InvalidCastException here.
                this._softwareOptionsControl.SelectedComputerList = ((AppPageManager)_appPageManager).GetCurrentComputerList();

                // Captured after any default title was applied, so a later blanking reverts to the
                // name actually shown.
                this._previousJobNameText = this._softwareOptionsControl.NameText.Text;
                
                this.UpdateControlState();
            }

		}

        /// <summary>
        /// Builds the install or uninstall title followed by today's local date (two-digit month
        /// and day, four-digit year).
        /// </summary>
        private void SetDefaultJobTitle()
        {
            if (this._bInstall)
            {
                this._softwareOptionsControl.NameText.Text = "Install Sitekeeper Agent on " + DateTime.Now.ToString("MM:dd:yyyy");
            }
            else
            {
                this._softwareOptionsControl.NameText.Text = "Uninstall Sitekeeper Agent on " + DateTime.Now.ToString("MM:dd:yyyy");
            }
            // Stored in ShareData so a later InitializePage finds a non-empty JobName and keeps
            // this title instead of generating a new one.
            _appPageManager.ShareData["JobName"] = this._softwareOptionsControl.NameText.Text;
        }

        private void SetControlText()
        {
        }

        private void SubscribeToEvents()
        {
            this.PageLoaded += new EventHandler(this.OnPageLoaded);
            this.AppPageManagerChanged += new EventHandler(this.OnAppPageManagerChanged);

            this._pageWizardPanel.ActionButtonClicked += new EventHandler(this.OnActionButtonClicked);
            this._pageWizardPanel.BackButtonClicked += new EventHandler(this.OnBackButtonClicked);
            this._pageWizardPanel.CancelButtonClicked += new EventHandler(this.OnCancelButtonClicked);
            this._pageWizardPanel.HelpButtonClicked += new EventHandler(this._pageWizardPanel_HelpButtonClicked);
            this._softwareOptionsControl.NameText.TextChanged += new EventHandler(this.NameText_TextChanged);
            this._softwareOptionsControl.DescriptionText.TextChanged += new EventHandler(this.DescriptionText_TextChanged);
        }

        #endregion //Protected Methods

        #region Button Event Handlers
		/// <summary>
		/// Returns to the schedule step that matches the mode; each string must match a task item
		/// name known to the task navigator.
		/// </summary>
		protected void OnBackButtonClicked(object sender, EventArgs e)
		{
            if (this._bInstall)
            {
                this.PerformTaskItemClick("SKAgentManagement.InstallSelectSchedulePage");
            }
            else
            {
                this.PerformTaskItemClick("SKAgentManagement.UnInstallSelectSchedulePage");
            }
		}

		private void OnCancelButtonClicked(object sender, EventArgs e)
		{
            this.AppPageManager.ClearPages();
            this.PerformTaskItemClick("Configure.ManageAgentComputersPage");

		}

		/// <summary>
		/// Does nothing without a manager. Otherwise it runs the manager's PerformOperation, then
		/// reaches the same end state as Cancel: pages cleared and the agent computer list shown.
		/// </summary>
		private void OnActionButtonClicked(object sender, EventArgs e)
		{
            if (_appPageManager == null)
				return;

            if(this._bInstall)
            {
                ((InstallSKAgent.AppPageManager)_appPageManager).PerformOperation();
            }
            else
            {
                ((InstallSKAgent.AppPageManager)_appPageManager).PerformOperation();
            }
			
            this.AppPageManager.ClearPages();
            this.PerformTaskItemClick("Configure.ManageAgentComputersPage");
		}

        private void OnPageLoaded(object sender, EventArgs e)
        {
            InitializePage();
        }

        private void OnAppPageManagerChanged(object sender, EventArgs e)
        {
            InitializePage();

        }
        #endregion //Button Event Handlers

        #region Event Handlers

        /// <summary>
        /// Rejects a blank or whitespace-only name. For example, clearing "Job A" shows the warning
        /// and puts "Job A" back; that assignment re-enters this handler and takes the else branch.
        /// </summary>
        private void NameText_TextChanged(object sender, EventArgs e)
        {
            if(this._softwareOptionsControl.NameText.Text.Trim() == "")
            {
                MessageBox.Show(LocalizableResources.GetString("string.RequiredFieldCannotBeEmpty"),
                    "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this._softwareOptionsControl.NameText.Text = this._previousJobNameText;
            }
            else
            {
                // Needs an attached manager; each accepted edit updates the shared JobName
                // immediately.
                _appPageManager.ShareData["JobName"] = this._softwareOptionsControl.NameText.Text;
                _previousJobNameText = this._softwareOptionsControl.NameText.Text;
            }
        }

        private void DescriptionText_TextChanged(object sender, EventArgs e)
        {
            // Every edit, including clearing the box, is copied to the shared JobDescription;
            // unlike the name, an empty description is accepted.
            _appPageManager.ShareData["JobDescription"] = this._softwareOptionsControl.DescriptionText.Text;
        }

        /// <summary>
        /// Only ever enables the action button, once a manager exists; nothing here disables it
        /// again.
        /// </summary>
        private void UpdateControlState()
        {
            if(this._appPageManager == null)
                return;

            this._pageWizardPanel.ActionButtonEnabled = true;
        }
        #endregion //Event Handlers

        private void _pageWizardPanel_HelpButtonClicked(object sender, EventArgs e)
        {
            // Opens the application help file at the topic keyword taken from the localized
            // resources.
            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.AdditionalOption"));
        }
    }
}
