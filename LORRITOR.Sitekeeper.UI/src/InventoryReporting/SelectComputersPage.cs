/*
 * Runs the computer-selection step of the inventory report wizard. It builds on a shared
 * select-computers page, set up for the inventory feature in read/write selection mode, and turns
 * wizard buttons and related-task links into task-item clicks by name. Before moving on, the
 * navigation handlers store the page itself under "SelectComputerPage" in the page manager's
 * ShareData, so later steps can read the selection. Next asks a permission manager whether
 * permissions need updating, then goes either to a permissions step or to the options step.
 * Selection changes enable the options task item only while at least one computer is selected.
 */
using BELMEDOR.UI.Common.Controls;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{	
	public class SelectComputersPage : BELMEDOR.UI.Common.AppPages.SelectComputersPage
	{
		/// <summary>
		/// Options-step task item, cached on first successful lookup in UpdateControlState because
		/// LinkedTaskItem can still be null when earlier calls run.
		/// </summary>
		protected TaskItem _selectOptionsTaskItem;

		/// <summary>
		/// The base constructor receives the group container, feature and selection mode, and the
		/// next two lines set the same feature and mode on the selectComputers control directly.
		/// </summary>
		public SelectComputersPage() : base (SKApp.GroupContainer,  (int)SKDefs.Features.Inventory, (int)SelectComputerControl.SelectionMode.ReadWrite)
		{
			this.selectComputers.Feature = (int)SKDefs.Features.Inventory;
			this.selectComputers.SelectionNumber = (int)SelectComputerControl.SelectionMode.ReadWrite;
			this.TitleText= LocalizableResources.GetString("string.CreateReport");
			this.pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.CreateReport.ButtonText");
			this.pageWizardPanel.HeaderImage = (System.Drawing.Image)LocalizableResources.GetObject("Image.SKApp.SelectReportType");
			this.pageWizardPanel.BackButtonClicked += new System.EventHandler(this.pageWizardPanel_BackButtonClicked);
			this.pageWizardPanel.NextButtonClicked += new System.EventHandler(this.pageWizardPanel_NextButtonClicked);
			this.pageWizardPanel.ActionButtonClicked += new System.EventHandler(this.pageWizardPanel_ActionButtonClicked);
			this.pageWizardPanel.CancelButtonClicked += new System.EventHandler(this.pageWizardPanel_CancelButtonClicked);
			this.pageWizardPanel.HelpButtonClicked += new System.EventHandler(this.pageWizardPanel_HelpButtonClicked);
			this.selectComputers.RelatedTaskItemClicked += new System.EventHandler(this.selectComputers_RelatedTaskItemClicked);
			this.selectComputers.ComputerTreeView.ComputerSelectionChanged += new System.EventHandler(this.OnComputerSelectionChanged);
			this.AppPageManagerChanged += new System.EventHandler(this.OnAppPageManagerChanged);
		}

		public BELMEDOR.UI.Base.Tree.TreeViewEx Tree
		{
			get
			{
				return this.selectComputers.ComputerTreeView;
			}
		}

		private void pageWizardPanel_BackButtonClicked(object sender, System.EventArgs e)
		{
			if(this.AppPageManager!=null)
			{
				this.AppPageManager.ShareData["SelectComputerPage"] = this;
			}
			this.PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
		}

		private void pageWizardPanel_NextButtonClicked(object sender, System.EventArgs e)
		{
			if(this.AppPageManager!=null)
			{
				this.AppPageManager.ShareData["SelectComputerPage"] = this;
			}

			// The flag is reset to false before the check so a true left by an earlier pass does
			// not carry over; it becomes true only when the permissions step is chosen.
			this.AppPageManager.ShareData["AutoPermissionSetting"] = false;
			if(NeedUpdatePermission())
			{
				this.AppPageManager.ShareData["AutoPermissionSetting"] = true;
				this.PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.SpecifyPermissions");
			}
			else
			{
				this.PerformTaskItemClick("InventoryReporting.CreateReport.SelectOptions");
			}
		}

		private void pageWizardPanel_ActionButtonClicked(object sender, System.EventArgs e)
		{
			// Without a page manager the action does nothing; with one, the cast to this module's
			// AppPageManager lets report creation start straight from this step.
			if(_appPageManager == null)
			{
				return;
			}

			if(this.AppPageManager!=null)
			{
				this.AppPageManager.ShareData["SelectComputerPage"] = this;
			}
			
			((AppPageManager)_appPageManager).PerformCreateReport();
		}

		private void pageWizardPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{
			// Cancel discards the wizard's pages before returning to the report-type step, so a
			// later pass starts from scratch.
			this.AppPageManager.ClearPages();
			this.PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
		}

		private void selectComputers_RelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			RelatedTaskItem item = sender as RelatedTaskItem;
			if(item == null)
			{
				return;
			}

			// Links are matched by exact Name; a name not listed below, or a null sender, is
			// ignored.
			if(item.Name == "AddRemoveComputers")
			{
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.AddRemoveComputers");
			}
			else if(item.Name == "SpecifyPermissions")
			{
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.SpecifyPermissionsDialog");
			}
			else if(item.Name == "ManageGroups")
			{
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.ManageGroups");
			}
			else if(item.Name == "AddIPAddress")
			{
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.AddIPAddress");
			}
			else if(item.Name == "IPNetworkView" && !_groupContainer.IsIPNetworkAvailable())
			{
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.AddIPAddress");
			}
		}		

		private bool NeedUpdatePermission()
		{
			// Any exception while creating or querying the permission manager is swallowed,
			// leaving false, so Next then goes to the options step.
			bool needUpdate = false;
			try
			{
				PermissionManager  mrg = (PermissionManager)SKApp.SKSession.NewPermissionManager((int)SKDefs.Features.Inventory);
				needUpdate = mrg.NeedUpdatePermission();
				SKApp.SKSession.DeleteObject(mrg);
			}
			catch{}
			return needUpdate;
		}

		private void OnComputerSelectionChanged(object sender, System.EventArgs e)
		{
			UpdateControlState();
		}

		private void OnAppPageManagerChanged(object sender, System.EventArgs e)
		{
			UpdateControlState();

			// Re-registers the page whenever a new manager is attached, so ShareData holds it even
			// if no button has been pressed yet.
			if(this.AppPageManager!=null)
			{
				this.AppPageManager.ShareData["SelectComputerPage"] = this;
			}
		}

		private void UpdateControlState()
		{
			// The lookup needs LinkedTaskItem and its navigator, so it is retried on each call
			// until it succeeds.
			if(_selectOptionsTaskItem == null)
			{
				if(this.LinkedTaskItem != null)
				{
					_selectOptionsTaskItem = this.LinkedTaskItem.ParentTaskNavigator.GetTaskItem("InventoryReporting.CreateReport.SelectOptions");
				}
			}

			if(_selectOptionsTaskItem != null)
			{
				_selectOptionsTaskItem.Enabled = this.selectComputers.ComputerTreeView.IsAnySelected();
			}
		}

		#region Event Handlers
		private void pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Select.Computers"));
		}

		#endregion
	}
}
