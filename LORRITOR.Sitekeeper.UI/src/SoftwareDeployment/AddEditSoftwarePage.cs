/*
 * Shows a dialog for entering or changing a software package's publisher, title, version, command
 * lines and reboot flags. It comes in install or uninstall flavour and in add-new or edit mode.
 * When the page manager is attached, it loads the shared selectedSoftware entry, or a fresh
 * SelectedSoftware, into the editing control. OK copies the control's values into that object and
 * into a new session SoftwareInstallInfo, saves it, records the resulting software ID and
 * editedItem in ShareData, and returns to the parent task item before closing. Cancel closes
 * without touching any data.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.Scheduler;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;


using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	/// <summary>
	/// Page to add a new software package or edit an existing one.
	/// </summary>
	public class AddEditSoftwarePage : UuiAppPage
	{
		#region Protected Member Variables
		protected AppPageWizardPanel pageWizardPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageContentPanel contentPanel;
		protected System.Windows.Forms.Label reportTypeSectionLabel;
		protected System.Windows.Forms.Label reportNameSectionLabel;
		protected BELMEDOR.UI.Common.Controls.LinePanel line1;
		protected BELMEDOR.UI.Common.Controls.LinePanel line2;
		protected System.Windows.Forms.Panel reportTypePanel;
		protected System.Windows.Forms.Panel reportNamePanel;

		/// <summary>
		/// True for the install flavour; it picks the header image and is passed to the editing
		/// control.
		/// </summary>
		protected bool _bInstall;
		/// <summary>
		/// True when creating a package: loading blanks publisher and title, and OK takes
		/// publisher, title and version from the control and sets ProductId to -1.
		/// </summary>
		protected bool _bAddNew;
		/// <summary>
		/// The package being edited. When it came from ShareData it is the same object other pages
		/// hold, so changes made on OK are visible to them.
		/// </summary>
		protected SelectedSoftware _selectedSoftware;

	
        /// <summary>
        /// Dialog frame with OK, Cancel and Help; the editing control is docked inside it.
        /// </summary>
        protected AppPageDialogPanel			_pageDialogPanel;
		protected AddEditSoftwareControl		_addEditSoftwareControl;
		#endregion //Protected Member Variables

		#region Constructor, Destructor, Initialization
		public AddEditSoftwarePage(bool bInstall, bool bAddNew)
		{
			_bInstall = bInstall;
			_bAddNew = bAddNew;
			MyInitialization();
		}

		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._addEditSoftwareControl = new AddEditSoftwareControl(_bInstall, _bAddNew);

			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _addEditSoftwareControl
			// 
			this._addEditSoftwareControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pageDialogPanel.TitleText = LocalizableResources.GetString("string.PI.AddEditSoftware.TitleText");
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.PI.AddEditSoftware.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(this._addEditSoftwareControl);
			// Install and uninstall differ here only in the header image.
			if(_bInstall)
			{
				this._pageDialogPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.InstallSoftware")));
			}
			else
			{
				this._pageDialogPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware")));
			}
			this._addEditSoftwareControl.BringToFront();


			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			this.TitleText = LocalizableResources.GetString("string.SelectSoftware");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			//
			//	Subscribe after setting the default values.
			//
			SubscribeToEvents();
			InitializePage();
		}
		#endregion //Constructor, Destructor, Initialization

		#region Protected Methods
		private void SubscribeToEvents()
		{
			this.AppPageManagerChanged += new EventHandler (this.OnAppPageManagerChanged);

			//	Add event handlers;
			this._pageDialogPanel.OkButtonClicked += new EventHandler(this.OnOkButtonClicked);
			this._pageDialogPanel.CancelButtonClicked += new EventHandler(this.OnCancelButtonClicked);
			this._pageDialogPanel.HelpButtonClicked += new EventHandler(this._pageDialogPanel_HelpButtonClicked);
		}
  
		private void InitializePage()
		{
		}

		/// <summary>
		/// Requires OnAppPageManagerChanged to have run, since that is the only place
		/// _selectedSoftware is assigned; otherwise the first field access throws.
		/// </summary>
		private void OnOkButtonClicked(object sender, EventArgs e)
		{
            // A fresh info object is filled on each OK and removed from the session once saved.
            SoftwareInstallInfo softwareInstallInfo = SKApp.SKSession.NewSoftwareInstallInfo(null);
			if(_bAddNew)
			{
				_selectedSoftware.Publisher = this._addEditSoftwareControl.PublisherText.Text;
				_selectedSoftware.ProductName = this._addEditSoftwareControl.SoftwareTitleText.Text;
				_selectedSoftware.Version = (string)this._addEditSoftwareControl.VersionString;
				// -1 stands for a package with no stored ID yet; after Save it is replaced by the
				// ID the info object then holds.
				_selectedSoftware.ProductId = -1;
				// The shared editedItem entry records which path was taken: "no" for add-new,
				// "yes" for edit.
				_appPageManager.ShareData["editedItem"] = "no";

                softwareInstallInfo.ProductName = _selectedSoftware.ProductName;
                softwareInstallInfo.PublisherName = _selectedSoftware.Publisher;
                softwareInstallInfo.VersionString = _selectedSoftware.Version;
                softwareInstallInfo.SoftwareID = _selectedSoftware.ProductId;
			}
			else
			{
				_appPageManager.ShareData["editedItem"] = "yes";
                softwareInstallInfo.SoftwareID = _selectedSoftware.ProductId;
                _selectedSoftware.ProductName = this._addEditSoftwareControl.SoftwareTitleText.Text;
                softwareInstallInfo.ProductName = _selectedSoftware.ProductName;
			}

			// Deletable packages also take publisher and version from the control in edit mode. In
			// add-new mode this rewrites the same fields, with the version now read from
			// VersionText.Text rather than VersionString.
			if (_selectedSoftware.CanDelete)
			{
				softwareInstallInfo.ProductName = _selectedSoftware.ProductName;

				_selectedSoftware.Publisher = this._addEditSoftwareControl.PublisherText.Text;
				softwareInstallInfo.PublisherName = _selectedSoftware.Publisher;

				_selectedSoftware.Version = (string)this._addEditSoftwareControl.VersionText.Text;
				softwareInstallInfo.VersionString = _selectedSoftware.Version;
			}

			// Command lines and reboot flags are copied from the control in both modes.
			_selectedSoftware.InstallCommandLine = this._addEditSoftwareControl.CommandLineOptions;	
			_selectedSoftware.InstallReboot = this._addEditSoftwareControl.RebootRequired;			
			
			softwareInstallInfo.InstallCmdLine = _selectedSoftware.InstallCommandLine;
			softwareInstallInfo.InstallRebootRequired = _selectedSoftware.InstallReboot;

			_selectedSoftware.UninstallCommandLine = this._addEditSoftwareControl.UninstallCommandLineOptions;	
			_selectedSoftware.UninstallReboot = this._addEditSoftwareControl.UninstallRebootRequired;	
	
            softwareInstallInfo.UninstallCmdLine = _selectedSoftware.UninstallCommandLine;
            // The uninstall executable name is passed on unchanged from the stored package; this
            // dialog does not edit it.
            softwareInstallInfo.UninstallEXEName = _selectedSoftware.UninstallExe;
            softwareInstallInfo.UninstallRebootRequired = _selectedSoftware.UninstallReboot;

            softwareInstallInfo.Save();
            _selectedSoftware.ProductId = softwareInstallInfo.SoftwareID;

			// Navigation to the parent task item happens before the info object is released and
			// the page closes.
			this.LinkedTaskItem.ParentTaskItem.PerformClick();
            SKApp.SKSession.DeleteObject(softwareInstallInfo);
			this.Close();
		}

		private void OnCancelButtonClicked(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion //Protected Methods

		#region Private Methods, Events, States, etc.
		private void RetrieveSelectedSoftware()
		{
			_selectedSoftware = (SelectedSoftware)_appPageManager.ShareData["selectedSoftware"];
			// Falls back to an empty SelectedSoftware when none is shared; that new object is held
			// only by this page.
			if(_selectedSoftware == null)
			{
				_selectedSoftware = new SelectedSoftware();
			}
		}

		/// <summary>
		/// Runs on every manager change, reloading the package and refilling the control.
		/// </summary>
		private void OnAppPageManagerChanged(object sender, EventArgs e)
		{		
			this.RetrieveSelectedSoftware();

			// Add-new blanks only publisher and title; the other control fields keep whatever they
			// held.
			if(_bAddNew)
			{
				this._addEditSoftwareControl.PublisherText.Text = "";
				this._addEditSoftwareControl.SoftwareTitleText.Text = "";
			}
			else
			{
				// Publisher, title and version boxes are enabled only for deletable packages;
				// nothing here disables them for other packages.
				if(_selectedSoftware.CanDelete)
				{
					this._addEditSoftwareControl.PublisherText.Enabled = true;
					this._addEditSoftwareControl.SoftwareTitleText.Enabled = true;
					this._addEditSoftwareControl.VersionText.Enabled = true;
				}
				this._addEditSoftwareControl.PublisherText.Text = _selectedSoftware.Publisher;
				this._addEditSoftwareControl.SoftwareTitleText.Text = _selectedSoftware.ProductName;
				this._addEditSoftwareControl.VersionString = _selectedSoftware.Version;
				this._addEditSoftwareControl.CommandLineOptions = _selectedSoftware.InstallCommandLine;
				this._addEditSoftwareControl.RebootRequired = _selectedSoftware.InstallReboot;
				this._addEditSoftwareControl.UninstallCommandLineOptions = _selectedSoftware.UninstallCommandLine;
				this._addEditSoftwareControl.UninstallRebootRequired = _selectedSoftware.UninstallReboot;
			}
		}

		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp (this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.AddEditSoftware"));
		}
		#endregion //Private Methods, Events, States, etc.
	}
}
