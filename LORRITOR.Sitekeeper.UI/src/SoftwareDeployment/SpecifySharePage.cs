namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using BELMEDOR.UI.Common;
	using BELMEDOR.UI.Common.Controls;
	using BELMEDOR.UI.Common.Controls.DataGrids;
	using BELMEDOR.UI.Common.Controls.AppPageComponents;
	using BELMEDOR.CommHandler;
	using LORRITOR.Sitekeeper.SKAPI;
	using System.IO;
	
	
	public class SpecifySharePage : UuiAppPage
	{	
		/// <summary>
		/// Directory and file-name halves of the typed path. GetShareInfo sets them, and
		/// UpdateShareData trims and checks them.
		/// </summary>
		protected string				_sharePath;
		protected string				_shareExe;
		protected bool					_bInstall ;

		protected SelectedSoftware			_selectedSoftware		;
		protected AppPageWizardPanel		_pageWizardPanel;
		protected SpecifyShareControl		_specifyShareControl	;
			
		public SpecifySharePage( bool bInstall )
		{
			_bInstall	= bInstall;
			
			_sharePath	= "";
			_shareExe	= "";
			
			MyInitialization();
		}
		
		private void MyInitialization()
		{
			_pageWizardPanel		= new AppPageWizardPanel();
			_specifyShareControl	= new SpecifyShareControl();
		
			_pageWizardPanel.SuspendLayout();
			this.SuspendLayout();			
			
			_specifyShareControl.Dock = DockStyle.Fill;

			// The action button stays disabled; this step moves on through Back and Next.
			_pageWizardPanel.ActionButtonEnabled	= false;

			_pageWizardPanel.HeaderImage			= (Image)LocalizableResources.GetObject("Image.SKApp.InstallSoftware");
			_pageWizardPanel.HeaderText				= LocalizableResources.GetString("string.SpecifyShare");
			
			_pageWizardPanel.InnerPanel.Controls.Add(_specifyShareControl);

			_specifyShareControl.BringToFront();

			this.InnerPanel.Controls.Add(_pageWizardPanel);
			
			if(_bInstall)
			{
				_pageWizardPanel.DescriptionText	= LocalizableResources.GetString("string.PI.SpecifyShare.Install.DescriptionText");

				this.TitleText						= LocalizableResources.GetString("string.InstallSoftware");
				_pageWizardPanel.ActionButtonText	= LocalizableResources.GetString("string.InstallSoftwareAction");
			}
			else
			{
				_pageWizardPanel.DescriptionText	= LocalizableResources.GetString("string.PI.SpecifyShare.Uninstall.DescriptionText");

				this.TitleText						= LocalizableResources.GetString("string.UninstallSoftware");
				_pageWizardPanel.ActionButtonText	= LocalizableResources.GetString("string.UninstallSoftwareAction");
			}


			PageLoaded			+= new EventHandler(OnPageLoaded);

			_pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);  

			// Unlike the dialog page, the constructor loads no data. Fields are filled only by the
			// PageLoaded and AppPageManagerChanged handlers.
			SubscribeToEvents();
		}
		
		private void SubscribeToEvents()
		{
			AppPageManagerChanged						+= new EventHandler(OnAppPageManagerChanged);
			_pageWizardPanel.ActionButtonClicked		+= new EventHandler(OnActionButtonClicked);			
			_pageWizardPanel.BackButtonClicked			+= new EventHandler(OnBackButtonClicked);
			_pageWizardPanel.NextButtonClicked			+= new EventHandler(OnNextButtonClicked);
			_pageWizardPanel.CancelButtonClicked		+= new EventHandler(OnCancelButtonClicked);
			_pageWizardPanel.HelpButtonClicked			+= new EventHandler(_pageWizardPanel_HelpButtonClicked);

			_specifyShareControl.browseButton.Click		+= new EventHandler(OnBrowseButtonClicked);
		}
		
		#region HandleEvents
		
		/// <summary>
		/// updates the server with the share credentials
		/// </summary>
		/// <returns>success for failure</returns>
		private bool UpdateShareData()
		{
			//capture data
			string username = _specifyShareControl.UserName;

			//Make sure username has the format "domainname\username"
			if(username.IndexOf(@"\", 0) == -1)
			{
				MessageBox.Show(LocalizableResources.GetString("string.UsernameFormatIncorrect"), LocalizableResources.GetString("string.Title.Sitekeeper"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			// The split is at the first backslash: "CORP\admin" gives domain "CORP" and user
			// "admin", and "A\B\C" gives "A" and "B\C".
			string domain = username.Substring(0, username.IndexOf(@"\", 0));
			string user = username.Substring(username.IndexOf(@"\") + 1);
			// The password must be non-empty; an empty one is refused before anything is stored or
			// sent to the server.
			string password = _specifyShareControl.Password;

			//password may not be empty
			if(password == "")
			{
				// Show error dialog
				MessageBox.Show(LocalizableResources.GetString("string.PasswordEmpty"), LocalizableResources.GetString("string.Title.Sitekeeper"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			//assign share info
			_selectedSoftware.ShareDomain	= domain;
			_selectedSoftware.ShareUser		= user;
			_selectedSoftware.SharePassword = password;

			//retrieve info for share path
			GetShareInfo(_specifyShareControl.sharePathText.Text);

			// Trim the _sharePath and _shareExe
			if (_sharePath != null)
			{
				// Trimming after the split keeps spaces around either part out of SelectedSoftware
				// and out of the saved record.
				_sharePath	= _sharePath.Trim();
			}

			if (_shareExe != null)
			{
				_shareExe	= _shareExe.Trim();
			}
			
			// A path that FileInfo rejects arrives here as two empty strings and shows the
			// warning.
			if(_sharePath == null		|| 
				"" == _sharePath		||
				_shareExe == null		||
				"" == _shareExe)
			{
				//Pop up a dialog
				MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"), LocalizableResources.GetString("string.Title.Sitekeeper"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			PermissionManager permMgr = ((SKSession) SKApp.SKSession).NewPermissionManager(2);
			if (permMgr.ValidateShareAccess(_sharePath, username, password) != 0)
			{
				// On failure the user decides. No stores false under "PermsissionOK" and stays on
				// this step; Yes carries on and stores true.
				if (DialogResult.No == MessageBox.Show(LocalizableResources.GetString("string.AuthenticationFailed"), LocalizableResources.GetString("string.AuthenticationFailed.Title"),MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					AppPageManager.ShareData["PermsissionOK"] = false;
					return false;
				}
			}
			AppPageManager.ShareData["PermsissionOK"] = true;
			SKApp.SKSession.DeleteObject(permMgr);
			permMgr = null;

			//create software install obj
			LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo softInfo = ((SKSession) SKApp.SKSession).NewSoftwareInstallInfo(null);
			
			//assign uninstall info
			_selectedSoftware.SharePath			= _sharePath;
			softInfo.SharePath					= _sharePath;
			// Only the program name for the current mode is written, so SelectedSoftware keeps the
			// other mode's program unchanged.
			if(_bInstall)
			{
				_selectedSoftware.InstallExe	= _shareExe;
				softInfo.InstallEXEName			= _shareExe;
			}
				
			else
			{
				_selectedSoftware.UninstallExe	= _shareExe;
				softInfo.UninstallEXEName		= _shareExe;
			}
			
			softInfo.DomainName					= domain;
			softInfo.UserName					= user;
			softInfo.SoftwareID					= _selectedSoftware.ProductId;
			// Flags the item as edited in the shared page data, then saves the record and releases
			// it from the session; true is returned only after this.
			_appPageManager.ShareData["editedItem"] = "yes";

			softInfo.Save();
			SKApp.SKSession.DeleteObject(softInfo);

			return true;
		}
		#endregion
		
		#region Event Handlers
		private void OnBackButtonClicked(object sender, System.EventArgs e)
		{
			// The target task item is requested before this page closes. The name differs only in
			// its InstallSoftware or UninstallSoftware part.
			if(_bInstall)
			{
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			}
			else
			{
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");
			}
			
			this.Close();
		}

		private void OnNextButtonClicked(object sender, System.EventArgs e)
		{
			// A false result leaves the user on this step; UpdateShareData has already shown the
			// matching warning or question.
			if(UpdateShareData())
			{
				if(_bInstall)
				{
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers");
				}
				else
				{
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers");
				}
							
				this.Close();
			}			
			

		}

		private void OnCancelButtonClicked(object sender, System.EventArgs e)
		{
			// All pages held by the manager are cleared before software selection is requested,
			// which Back does not do.
			AppPageManager.ClearPages();
			if(_bInstall)
			{
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			}
			else
			{
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");
			}

			this.Close();
		}

		private void OnActionButtonClicked(object sender, System.EventArgs e)
		{
		}

		private void OnBrowseButtonClicked(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			// Opens at the stored share. Only a picked name that starts with a backslash, such as
			// \\server\share\setup.exe, is copied into the path box, while C:\setup.exe gets the
			// warning.
			openFileDialog.InitialDirectory = _selectedSoftware.SharePath;
			//Limit to executable files
			openFileDialog.Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*" ;
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Title = "Select UNC Share Path";

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				if(openFileDialog.FileName.Equals("") == true)
				{
					//Pop up a dialog
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"), LocalizableResources.GetString("string.Title.Sitekeeper"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if(openFileDialog.FileName.StartsWith(@"\") == false)
				{
					//Pop up a dialog
					MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"), LocalizableResources.GetString("string.Title.Sitekeeper"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					_specifyShareControl.sharePathText.Text = openFileDialog.FileName;
				}
			}			
				
		}
		#endregion

		private void OnAppPageManagerChanged(object sender, EventArgs e)
		{
			InitializePageData();
		}

		private void InitializePageData()
		{
			RetrieveSelectedSoftware();
			if (null == _selectedSoftware)
				return;

			if(_bInstall)
			{
				// Null and empty parts both count as missing. SharePath "\\server\share" with
				// program "setup.exe" shows as "\\server\share\setup.exe", and a missing part
				// clears the box.
				if((_selectedSoftware.SharePath != null && _selectedSoftware.SharePath.Equals("") == false) &&
					(_selectedSoftware.InstallExe != null && _selectedSoftware.InstallExe.Equals("") == false))
				{
					_specifyShareControl.sharePathText.Text = _selectedSoftware.SharePath + "\\" + _selectedSoftware.InstallExe;
				}
				else
				{
					_specifyShareControl.sharePathText.Text = "";
				}
			}
			else if((_selectedSoftware.SharePath != null && _selectedSoftware.SharePath.Equals("") == false) &&
				(_selectedSoftware.UninstallExe != null && _selectedSoftware.UninstallExe.Equals("") == false))
			{
				_specifyShareControl.sharePathText.Text = _selectedSoftware.SharePath + "\\" + _selectedSoftware.UninstallExe;
			}
			else
			{
				_specifyShareControl.sharePathText.Text = "";
			}

			if(_selectedSoftware.ShareDomain != "" && _selectedSoftware.ShareUser != "")
			{
				_specifyShareControl.UserName = _selectedSoftware.ShareDomain + "\\" + _selectedSoftware.ShareUser;
			}
		}
		
		private void RetrieveSelectedSoftware()
		{
			// With no manager there is no ShareData, so the current _selectedSoftware is kept.
			if (null == _appPageManager)
				return;
			
			_selectedSoftware	= (SelectedSoftware)_appPageManager.ShareData["selectedSoftware"];
			
			// A missing entry becomes a new, empty SelectedSoftware, which is not put into
			// ShareData.
			if (null == _selectedSoftware)
			{
				_selectedSoftware = new SelectedSoftware();
			}
		}
		
		private void GetShareInfo(string fileName)
		{
			try 
			{
				// Trimming first makes a whitespace-only path count as empty; in that case the
				// fields keep the values they had.
				fileName = fileName.Trim();

				if(fileName == "")
					return;

				// "\\server\share\setup.exe" splits into DirectoryName "\\server\share" and Name
				// "setup.exe". A path that FileInfo rejects throws, and the catch sets both values
				// to empty.
				FileInfo fileinfo	= new FileInfo(fileName);
				_sharePath			= fileinfo.DirectoryName;
				_shareExe			= fileinfo.Name;
			}
			catch 
			{
				_sharePath			= "";
				_shareExe			= "";
			}
		}

		private void OnPageLoaded(object sender, EventArgs e)
		{
			InitializePageData();
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SpecifyShare"));
		}

	}
}
//
//	InstallSoftware versions of derived pages
//
namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	public class SpecifySharePage : SoftwareDeployment.SpecifySharePage
	{		
		/// <summary>
		/// Install-mode version of the wizard step; it passes true to the base constructor.
		/// </summary>
		public SpecifySharePage():base(true){;}
	}
}
