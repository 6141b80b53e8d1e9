/*
 * Wizard page for choosing target computers in the software install or uninstall flow; _bInstall,
 * fixed at construction, picks which set of task item names every navigation uses. Most handlers
 * first re-register the page in the manager's ShareData under "SelectComputerPage", then move on
 * through PerformTaskItemClick. When the page loads or its manager changes, it checks whether the
 * selected software needs share permission and, unless ShareData marks permission as already OK,
 * jumps to the specify-share step. Next goes to the permissions step when the permission manager
 * reports an update is needed, and otherwise to the schedule step. The schedule task item stays
 * enabled only while any computer in the tree is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKAPI;
using SoftwareInstallInfo = LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	public class SelectComputersPage : BELMEDOR.UI.Common.AppPages.SelectComputersPage
	{	
		/// <summary>
		/// True for the install flow, false for uninstall; chooses titles, images and every task
		/// item name below.
		/// </summary>
		protected bool _bInstall;
		/// <summary>
		/// Cached schedule task item, looked up once by UpdateControlState and reused afterwards.
		/// </summary>
		protected TaskItem _selectScheduleTaskItem;
		
		/// <summary>
		/// bInstall selects install or uninstall mode; selectionNumber goes to the base page
		/// together with the shared group container and 2.
		/// </summary>
		public SelectComputersPage(bool bInstall, int selectionNumber)
			:base(SKApp.GroupContainer, 2, selectionNumber)
		{
			_bInstall = bInstall;
			selectComputers.Feature = 2; //Software Deployment		

			MyInitialization();
		}

		private void MyInitialization()
		{
			if (_bInstall)
			{
				TitleText = LocalizableResources.GetString("string.InstallSoftware");	
				pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.InstallSoftwareAction");	
				pageWizardPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.InstallSoftware");
			}
			else
			{
				TitleText = LocalizableResources.GetString("string.UninstallSoftware");
				pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.UninstallSoftwareAction");	
				pageWizardPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.UnInstallSoftware");
			}

			//subscribe to events
			PageLoaded += new EventHandler(OnPageLoaded);
			AppPageManagerChanged += new EventHandler(OnAppPageManagerChanged);
			pageWizardPanel.BackButtonClicked += new EventHandler(OnBackButtonClicked);
			pageWizardPanel.NextButtonClicked += new EventHandler(OnNextButtonClicked);
			pageWizardPanel.ActionButtonClicked += new EventHandler(OnActionButtonClicked);	
			pageWizardPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);
			
			//subscribe realted task item event
			selectComputers.RelatedTaskItemClicked += new EventHandler(OnRelatedTaskItemClicked);
			selectComputers.ComputerTreeView.ComputerSelectionChanged += new EventHandler(OnComputerSelectionChanged);

			//add to share data
			if (AppPageManager != null)
				AppPageManager.ShareData["SelectComputerPage"] = this;		
		}

		/// <summary>
		/// Exposes the computer tree to other pages, which can reach this page through the
		/// "SelectComputerPage" ShareData entry.
		/// </summary>
		public BELMEDOR.UI.Base.Tree.TreeViewEx Tree
		{
			get
			{
				return selectComputers.ComputerTreeView;	
			}
		}

		/// <summary>
		/// Returns true only when it navigated away to the specify-share step, so callers can skip
		/// updating this page's controls.
		/// </summary>
		private bool RedirectOnNoPermission()
		{	
			// update
			if( AppPageManager != null )
				AppPageManager.ShareData["SelectComputerPage"] = this;

			bool bRet = false;
			if (_appPageManager == null)
				return bRet;

			// ShareData must already hold a bool under this key once a manager is set, because the
			// unboxing cast does not accept null; true means no redirect is needed.
			if ((bool) (AppPageManager.ShareData["PermsissionOK"]) )
				return false;

			// A temporary session object is created just to ask whether the chosen product needs
			// share permission, and it is deleted at the end on both the redirect and no-redirect
			// paths.
			SoftwareInstallInfo sw =SKApp.SKSession.NewSoftwareInstallInfo(null);
			if (_appPageManager.ShareData["selectedSoftware"] != null)
			{
				// The product id of the software picked on the earlier step decides the answer;
				// with nothing selected no redirect happens.
				sw.SoftwareID = ((SelectedSoftware) (_appPageManager.ShareData["selectedSoftware"])).ProductId;
				if (sw.NeedSharePermission)
				{
					if (_bInstall)
						PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware.SpecifyShare");
					else
						PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware.SpecifyShare");
					bRet = true;
				}
			}
			SKApp.SKSession.DeleteObject(sw);
			return bRet;
		}
		#region Event Handler

		private void OnPageLoaded(object sender, System.EventArgs e)
		{
			RedirectOnNoPermission();
		}
		private void OnBackButtonClicked(object sender, System.EventArgs e)
		{
			// update
			if( AppPageManager != null )
				AppPageManager.ShareData["SelectComputerPage"] = this;

			if (_bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			else
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");		
		}
		
		private void OnNextButtonClicked(object sender, System.EventArgs e)
		{
			// update
			if( AppPageManager != null )
				AppPageManager.ShareData["SelectComputerPage"] = this;

			if (NeedUpdatePermission())
			{
				if (_bInstall)
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.SpecifyPermissions");
				else
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.SpecifyPermissions");
			}
			else
			{
				if (_bInstall)
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSchedule");
				else
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSchedule");
			}
		}

		private void OnActionButtonClicked(object sender, System.EventArgs e)
		{
			// update
			if( AppPageManager != null )
				AppPageManager.ShareData["SelectComputerPage"] = this;

			if (_appPageManager == null)
				return;

			if (_bInstall)
				((SoftwareDeployment.InstallSoftware.AppPageManager)_appPageManager).PerformOperation();
			else
				((SoftwareDeployment.UninstallSoftware.AppPageManager)_appPageManager).PerformOperation();
		}	
		
		/// <summary>
		/// Clears the collected wizard pages before returning to software selection, so the flow
		/// starts over rather than resuming.
		/// </summary>
		private void OnCancelButtonClicked(object sender, System.EventArgs e)
		{			
			AppPageManager.ClearPages();
			if (_bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			else
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");
		}

		private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			RelatedTaskItem item = sender as RelatedTaskItem;
			if (item == null)
				return;

			if (_bInstall)
			{
				if (item.Name == "AddRemoveComputers")
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.AddRemoveComputers");
				else if (item.Name == "ManageGroups")
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.ManageGroups");
				else if (item.Name == "SpecifyPermissions")
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.SpecifyPermissionsDialog");	
				else if (item.Name == "AddIPAddress")
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.AddIPAddress");	
				else if (item.Name == "IPNetworkView")
				{
					// For the IP network view, navigation happens only when no IP network is
					// available, sending the user to add an IP address; otherwise nothing is done.
					if (_groupContainer.IsIPNetworkAvailable() == false)
						PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.AddIPAddress");					
				}
			}
			else
			{
				if (item.Name == "AddRemoveComputers")
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.AddRemoveComputers");
				else if (item.Name == "ManageGroups")
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.ManageGroups");
				else if (item.Name == "SpecifyPermissions")
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.SpecifyPermissionsDialog");	
				else if (item.Name == "AddIPAddress")
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.AddIPAddress");				
				else if (item.Name == "IPNetworkView")
				{
					if (_groupContainer.IsIPNetworkAvailable() == false)
						PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.AddIPAddress");					
				}			
			}
		}

		/// <summary>
		/// Any exception from creating or querying the permission manager is swallowed and reported
		/// as false, so Next then goes straight to the schedule step.
		/// </summary>
		private bool NeedUpdatePermission()
		{
			// update
			if( AppPageManager != null )
				AppPageManager.ShareData["SelectComputerPage"] = this;

			bool bRet = false;
			try
			{
				PermissionManager permissionManager = SKApp.SKSession.NewPermissionManager(2);
				// The manager object is released right after the query on the normal path.
				bRet = permissionManager.NeedUpdatePermission();
				SKApp.SKSession.DeleteObject(permissionManager);
			}
			catch
			{
			}
			return bRet;
		}

		private void OnComputerSelectionChanged(object sender, System.EventArgs e)
		{
			UpdateControlState();
		}

		private void OnAppPageManagerChanged(object sender, System.EventArgs e)
		{
			// update
			if( AppPageManager != null )
				AppPageManager.ShareData["SelectComputerPage"] = this;

			// Controls are refreshed only when the page stays; if it redirected, the refresh is
			// skipped.
			if (!RedirectOnNoPermission())
				UpdateControlState();
		}
		#endregion

		#region Private Helpers
		/// <summary>
		/// Keeps the schedule step reachable only with a selection; for example, unchecking the
		/// last computer disables it and checking any one enables it again.
		/// </summary>
		private void UpdateControlState()
		{
			// Looked up lazily because LinkedTaskItem may still be null early on; while it is
			// null, the item stays uncached and no enabling happens.
			if (_selectScheduleTaskItem == null && (LinkedTaskItem!=null))
			{
				if (_bInstall)
                    _selectScheduleTaskItem = LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.InstallSoftware.SelectSchedule");
				else
                    _selectScheduleTaskItem = LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.UninstallSoftware.SelectSchedule");
			}
			if (_selectScheduleTaskItem != null)
                _selectScheduleTaskItem.Enabled = selectComputers.ComputerTreeView.IsAnySelected();

		}



		#endregion Private Helpers


	}
}
