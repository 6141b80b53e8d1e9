/*
 * Wizard step for reviewing and editing the permission manager's credentials before a software
 * install or uninstall runs. When it gets a parent under an application, it sets the title and
 * action text for the current mode; if a session exists, it creates the manager once and fills the
 * grid the same way as the permissions dialog. Leaving the page saves grid edits unless Cancel was
 * pressed. Back, Next and Cancel move to the computers, schedule or software-selection step for
 * the current mode, and Action starts the operation through the deployment page manager.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	public class SpecifyPermissionsPage : BELMEDOR.UI.Common.AppPages.SpecifyPermissionsPage
	{

		/// <summary>
		/// Shown as the password for credentials that have a permission set; a password cell that
		/// still equals this text on save keeps the stored password.
		/// </summary>
		private const string DefaultInternalPassword = "AbJa&2!Hs82*";
		protected LORRITOR.Sitekeeper.ManagedInterface.PermissionManager _permManager;
		protected bool _bInstall;

		public SpecifyPermissionsPage() : this(true)
		{

		}

		/// <summary>
		/// Cleared only by Cancel, so that OnLeave skips saving; OnLeave then sets it back to true.
		/// </summary>
		protected bool _updateNeeded = true;
		public SpecifyPermissionsPage(bool bInstall) 
		{
			_bInstall = bInstall;
			//
			// SpecifyPermissionsPage
			//
			this.Leave += new System.EventHandler(OnLeave);

			//
			// _pageWizardPanel
			//
			this._pageWizardPanel.ActionButtonClicked += new EventHandler(_pageWizardPanel_ActionButtonClicked);
			this._pageWizardPanel.CancelButtonClicked += new EventHandler(_pageWizardPanel_CancelButtonClicked);
			this._pageWizardPanel.BackButtonClicked += new EventHandler(_pageWizardPanel_BackButtonClicked);
			this._pageWizardPanel.NextButtonClicked += new EventHandler(_pageWizardPanel_NextButtonClicked);

			this.ParentChanged += new EventHandler(SpecifyPermissionsPage_ParentChanged);
		}

		private void SpecifyPermissionsPage_ParentChanged(object sender, System.EventArgs e)
		{
			// Initializes the page	
			if(ParentApp != null)
			{
				this._pageWizardPanel.HeaderImage = ((System.Drawing.Image)(ParentApp.GetObject("Image.SKApp.SpecifyPermissions")));
		
				if(_bInstall == true)
				{
					this.TitleText = LocalizableResources.GetString("string.InstallSoftware");
					this._pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.InstallSoftwareAction");
				}
				else
				{
					this.TitleText = LocalizableResources.GetString("string.UninstallSoftware");
					this._pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.UninstallSoftware");					
				}

				
				if (ParentApp.Session != null)
				{
					if(this._permManager == null)
						_permManager = SKApp.SKSession.NewPermissionManager(2u);
					InitializePermissionData();
				}
			}
		}

		private void InitializePermissionData()
		{
			if (_permManager == null)
				return;

			int rowNumber = 1;
			StringCollection choiceList = new StringCollection();
			PermissionGrid grid = _permissionsControl.PermissionGrid;
			// Existing rows mean the grid is already filled, and returning early avoids duplicate
			// rows when the parent changes again.
			if (grid.RowCount > 0)
				return;
			foreach(string s in System.Enum.GetNames(typeof(CredentialType)))
			{
				if (!choiceList.Contains(s))
					choiceList.Add(s);
			}
			System.Collections.IEnumerator enumerator = _permManager.Credentials;
			if(enumerator == null)
				return;

			enumerator.Reset();

			while(enumerator.MoveNext())
			{
				Credential cred = enumerator.Current as Credential;


				// RowCount grows for every item but rowNumber only for credentials, so
				// non-Credential items leave blank trailing rows, which UpdatePermissionData skips
				// because their domain is empty.
				grid.RowCount += 1;
				if(cred == null)
					continue;
				grid[rowNumber, 2].Text = cred.DomainName;
				grid[rowNumber, 3].ChoiceList = choiceList as StringCollection;
				grid[rowNumber, 3].Text = System.Enum.GetName(typeof(CredentialType), cred.Type);
				grid[rowNumber, 4].Text = cred.UserName;
				if(cred.HasPermissionSet())
					grid[rowNumber, 5].Text = DefaultInternalPassword;

				rowNumber++;
			}
		}

		/// <summary>
		/// Writes each non-blank row back and saves after each row. Any exception ends the loop
		/// with one generic message: rows already saved stay saved, later rows are not written, and
		/// the caller is not told of the failure.
		/// </summary>
		private void UpdatePermissionData()
		{
			string domainName=null, userName=null, password=null;
			PermissionGrid grid = _permissionsControl.PermissionGrid;
			try
			{
				for(int row = 1; row <= grid.RowCount; row++)
				{
					
					domainName = grid[row, 2].Text;
					userName = grid[row, 4].Text;
					password = grid[row, 5].Text;

					if(domainName == "")
						continue;

					if(password != DefaultInternalPassword)
						_permManager.Credentials[domainName].Password = password;
					// Only the exact text "Workgroup" selects Workgroup; every other value is
					// saved as Domain.
					if(grid[row, 3].Text =="Workgroup")
						_permManager.Credentials[domainName].Type = CredentialType.Workgroup;
					else
						_permManager.Credentials[domainName].Type = CredentialType.Domain;

					_permManager.Credentials[domainName].UserName = userName;
					_permManager.Save();
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Could not save credential");
			}
		}

		private void _pageWizardPanel_BackButtonClicked(object sender, System.EventArgs e)
		{
			if(_bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers");
			else
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers");
		}

		private void _pageWizardPanel_NextButtonClicked(object sender, System.EventArgs e)
		{
			if(_bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSchedule");
			else
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSchedule");

		}

		/// <summary>
		/// Runs the install or uninstall through the software deployment manager.
		/// </summary>
		private void _pageWizardPanel_ActionButtonClicked(object sender, System.EventArgs e)
		{
			// Nothing runs without a page manager, and the manager must be the SoftwareDeployment
			// AppPageManager for the cast to succeed.
			if(_appPageManager == null)
				return;
			((LORRITOR.Sitekeeper.UI.SoftwareDeployment.AppPageManager)this._appPageManager).PerformOperation();
		}

		private void _pageWizardPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{
			// Set first so that OnLeave skips saving the grid edits.
			this._updateNeeded = false;

			AppPageManager.ClearPages();
			if(_bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			else
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");
		}

		/// <summary>
		/// Runs whenever focus leaves the page: it saves unless Cancel was pressed, turns saving
		/// back on for the next visit, and closes the page.
		/// </summary>
		private void OnLeave(object sender, EventArgs e)
		{
			if(this._updateNeeded)
				this.UpdatePermissionData();
			this._updateNeeded = true;
			this.Close(true);
		}
	}
}
