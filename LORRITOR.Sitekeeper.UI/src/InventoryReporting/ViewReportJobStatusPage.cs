/*
 * Displays the scan status of a job in a grid inside a dialog panel whose only button closes the
 * page. Each of the three public LoadData overloads asks the session for a ScanStatus by a
 * different key: job id with task type, history name, or group id. Each passes that status to the
 * private loader, which clears the grid and streams the data in 100-row batches, then disposes the
 * status and returns it to the session. The related-task handler recognises several item names but
 * acts on none.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Reports;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	public class ViewReportJobStatusPage : UuiAppPage
	{
		/// <summary>
		/// Dialog panel that hosts the status control; its Cancel button, relabelled Close, closes
		/// the page.
		/// </summary>
		protected AppPageDialogPanel _pageDialogPanel;
		protected ViewReportJobStatusControl _viewReportJobStatusControl;

		public ViewReportJobStatusPage()
		{
			MyInitialization();
		}

		#region Public procedures and functions

		/// <summary>
		/// Keyed by job id and task type; ViewReportJobQueuePage calls this with task type 0 and a
		/// null configName.
		/// </summary>
		public void LoadData(int jobId, int taskType, string configName)
		{
			LORRITOR.Sitekeeper.Reports.ScanStatus status =
				SKApp.SKSession.NewScanStatus(jobId, taskType, configName);
			LoadData(status);
			status.Dispose();
			SKApp.SKSession.DeleteObject(status);
		}

		public void LoadData(string historyName, string configName)
		{
			LORRITOR.Sitekeeper.Reports.ScanStatus status =
			SKApp.SKSession.NewScanStatus(historyName,configName);
			LoadData(status);
			status.Dispose();
			SKApp.SKSession.DeleteObject(status);
		}

		public void LoadData(int groupId, string configName)
		{
			LORRITOR.Sitekeeper.Reports.ScanStatus status =
				SKApp.SKSession.NewScanStatus(groupId,configName);
			LoadData(status);
			status.Dispose();
			SKApp.SKSession.DeleteObject(status);
		}

		#endregion

		#region "Fetch data from server"

		/// <summary>
		/// Returns before touching the grid when the session gave no status object. Otherwise it
		/// clears the grid and loads 100-row batches until one comes back short, passing endOfData
		/// true with that last batch.
		/// </summary>
		private void LoadData(LORRITOR.Sitekeeper.Reports.ScanStatus status)
		{
			if (null == status)
				return;
        
			int fetchCount =100;
			int dataCount =0;
			string data;
			bool endOfData = false;

			//Clear data in grid
			_viewReportJobStatusControl.ClearData();

			try
			{
				do
				{
					dataCount = status.Fetch(fetchCount);
					if (dataCount < fetchCount)
						endOfData = true;
					data = status.GetData();

					_viewReportJobStatusControl.LoadData(data, endOfData);
				} while (!endOfData);
			}
			catch(Exception ex)
			{
				// On failure the full exception text is shown, and any rows already loaded stay in
				// the grid.
				MessageBox.Show(ex.ToString());
			}
		}

		#endregion

		#region "Grid events handlers"

		protected void OnPageLoaded(object sender, EventArgs e)
		{
		}

		protected void OnParentChanged(object sender, EventArgs e)
		{
		}

		protected void OnCancelButtonClicked(object sender, System.EventArgs e)
		{				
			Close();
		}

		#endregion
		//********************************************
		//InitializationComponent

        #region  Component Designer generated code 
		private void MyInitialization()
		{
			// Builds the controls in code: the status control fills the dialog panel's inner
			// panel, and the dialog panel goes into the page's inner panel, with layout suspended
			// until everything is added.
			_pageDialogPanel = new AppPageDialogPanel();
			_viewReportJobStatusControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.ViewReportJobStatusControl();
			_pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _viewReportJobStatusControl
			// 
			this._viewReportJobStatusControl.Dock = DockStyle.Fill;
			this._viewReportJobStatusControl.RelatedTaskItemClicked +=
				new EventHandler(OnRelatedTaskItemClicked);

			// 
			// _pageDialogPanel
			// 
			this._pageDialogPanel.DrawTopPanelSeparator = false;
			// OK is hidden and Cancel is relabelled, so a single Close button remains.
			this._pageDialogPanel.OkButtonVisible = false;
			this._pageDialogPanel.CancelButtonText = "Close";
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.InventoryReporting.ScanStatus.DescriptionText");
			this._pageDialogPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.JobQueue");
			this._pageDialogPanel.InnerPanel.Controls.Add(this._viewReportJobStatusControl);
			this._pageDialogPanel.CancelButtonClicked +=
				new System.EventHandler(this.OnCancelButtonClicked);
			this._pageDialogPanel.HelpButtonClicked +=
				new EventHandler(_pageDialogPanel_HelpButtonClicked);
			this._viewReportJobStatusControl.BringToFront(); 			
			// 
			// ViewReportJobStatusPage
			// 
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			this.TitleText = LocalizableResources.GetString("string.ViewReportJobStatus");
			this.PageLoaded +=
				new System.EventHandler(this.OnPageLoaded);
			this.ParentChanged +=
				new EventHandler(OnParentChanged);
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Event handlers of the Related Tasks Control. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			// Every recognised item name has an empty branch, so clicks on this page's related
			// tasks change nothing.
			RelatedTaskItem relatedTaskItem = sender as RelatedTaskItem;

			if (relatedTaskItem.Name.Equals("ViewEditProperties"))
			{
			}
			else if (relatedTaskItem.Name.Equals("OpenReport"))
			{
			}
			else if (relatedTaskItem.Name.Equals("CloneThisJob"))
			{
			}
			else if (relatedTaskItem.Name.Equals("PauseSelectedJobs"))
			{
			}
			else if (relatedTaskItem.Name.Equals("CancelSelectedJobs"))
			{
			}
			else if (relatedTaskItem.Name.Equals("SelectAll"))
			{
			}
			else if (relatedTaskItem.Name.Equals("ClearAll"))
			{
			}
		}
		#endregion

		private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{			
			System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Job.Status"));

		}
	}
}
