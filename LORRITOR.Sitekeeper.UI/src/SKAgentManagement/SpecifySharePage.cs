using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement
{
	/// <summary>
	/// This page collects the network share of the setup program and the credentials to access it
	/// </summary>
	public class SpecifySharePage : UuiAppPage
	{

		#region Data members
		protected bool _bInstall = true;
		protected string _sharePath;
		protected string _shareExe;
		protected SelectedSoftware _selectedSoftware;
		protected AppPageWizardPanel _pageWizardPanel = null;
		protected SpecifyShareControl _specifyShareControl = null;
		#endregion

		#region Constructor

		public SpecifySharePage (bool bInstall)
		{
			_bInstall = bInstall;
			// The install flag is also stored on the SKApp global, so the last page constructed
			// decides its value for everyone else.
			SKApp.bInstall = bInstall;
			// These start empty, and GetShareInfo leaves them unchanged when the path is empty.
			// UpdateShareData empties them before each call and refuses empty values.
			_sharePath = "";
			_shareExe = "";
			// Initialize pieces of the main control collection
			MyInitialization();
		}

		#endregion // Constructor

		#region Methods

		/// <summary>
		/// use the initializer to initialize this page
		/// </summary>
		private void MyInitialization ()
		{
			this._pageWizardPanel = new BELMEDOR.UI.Common.Controls.AppPageWizardPanel();
			this._specifyShareControl = new SpecifyShareControl();
			
			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			// 
			// _specifyShareControl
			// 
			this._specifyShareControl.Dock = DockStyle.Fill;

			// 
			// _pageWizardPanel
			// 
			_pageWizardPanel.ActionButtonEnabled=false;
			// Uninstall starts at this page, so there is no earlier page to go back to; the back
			// button is disabled below and the back handler only navigates for install.
			if (_bInstall)
			{
				_pageWizardPanel.HeaderImage = (System.Drawing.Image)LocalizableResources.GetObject("Image.SKApp.AgentInstallation");
			}
			else
			{
				_pageWizardPanel.HeaderImage = (System.Drawing.Image)LocalizableResources.GetObject("Image.SKApp.AgentUnInstallation");
			}
			_pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SpecifyShare");
			this._pageWizardPanel.InnerPanel.Controls.Add(this._specifyShareControl);
			this._specifyShareControl.BringToFront();
			this.InnerPanel.Controls.Add(this._pageWizardPanel);
			if (_bInstall)
			{
				//Set the DescriptionText
				_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.PI.SpecifyShare.Install.DescriptionText");
				//Set the TitleText
				this.TitleText=LocalizableResources.GetString("string.InstallSoftware");
				_pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.InstallSoftwareAction");
			}
			else
			{
				//Set the DescriptionText
				_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.PI.SpecifyShare.Uninstall.DescriptionText");
				//Set the TitleText
				this.TitleText=LocalizableResources.GetString("string.UninstallSoftware");
				_pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.UninstallSoftwareAction");
			}
			_pageWizardPanel.ActionButtonEnabled = false;
			this.PageLoaded += new EventHandler(this.OnPageLoaded);
			this._pageWizardPanel.ResumeLayout (false);
			this.ResumeLayout (false);
            
			if (!_bInstall)
			{
				this._pageWizardPanel.BackButtonEnabled=false;
			}
			// Subscribe to events
			SubscribeToEvents();

		}
	
		/// <summary>
		/// This method subscribes to some useful events in this page.
		/// </summary>
		private void SubscribeToEvents()
		{
			// Subscribe to when a anotherpage state has changed
			this.AppPageManagerChanged += new EventHandler (this.OnAppPageManagerChanged);
			this._pageWizardPanel.ActionButtonClicked += new System.EventHandler(this.OnActionButtonClicked);
			this._pageWizardPanel.BackButtonClicked += new System.EventHandler(this.OnBackButtonClicked);
			this._pageWizardPanel.NextButtonClicked += new System.EventHandler(this.OnNextButtonClicked);
			this._pageWizardPanel.CancelButtonClicked += new System.EventHandler(this.OnCancelButtonClicked);
			this._pageWizardPanel.HelpButtonClicked += new System.EventHandler(this._pageWizardPanel_HelpButtonClicked);
			this._specifyShareControl.browseButton.Click += new EventHandler(this.OnBrowseButtonClicked);
		}

		/// <summary>
		/// Occurs when the back button is selected.
		/// </summary>
		private void OnBackButtonClicked(object sender, EventArgs e)
		{
			if(_bInstall)
			{
				// Move to the previous page
				this.PerformTaskItemClick("SKAgentManagement.SelectInstallMethod");
			}
		}

		private bool UpdateShareData ()
		{
			string username = _specifyShareControl.UserName;
			if (username.IndexOf('\\', 0) == -1)
			{
				MessageBox.Show( LocalizableResources.GetString("string.UsernameFormatIncorrect"),
					LocalizableResources.GetString("string.Title.Sitekeeper"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return false;
			}
	
			string domain = username.Substring(0, username.IndexOf('\\',0));
			// Only the first backslash splits the name; anything after it, further backslashes
			// included, goes to the user part.
			string user = username.Substring(username.IndexOf('\\')+1);
		
			string password = _specifyShareControl.Password;
			if (password == "")
			{
				MessageBox.Show( LocalizableResources.GetString("string.PasswordEmpty"),
					LocalizableResources.GetString("string.Title.Sitekeeper"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return false;
			}

			_selectedSoftware.ShareDomain = domain;
			_selectedSoftware.ShareUser = user;
			_selectedSoftware.SharePassword = password;

			// The text box holds the full path of the executable. FileInfo splits it, so
			// "\\srv\share\setup.exe" gives share "\\srv\share" and exe "setup.exe".
			_sharePath = "";
			_shareExe = "";
			GetShareInfo(_specifyShareControl.sharePathText.Text);
			if (_sharePath == null || _shareExe == null || _sharePath == "" || _shareExe == "")
			{
				MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"),
					LocalizableResources.GetString("string.Title.Sitekeeper"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			LORRITOR.Sitekeeper.SKAPI.PermissionManager oPermissionManager = SKApp.SKSession.NewPermissionManager (2);

			// Any non-zero result is treated as failed access. The user may still choose Yes and
			// continue, and PermsissionOK is then stored as true anyway.
			uint permResult = oPermissionManager.ValidateShareAccess (_sharePath, username, password);
			
			if (permResult != 0)
			{
				if (DialogResult.No == MessageBox.Show(LocalizableResources.GetString("string.AuthenticationFailed"),
					LocalizableResources.GetString("string.AuthenticationFailed.Title"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					// The key spelling "PermsissionOK" is what is written here, so readers must
					// use the same spelling.
					this.AppPageManager.ShareData["PermsissionOK"] = false;
					return false;
				}
			}
			this.AppPageManager.ShareData["PermsissionOK"] = true;
			SKApp.SKSession.DeleteObject (oPermissionManager);
			oPermissionManager = null;


			// The record with SoftwareID 0 holds the share settings. It is saved and then reloaded
			// so that ProductName is filled in from the stored record.
			SoftwareInstallInfo installObject = SKApp.SKSession.NewSoftwareInstallInfo (null);
			_selectedSoftware.SharePath = _sharePath;
			installObject.SharePath = _sharePath;

			if (_bInstall)
			{
				_selectedSoftware.InstallExe = _shareExe;
				installObject.InstallEXEName = _shareExe;
			}
			else
			{
				_selectedSoftware.UninstallExe = _shareExe;
				installObject.UninstallEXEName = _shareExe;
			}

			installObject.DomainName = domain;
			installObject.UserName = user;
			installObject.SoftwareID = 0;

			// Marks the shared selection as edited before the record is saved.
			_appPageManager.ShareData["editedItem"] = "yes";
			installObject.Save ();
			installObject.Load ();

			_selectedSoftware.ProductName = installObject.ProductName;

			this.AppPageManager.ShareData["selectedSoftware"] = _selectedSoftware;

			// The permission manager was already deleted and set to null above, so this passes
			// null.
			SKApp.SKSession.DeleteObject (oPermissionManager);
			SKApp.SKSession.DeleteObject (installObject);

			return true;
		}

		/// <summary>
		/// Occurs when the next button is selected.
		/// </summary>
		private void OnNextButtonClicked(object sender, EventArgs e)
		{
			if (UpdateShareData())
			{
				if(_bInstall)
				{
					// Move to the next page
					this.PerformTaskItemClick("SKAgentManagement.InstallSelectSchedulePage");
				}
				else
				{
					// Move to the next page
					this.PerformTaskItemClick("SKAgentManagement.UnInstallSelectSchedulePage");
				}
			}
		}

		/// <summary>
		/// Occurs when the Cancel action has been clicked
		/// </summary>
		private void OnCancelButtonClicked (object sender, EventArgs e)
		{
			// Clear all app pages
			this.AppPageManager.ClearPages();
			// Move back to first page
			this.PerformTaskItemClick ("Configure.ManageAgentComputersPage");
		}

		/// <summary>
		/// Occurs when the action button is selected.
		/// </summary>
		private void OnActionButtonClicked(object sender, EventArgs e)
		{
		}

		private void OnBrowseButtonClicked (object sender, EventArgs e)
		{
			// Only paths starting with a backslash, which are network paths, are accepted. A local
			// drive path is rejected with the same warning as an empty name.
			OpenFileDialog oTmpDlg = new OpenFileDialog();
			oTmpDlg.InitialDirectory = _selectedSoftware.SharePath;
			oTmpDlg.Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*" ;
			oTmpDlg.RestoreDirectory = true;

			if (oTmpDlg.ShowDialog() == DialogResult.OK)
			{
				if (oTmpDlg.FileName.Equals(""))
				{
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"),
						LocalizableResources.GetString("string.Title.Sitekeeper"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				else if (oTmpDlg.FileName.StartsWith("\\"))
				{
					_specifyShareControl.sharePathText.Text = oTmpDlg.FileName;
				}
				else
				{
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"),
						LocalizableResources.GetString("string.Title.Sitekeeper"),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}			
		}

		/// <summary>
		/// Occurs when the current AppPageManager object associated with this page has been updated.
		/// The best way to handle this event (if needed) is to subscribe to all such events during
		/// page object construction.
		/// </summary>
		private void OnAppPageManagerChanged (object sender, EventArgs e)
		{
			InitializePageData();
		}

		private void InitializePageData ()
		{
			RetrieveSelectedSoftware();
			if(_bInstall)
			{
				// The saved share path and executable are joined back into one path for display.
				// Only the executable for the current mode, install or uninstall, is used.
				if(!_selectedSoftware.SharePath.Equals("") && !_selectedSoftware.InstallExe.Equals(""))
				{
					_specifyShareControl.sharePathText.Text = _selectedSoftware.SharePath+"\\"+_selectedSoftware.InstallExe;
				}
				else
				{
					_specifyShareControl.sharePathText.Text = "";
				}
			}
			else
			{
				if(!_selectedSoftware.SharePath.Equals("") && !_selectedSoftware.UninstallExe.Equals(""))
				{
					_specifyShareControl.sharePathText.Text = _selectedSoftware.SharePath+"\\"+_selectedSoftware.UninstallExe;
				}
				else
				{
					_specifyShareControl.sharePathText.Text = "";
				}
			}

			// The user name is only filled in when both domain and user are saved. The password is
			// never reloaded, so it must be typed again.
			if(_selectedSoftware.ShareDomain != "" && _selectedSoftware.ShareUser != "")
			{
				_specifyShareControl.UserName = _selectedSoftware.ShareDomain+"\\"+_selectedSoftware.ShareUser;
			}
		}

		private void RetrieveSelectedSoftware ()
		{
			// If loading fails the fields are cleared and _selectedSoftware starts empty, so
			// InitializePageData reads empty values.
			try{
				SoftwareInstallInfo installObject = SKApp.SKSession.NewSoftwareInstallInfo (null);
				installObject.SoftwareID = 0;
				installObject.Load();
				
				_selectedSoftware = new SelectedSoftware();
				_selectedSoftware.ProductId = installObject.SoftwareID;
				_selectedSoftware.SharePath = installObject.SharePath;
				_selectedSoftware.ShareDomain = installObject.DomainName;
				_selectedSoftware.ShareUser = installObject.UserName;
				_selectedSoftware.UninstallCommandLine = installObject.UninstallCmdLine;
				_selectedSoftware.InstallCommandLine = installObject.InstallCmdLine;
				_selectedSoftware.InstallExe = installObject.InstallEXEName;
				_selectedSoftware.UninstallExe = installObject.UninstallEXEName;
				
				SKApp.SKSession.DeleteObject (installObject);
			} catch {
				_selectedSoftware = new SelectedSoftware();
				_specifyShareControl.sharePathText.Text = "";
				_specifyShareControl.userNameText.Text = "";
			}
		}

		private void GetShareInfo (string fileName)
		{
			// An empty name returns early and leaves _sharePath and _shareExe as they were from
			// the previous call; a name that is not a valid path sets both to "".
			if(fileName == "")
			{
				return;
			}
			try
			{
				FileInfo oFileInfo = new FileInfo(fileName);
				_sharePath = oFileInfo.DirectoryName;
				_shareExe = oFileInfo.Name;
			}
			catch
			{
				_sharePath = "";
				_shareExe = "";
			}
		}

		private void OnPageLoaded (object sender, EventArgs e)
		{
			InitializePageData();
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SpecifyShare"));
		}

		#endregion

	} // end class
}
