/*
 * Lets the user set, in a dialog, the network path of a setup or removal program for one software
 * item and the account used to reach it, then saves them to the server. The bInstall flag picks
 * install or uninstall mode. Fields are filled from the SelectedSoftware object kept in the page
 * manager's ShareData under "selectedSoftware", both at construction and whenever the page loads
 * or its manager changes. On OK, UpdateShareData checks and stores the input, and the dialog
 * closes only if it returns true; Cancel closes without saving. The second namespace adds an
 * install-mode subclass.
 */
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
	
	public class SpecifyShareDialogPage : UuiAppPage
	{
		/// <summary>
		/// Directory and file-name halves of the typed path. GetShareInfo fills them, and
		/// UpdateShareData copies them into SelectedSoftware and the saved record.
		/// </summary>
		protected string				_sharePath;
		protected string				_shareExe;
		/// <summary>
		/// True for install mode. It selects the description text and whether the file name is
		/// stored as the install program or the uninstall program.
		/// </summary>
		protected bool					_bInstall ;

		protected SelectedSoftware			_selectedSoftware		;
		protected AppPageDialogPanel		_pageDialogPanel;
		protected SpecifyShareControl		_specifyShareControl	;
		
		public SpecifyShareDialogPage( bool bInstall )
		{
			_bInstall = bInstall;
			// Start empty rather than null.
			_sharePath = "";
			_shareExe = "";
			MyInitialization();
		}
		
		private void MyInitialization()
		{
			_pageDialogPanel		= new AppPageDialogPanel();
			_specifyShareControl	= new SpecifyShareControl();
			
			_pageDialogPanel.SuspendLayout();
			this.SuspendLayout();			
			
			_specifyShareControl.Dock = DockStyle.Fill;
			
			_pageDialogPanel.HeaderImage = (Image) LocalizableResources.GetObject("Image.SKApp.InstallSoftware");

			_pageDialogPanel.InnerPanel.Controls.Add(_specifyShareControl);
			
			if(_bInstall)
			{
				_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.PI.SpecifyShare.Install.DescriptionText");
			}
			else
			{
				_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.PI.SpecifyShare.Uninstall.DescriptionText");
			}


			_specifyShareControl.BringToFront();

			this.InnerPanel.Controls.Add(_pageDialogPanel);

			this.TitleText		= LocalizableResources.GetString("string.SpecifyShare");
	
			PageLoaded			+= new EventHandler(OnPageLoaded);
			
			_pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);  

			// Runs after the controls exist. While no page manager is set,
			// RetrieveSelectedSoftware leaves _selectedSoftware null and nothing is filled; the
			// PageLoaded and AppPageManagerChanged handlers repeat the fill later.
			SubscribeToEvents();
			InitializePageData();
		}
		
		private void SubscribeToEvents()
		{
			AppPageManagerChanged				+= new EventHandler(OnAppPageManagerChanged);

			_pageDialogPanel.OkButtonClicked		+= new EventHandler(OnOkButtonClicked);				
			_pageDialogPanel.CancelButtonClicked	+= new EventHandler(OnCancelButtonClicked);
			_pageDialogPanel.HelpButtonClicked		+= new EventHandler(_pageDialogPanel_HelpButtonClicked);

			_specifyShareControl.browseButton.Click	+= new EventHandler(OnBrowseButtonClicked);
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
			// The split is at the first backslash. "CORP\admin" has it at index 4, which gives
			// domain "CORP" and user "admin"; "A\B\C" gives domain "A" and user "B\C"; "\admin"
			// passes the check with an empty domain.
			string domain = username.Substring(0, username.IndexOf(@"\", 0));
			string user = username.Substring(username.IndexOf(@"\") + 1);
			string password = _specifyShareControl.Password;
						
			//assign share info
			_selectedSoftware.ShareDomain	= domain;
			_selectedSoftware.ShareUser		= user;
			_selectedSoftware.SharePassword = password;

			//retrieve info for share path
			_sharePath = "";
			_shareExe = "";
			GetShareInfo(_specifyShareControl.sharePathText.Text);

			// GetShareInfo returns early on an empty path and sets both values to "" on failure,
			// so both cases leave empty values, which are rejected here.
			if(_sharePath == null || _shareExe == null || _sharePath == "" || _shareExe == "")
			{
				//Pop up a dialog
				MessageBox.Show(LocalizableResources.GetString("string.SpecifyValidNetworkShare"), LocalizableResources.GetString("string.Title.Sitekeeper"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			PermissionManager permMgr = ((SKSession) SKApp.SKSession).NewPermissionManager(2);
			if (permMgr.ValidateShareAccess(_sharePath, username, password) != 0)
			{
				// On a failed check the user is asked whether to go on. No stores false under
				// "PermsissionOK" and keeps the dialog open; Yes continues and stores true, as if
				// the check had passed.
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
			// Only the program name that matches the mode is written, so SelectedSoftware keeps
			// the other mode's program name unchanged.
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
			_appPageManager.ShareData["editedItem"] = "yes";

			// The item is flagged as edited in the shared page data, then the record is saved and
			// released from the session. True is returned only after Save returns, so OK closes
			// the dialog only after this point.
			softInfo.Save();
			SKApp.SKSession.DeleteObject(softInfo);

			return true;
		}
		#endregion
		
		#region Event Handlers
		private void OnOkButtonClicked(object sender, System.EventArgs e)
		{
			if(UpdateShareData())
				this.Close();			
		}

		private void OnCancelButtonClicked(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void OnBrowseButtonClicked(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			// Opens at the share stored for this item, so a second browse starts where the
			// previous program was picked.
			openFileDialog.InitialDirectory = _selectedSoftware.SharePath;
			//Limit to executable files
			openFileDialog.Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*" ;
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Title = "Select UNC Share Path";

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// A picked file is taken only if its name starts with a backslash, as a UNC path
				// like \\server\share\setup.exe does. A drive path such as C:\setup.exe gets the
				// warning, and the text box is left unchanged; cancelling the file dialog changes
				// nothing.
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
				// The stored parts are joined again for display: SharePath "\\server\share" and
				// InstallExe "setup.exe" show as "\\server\share\setup.exe", which GetShareInfo
				// splits back into the same two parts.
				if((_selectedSoftware.SharePath.Equals("") == false) && (_selectedSoftware.InstallExe.Equals("") == false))
				{
					_specifyShareControl.sharePathText.Text = _selectedSoftware.SharePath + "\\" + _selectedSoftware.InstallExe;
				}
				else
				{
					_specifyShareControl.sharePathText.Text = "";
				}
			}
			else if((_selectedSoftware.SharePath.Equals("") == false) && (_selectedSoftware.UninstallExe.Equals("") == false))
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
			// Without a page manager there is no ShareData to read, so _selectedSoftware keeps its
			// current value.
			if (null == _appPageManager)
				return;
			
			_selectedSoftware	= (SelectedSoftware)_appPageManager.ShareData["selectedSoftware"];
			
			// A missing entry is replaced by a new, empty SelectedSoftware so the page can still
			// be filled and edited; this object is not put into ShareData.
			if (null == _selectedSoftware)
			{
				_selectedSoftware = new SelectedSoftware();
			}
		}
		
		private void GetShareInfo(string fileName)
		{
			try 
			{
				if(fileName == "")
					return;
				
				// FileInfo splits the path: "\\server\share\setup.exe" gives DirectoryName
				// "\\server\share" and Name "setup.exe". A path that FileInfo rejects throws, and
				// the catch turns that into two empty values.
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

		private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SpecifyShare"));
		}
	}// end class
}// end namespace
//
namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	public class SpecifyShareDialogPage : SoftwareDeployment.SpecifyShareDialogPage
	{
		/// <summary>
		/// Install-mode version of the dialog; it passes true to the base constructor.
		/// </summary>
		public SpecifyShareDialogPage(): base(true) {;}
		
	}	
}
