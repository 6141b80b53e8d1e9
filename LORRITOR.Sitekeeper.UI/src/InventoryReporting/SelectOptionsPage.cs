/*
 * Runs the options step of the inventory report wizard: the user either names a new live scan or
 * picks an earlier scan from history. On load it saves the group container, then either redirects
 * to the permissions step or fills the history grid in batches and suggests a scan name built from
 * the current date and time. UpdateControlsState recomputes IsRequirementCompleted and, from it,
 * enables the Next button, the schedule task item and the action button; text edits, option
 * switches, grid selection changes and manager changes all call it. Before navigating or creating
 * the report, UpdateOptionData writes "UseLiveData" and "HistoryName" to the page manager's
 * ShareData.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	public class SelectOptionsPage : BELMEDOR.UI.Common.UuiAppPage
	{
		protected BELMEDOR.UI.Common.Controls.AppPageWizardPanel _pageWizardPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageComponents.SelectOptionsControl _selectOptionsControl;
		protected BELMEDOR.UI.Common.Controls.TaskItem _selectScheduleTaskItem;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectOptionsPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The page's controls and handlers are built in code here rather than in the designer
			// method, which only creates the components container.
			MyInitialization();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization()
		{
			this._pageWizardPanel = new BELMEDOR.UI.Common.Controls.AppPageWizardPanel();
			this._selectOptionsControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.SelectOptionsControl();

			// Layout is suspended while the child controls and handlers are added, then resumed
			// once at the end of the method.
			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			// 
			// _selectOptionsControl
			// 
			this._selectOptionsControl.HistoryGrid.DoubleClick += new System.EventHandler(this.HistoryGrid_DoubleClick);
			this._selectOptionsControl.HistoryGrid.GridRowSelectionChanged += new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(this.HistoryGrid_GridRowSelectionChanged);
			this._selectOptionsControl.NewScanNameTextBox.TextChanged += new System.EventHandler(this.NewScanNameTextBox_TextChanged);
			this._selectOptionsControl.DataOptionChanged += new System.EventHandler(this._selectOptionsControl_DataOptionChanged);
			this._selectOptionsControl.RelatedTaskItemClicked += new System.EventHandler(this._selectOptionsControl_RelatedTaskItemClicked);

			// 
			// _pageWizardPanel
			// 
			this._pageWizardPanel.ActionButtonEnabled = false;
			// These starting button states last only until UpdateControlsState first runs and
			// replaces them.
			this._pageWizardPanel.NextButtonEnabled = true;
			this._pageWizardPanel.InnerPanel.Controls.Add(this._selectOptionsControl);
			this._pageWizardPanel.BackButtonClicked += new System.EventHandler(this._pageWizardPanel_BackButtonClicked);
			this._pageWizardPanel.NextButtonClicked += new System.EventHandler(this._pageWizardPanel_NextButtonClicked);
			this._pageWizardPanel.ActionButtonClicked += new System.EventHandler(this._pageWizardPanel_ActionButtonClicked);
			this._pageWizardPanel.CancelButtonClicked += new System.EventHandler(this._pageWizardPanel_CancelButtonClicked);
			this._pageWizardPanel.HelpButtonClicked += new System.EventHandler(this._pageWizardPanel_HelpButtonClicked);
			this._selectOptionsControl.BringToFront();
			this.InnerPanel.Controls.Add(this._pageWizardPanel);

			// The page counts as incomplete until UpdateControlsState sees a scan name or a
			// history selection.
			this.IsRequirementCompleted = false;
			this.AppPageManagerChanged += new System.EventHandler(this.SelectOptionsPage_AppPageManagerChanged);
			this.ParentChanged +=new System.EventHandler(this.SelectOptionsPage_ParentChanged);
			this.PageLoaded += new System.EventHandler(this.SelectOptionsPage_PageLoaded);
			this._pageWizardPanel.ResumeLayout(true);
			this.ResumeLayout(true);
		}

		private void SelectOptionsPage_ParentChanged(object sender, System.EventArgs e)
		{
			// Localized texts come from ParentApp, so they can only be applied once the page has a
			// parent app.
			if(this.ParentApp != null)
			{
				this.TitleText = this.ParentApp.GetString("string.CreateReport");
				this._pageWizardPanel.ActionButtonText = this.ParentApp.GetString("string.CreateReport.ButtonText");
				this._pageWizardPanel.HeaderImage = (System.Drawing.Image)this.ParentApp.GetObject("Image.SKApp.SelectReportType");
				this._pageWizardPanel.HeaderText = this.ParentApp.GetString("string.SelectOptions.HeaderText");
				this._pageWizardPanel.DescriptionText = this.ParentApp.GetString("string.SelectOptions.DescriptionText");
			}
		}

		private void InitializeHistoryData()
		{
			LORRITOR.Sitekeeper.Reports.HistoryList history = (LORRITOR.Sitekeeper.Reports.HistoryList)SKApp.SKSession.NewHistoryList();
			// History is read in batches of 100 until a batch comes back short; for example, 250
			// entries give fetches of 100, 100 and 50, and the third ends the loop. With exactly
			// 200, a third fetch returns 0 and is still passed to LoadData, flagged as last.
			int fetchNumber = 100;
			int numberFetched = 0;
			string historyData;
			bool isLastFetch = false;

			// Clearing first means a reload, such as the one after a scan is deleted, rebuilds the
			// grid instead of appending to it.
			_selectOptionsControl.ClearData();

			do
			{
				numberFetched = history.Fetch(fetchNumber);
				if(numberFetched < fetchNumber)
				{
					//This is the last fetch
					isLastFetch = true;
				}
				historyData = history.GetData();
				_selectOptionsControl.LoadData(historyData, isLastFetch);
			}while(!isLastFetch);

			history.Dispose();
			SKApp.SKSession.DeleteObject(history);

			// The control refreshes its own state first, then the page re-evaluates completion
			// from the loaded data.
			_selectOptionsControl.UpdateControlsState();
			UpdateControlsState();
		}

		private void _pageWizardPanel_BackButtonClicked(object sender, System.EventArgs e)
		{
			UpdateOptionData();
			PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers");
		}

		private void _pageWizardPanel_NextButtonClicked(object sender, System.EventArgs e)
		{
			UpdateOptionData();
			PerformTaskItemClick("InventoryReporting.CreateReport.SelectSchedule");
		}

		private void _pageWizardPanel_ActionButtonClicked(object sender, System.EventArgs e)
		{
			UpdateOptionData();
			if(_appPageManager == null)
			{
				return;
			}

			((AppPageManager)_appPageManager).PerformCreateReport();
		}

		private void _pageWizardPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{
			this.AppPageManager.ClearPages();
			PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
		}
		
		private void _selectOptionsControl_DataOptionChanged(object sender, System.EventArgs e)
		{
			UpdateControlsState();
		}

		private void UpdateControlsState()
		{
			// Live data needs a non-empty scan name; history needs at least one selected grid row.
			// For example, history mode with no selection leaves the page incomplete.
			if(_selectOptionsControl.UseLiveData)
			{
				if(_selectOptionsControl.NewScanNameTextBox.Text == "")
				{
					IsRequirementCompleted = false;
				}
				else
				{
					IsRequirementCompleted = true;
				}
			}
			else
			{
				if(_selectOptionsControl.HistoryGrid.Selections.Count > 0)
				{
					IsRequirementCompleted = true;
				}
				else
				{
					IsRequirementCompleted = false;
				}
			}
			// Next is enabled only for live data with a name, so a history-based report can only
			// be finished with the action button.
			_pageWizardPanel.NextButtonEnabled = (_selectOptionsControl.UseLiveData && IsRequirementCompleted);
			
			if(_selectScheduleTaskItem == null)
			{
				if(this.LinkedTaskItem != null)
				{
					_selectScheduleTaskItem = this.LinkedTaskItem.ParentTaskNavigator.GetTaskItem("InventoryReporting.CreateReport.SelectSchedule");
				}
			}

			if(_selectScheduleTaskItem != null)
			{
				_selectScheduleTaskItem.Enabled = _pageWizardPanel.NextButtonEnabled;
			}

			if(AppPageManager != null)
			{
				// The action button follows the manager's check across all wizard pages, not just
				// this one.
				_pageWizardPanel.ActionButtonEnabled = AppPageManager.AreAllRequirementsCompleted;
			}
		}

		private void NewScanNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			UpdateControlsState();
		}

		private void UpdateOptionData()
		{
			// Without a manager nothing is recorded; otherwise HistoryName holds the typed name
			// for live data, or the selected history name.
			if(_appPageManager == null)
			{
				return;
			}

			_appPageManager.ShareData["UseLiveData"] = _selectOptionsControl.UseLiveData;

			if(_selectOptionsControl.UseLiveData)
			{
				_appPageManager.ShareData["HistoryName"] = _selectOptionsControl.NewScanNameTextBox.Text;
			}
			else
			{
				_appPageManager.ShareData["HistoryName"] = _selectOptionsControl.SelectedHistoryName;
			}
		}

		private void SelectOptionsPage_PageLoaded(object sender, System.EventArgs e)
		{
			// The computer groups are saved before the permission check and the history load.
			if(SKApp.GroupContainer != null)
			{
				SKApp.GroupContainer.Save();
			}
			
			// When permissions need updating, the page jumps to the permissions step and skips the
			// history load and default name.
			if(this.NeedUpdatePermission())
			{
				PerformTaskItemClick("InventoryReporting.CreateReport.SelectComputers.SpecifyPermissions");
			}
			else
			{
				this.Refresh();
				// The wait cursor is shown only around the synchronous history load.
				this.Cursor = Cursors.WaitCursor;
				InitializeHistoryData();
				this.Cursor = Cursors.Default;
				// The suggested name uses the local long date and long time formats.
				this._selectOptionsControl.NewScanNameTextBox.Text = "Scan on " + System.DateTime.Now.ToLongDateString() + " at " + System.DateTime.Now.ToLongTimeString();
			}
		}

		private bool NeedUpdatePermission()
		{
			bool needUpdate = false;
			try
			{
				// Exceptions are swallowed and the result stays false, so the history load then
				// proceeds.
				PermissionManager  mrg = (PermissionManager)SKApp.SKSession.NewPermissionManager((int)SKDefs.Features.Inventory);
				needUpdate = mrg.NeedUpdatePermission();
				
			}
			catch{}

			return needUpdate;
		}

		private void HistoryGrid_DoubleClick(object sender, System.EventArgs e)
		{
			ShowJobStatusPage();
		}

		private void _selectOptionsControl_RelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			BELMEDOR.UI.Common.Controls.RelatedTaskItem rti = sender as BELMEDOR.UI.Common.Controls.RelatedTaskItem;
			if(rti == null)
			{
				return;
			}

			if(rti.Name == "ViewScanStatus")
			{
				ShowJobStatusPage();
			}
			else if(rti.Name == "DeleteScan")
			{
				System.Windows.Forms.DialogResult result = MessageBox.Show(LocalizableResources.GetString("string.ConfirmToDeleteScan"), LocalizableResources.GetString("SKApp.appName"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if(result == DialogResult.Yes)
				{
					int scanId = this._selectOptionsControl.SelectedHistoryId;
					// Deletion happens only after the user confirms and only for a positive
					// selected id.
					if(scanId > 0)
					{
						DeleteScanData(scanId);
					}
				}
			}
		}

		private void ShowJobStatusPage()
		{
			// Opens the job-status step and then fills it; it stops quietly if the task item, its
			// linked object or the selected name is missing, or if the linked object is not a
			// ViewReportJobStatusPage.
			BELMEDOR.UI.Common.Controls.TaskItem taskItem = PerformTaskItemClick("InventoryReporting.CreateReport.SelectOptions.ViewReportJobStatus");
			if(taskItem == null)
			{
				return;
			}
			if(taskItem.LinkedObject == null)
			{
				return;
			}

			ViewReportJobStatusPage vjp = taskItem.LinkedObject as ViewReportJobStatusPage;
			if(vjp == null)
			{
				return;
			}

			string scanName = _selectOptionsControl.SelectedHistoryName;
			if(scanName == null)
			{
				return;
			}

			// The selection is compared with the text of grid cell [1, 1]; a match loads status
			// with the numeric id 0, any other name loads by that name.
			if(scanName == this._selectOptionsControl.HistoryGrid[1, 1].Text)
			{
				//It is default history item for live data
				vjp.LoadData(0, null);
			}
			else
			{
				vjp.LoadData(scanName, null);
			}
		}

		private void DeleteScanData(int scanId)
		{
			// The scan is deleted, the history grid is reloaded to drop it, and only then is the
			// manager released.
			HistoryManager mgr = (HistoryManager)SKApp.SKSession.NewHistoryManager(null);
			mgr.DeleteHistory(scanId);
			InitializeHistoryData();
			SKApp.SKSession.DeleteObject(mgr);
		}

		private void SelectOptionsPage_AppPageManagerChanged(object sender, System.EventArgs e)
		{
			// Calls with no manager are ignored, because the action button state depends on it.
			if(this.AppPageManager == null)
			{
				return;
			}

			UpdateControlsState();
		}

		private void HistoryGrid_GridRowSelectionChanged(object sender, BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventArgs e)
		{
			UpdateControlsState();
		}

		#region Event Handlers
		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Option"));
		}
		#endregion
	}
}
