/*
 * Shows the report job queue as a grid and lets the user act on the selected job. A ten-second
 * Windows Forms timer, the page load event and the Refresh task all call InitializePage, which
 * reloads the grid from a JobQueueStatus in 100-row batches and then reselects a row. Related-task
 * clicks dispatch by item name to opening the job's status page, opening its report, stopping or
 * deleting the job, refreshing, or printing the grid. Session objects created through
 * SKApp.SKSession are handed back with DeleteObject after use.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Reports;
using LORRITOR.Sitekeeper.ManagedInterface;
using BELMEDOR.UI.Base.Print;
using BELMEDOR.UI.Base.Grid;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.AppPageComponents;


namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	public class ViewReportJobQueuePage : ViewJobQueuePage
	{
		/// <summary>
		/// Set while a timer-driven refresh runs, so a tick that arrives meanwhile returns instead
		/// of reloading the grid a second time.
		/// </summary>
		private bool _busy = false;

		private bool _timerActive = false;

		/// <summary>
		/// Passes 1 to the base constructor, the same value InitializePage passes to
		/// NewJobQueueStatus.
		/// </summary>
		public ViewReportJobQueuePage():base(1)
		{
			MyInitialization();

			//Initialize the Windows Timer
			if (!_timerActive)
			{
				_timerActive = true;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				// Interval is in milliseconds, so a refresh is attempted every 10 seconds and runs
				// only while the page is selected.
				timer.Interval =10000;
				timer.Tick += new EventHandler(RefreshTimer);
				timer.Start();
			}
		}

		protected void OnPageLoaded(object sender, System.EventArgs e)
		{
			InitializePage();			
		}

		/// <summary>
		/// Timer tick handler; it refreshes only when the page is selected and no earlier refresh
		/// is still running.
		/// </summary>
		private void RefreshTimer(object sender, System.EventArgs e)
		{
			//Check to see because it may still in the Start Page
			if (_busy || (!this.IsSelected))
				return;
			
			_busy = true;
			InitializePage();
			_busy = false;
		}

		private void InitializePage()
		{
			//Get Job Queue Status
			JobQueueStatus jobStatus =
				SKApp.SKSession.NewJobQueueStatus(1,null);
			// LoadJobQueueStatus empties and refills the grid before the status object is
			// disposed.
			LoadJobQueueStatus(jobStatus);
			jobStatus.Dispose();

			//Automatically focus the last selected row
			Syncfusion.Windows.Forms.Grid.GridControl grid = _viewReportJobQueueControl.ReportJobQueueGrid;
			// A SelectedRowIndex of -1, or one past the grid's row count, falls back to the last
			// row: with 5 rows, both -1 and 8 become 5.
			int selectedRow = _viewReportJobQueueControl.SelectedRowIndex;
			//If an exact row is found, continue. 
			if ((-1 == selectedRow) || (grid.RowCount < selectedRow))
					selectedRow = grid.RowCount;

			//Select the last row
			if (grid.RowCount > 0)
			{
				// Adds a whole-row range to the grid selection; when the grid is empty,
				// selectedRow is 0 and nothing is added.
				grid.Selections.Add(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Row(selectedRow));
			}

			SKApp.SKSession.DeleteObject(jobStatus);
		}

		/// <summary>
		/// Empties the grid, then pulls the report in batches of fetchCount rows until a batch
		/// comes back short. With 250 rows the fetches return 100, 100 and 50, and only the third
		/// load call gets endOfData true; with exactly 200 rows, a third fetch returning 0 ends the
		/// loop.
		/// </summary>
		private void LoadJobQueueStatus(LORRITOR.Sitekeeper.Reports.AbstractXmlReport report)
		{
			int fetchCount =100;
			int dataCount = 0;
			string data;
			bool endOfData = false;

			ReportJobQueueGrid jobQueueGrid = _viewReportJobQueueControl.ReportJobQueueGrid;
			jobQueueGrid.RowCount =0;

			do
			{
				dataCount = report.Fetch(fetchCount);
				if (dataCount < fetchCount)
				{
					endOfData = true;
				}

				data = report.GetData();
				jobQueueGrid.LoadReportData(report.GetType().Name, data, endOfData);

			} while (!endOfData);
		}

		//Do all controls initialization
		private void MyInitialization()
		{
			//set page title
			this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.ViewReportJobQueue.Panel.Head");

			//Set PageDescription
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.InventoryReporting.ViewJobQueue.DescriptionText");
			//Help Event
			this._pageWizardPanel.HelpButtonClicked += new EventHandler(_pageWizardPanel_HelpButtonClicked);

			//Set Title
			this.TitleText = LocalizableResources.GetString("string.ViewJobQueue");

			//Add event
			PageLoaded +=new EventHandler(OnPageLoaded);

			//Add event for RelatedTaskItemClicked
			_viewReportJobQueueControl.RelatedTaskItemClicked
				+= new EventHandler(OnRelatedTaskItemClicked);

			//Add double clicked
			_viewReportJobQueueControl.ReportJobQueueGrid.CellDoubleClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(ReportJobQueueGrid_CellDoubleClick);

		}

		/// <summary>
		/// Dispatches on the clicked item's Name. ViewEditProperties is accepted but does nothing,
		/// and any name not listed falls through with no effect.
		/// </summary>
		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			RelatedTaskItem relatedTaskItem = sender as RelatedTaskItem;

			if (relatedTaskItem.Name.Equals("ViewEditProperties"))
			{
				return;
			}
			else if (relatedTaskItem.Name.Equals("OpenReport"))
			{
				ShowInventoryReportPage();
				return;
			}
			else if (relatedTaskItem.Name.Equals("ViewStatus"))
			{
				ShowJobStatusPage();
				return;
			}
			else if (relatedTaskItem.Name.Equals("StopSelectedJob"))
			{
				StopSelectedJob();
				return;
			}
			else if (relatedTaskItem.Name.Equals("Refresh"))
			{
				InitializePage();
				return;
			}
			else if (relatedTaskItem.Name.Equals("DeleteSelectedJobs"))
			{
				DeleteSelectedJobs();
				return;
			}
			else if (relatedTaskItem.Name.Equals("Print") ||
					   relatedTaskItem.Name.Equals("PrintPreview"))
			{
				// Both stay null if building the printable fails; the catch below swallows the
				// error and nothing is printed.
				SyncfusionGridPrintable printable=null;
				PrintManager manager=null;

				try
				{
					ReportJobQueueGrid grid = _viewReportJobQueueControl.ReportJobQueueGrid;
					printable = new SyncfusionGridPrintable(grid);
					// The current user's full name and company are copied onto the printable
					// before the user object is released.
					UserInfo user =SKApp.SKSession.NewUserInfo(null);
					printable.AuthorName = user.FullName;
					printable.CompanyName = user.CompanyName;
					manager = new PrintManager(printable);
					SKApp.SKSession.DeleteObject(user);
				}
				catch{}

				if (manager == null)
					return;
				
				
				// Print and PrintPreview share the printable built above; only this final call
				// differs.
				if(relatedTaskItem.Name.Equals("Print"))
				{
					manager.Print();
				}
				else if(relatedTaskItem.Name.Equals("PrintPreview"))
				{
					manager.PrintPreview();
				}
			}

		}

		/// <summary>
		/// Opens the job status task page and loads it with the selected job id, task type 0 and no
		/// configuration name. It returns quietly if the task, or its linked page, is missing or of
		/// another type.
		/// </summary>
		private void ShowJobStatusPage()
		{
			TaskItem task = PerformTaskItemClick("InventoryReporting.ViewReportJobQueue.ViewReportJobStatus");
			if (task==null)
				return;

			if (task.LinkedObject == null)
				return;

			ViewReportJobStatusPage jobStatusPage = task.LinkedObject as ViewReportJobStatusPage;
			if (jobStatusPage == null)
				return;

			int jobId = _viewReportJobQueueControl.SelectedJobId;
			int taskType =0;
			jobStatusPage.LoadData(jobId, taskType, null);
		}

		private void DeleteSelectedJobs()
		{
			// The int id is cast unchecked, so a SelectedJobId of -1 becomes uint.MaxValue, which
			// is treated as no selection.
			uint job_id =(uint)_viewReportJobQueueControl.SelectedJobId;

			if (uint.MaxValue==job_id)
			{
				return;
			}

			SKAPI.JobScheduler scheduler = SKApp.SKSession.NewJobScheduler();
			scheduler.DeleteJob( job_id );

			//Focus row
			InitializePage();
			SKApp.SKSession.DeleteObject(scheduler);
		}


		/// <summary>
		/// Opens the reports page and adds a tab built from the selected job's XML info, then loads
		/// the page. It then streams the job's scan status into the new tab and loads its report
		/// data; any exception ends the sequence with no message.
		/// </summary>
		private void ShowInventoryReportPage()
		{
			TaskItem task = PerformTaskItemClick("InventoryReporting.ViewReports");
			if (task==null)
				return;

			if (task.LinkedObject == null)
				return;

			ViewReportsPage reportPage = task.LinkedObject as ViewReportsPage;
			if (reportPage == null)
				return;

			try
			{
				ReportData reportData = new ReportData();

				FillRepotData(reportData);
				ReportTabPage newPage = reportPage.AddReportTabPage(reportData);
				reportPage.LoadPage();

				GetJobStatusData(reportData.HistoryName, newPage);
				reportPage.LoadReportData(newPage);
			}
			catch
			{}
		}

		/// <summary>
		/// Get Job Status from Server
		/// </summary>
		/// <param name="HistoryName"></param>
		/// <param name="reportTabPage"></param>
		private void GetJobStatusData(string HistoryName, ReportTabPage reportTabPage)
		{
			try
			{
				LORRITOR.Sitekeeper.Reports.ScanStatus status =
					SKApp.SKSession.NewScanStatus(HistoryName,null);
			
				if (null == status)
					return;
        
				int fetchCount =100;
				int dataCount =0;
				// totalFetchCount counts the rows delivered before the current batch: with 230
				// rows the tab receives offsets 0, 100 and 200 with counts 100, 100 and 30.
				int totalFetchCount =0;
				string data;
				bool endOfData =false;

				do
				{
					dataCount = status.Fetch(fetchCount);
					if (dataCount < fetchCount)
					{
						endOfData = true;
					}

					data = status.GetData();
					reportTabPage.LoadJobStatusData(data, endOfData, totalFetchCount, dataCount);

					totalFetchCount+= dataCount;
				} while (!endOfData);
			
				status.Dispose();
				SKApp.SKSession.DeleteObject(status);
			}
			catch(System.Exception ex)
			{
				MessageBox.Show("Error Occured while getting Job Status from Server - " + ex.Message);
			}			
		}

		/// <summary>
		/// Parses the selected job's additional info as XML and copies its fields into reportData.
		/// Each field is the text of the first matching element anywhere in the document, or empty
		/// when there is none.
		/// </summary>
		private void FillRepotData(ReportData reportData)
		{
			string info = _viewReportJobQueueControl.SelectedAdditionalInfo;
			XmlDocument doc =new XmlDocument();
			// A null resolver keeps the parser from loading external DTDs or entities that the
			// info string refers to.
			doc.XmlResolver = null;
			doc.LoadXml(info);
			XmlNode node = doc;
			reportData.ReportName = GetXmlNodeText(node, "//ReportName");
			reportData.ReportTypeName = GetXmlNodeText(node, "//ReportType");
			reportData.ReportTypeDisplayName = GetXmlNodeText(node, "//TypeDisplayName");
			reportData.HistoryName = GetXmlNodeText(node, "//HistoryName");
			reportData.ReportDescription = GetXmlNodeText(node, "//Description");
			reportData.PreparedBy = GetXmlNodeText(node, "//PreparedBy");
			reportData.CompanyName = GetXmlNodeText(node, "//CompanyName");
			// The group id comes from the selected grid row, not from the XML.
			reportData.GroupId = _viewReportJobQueueControl.SelectedTargetID;
		}

		private void StopSelectedJob()
		{
			// As in DeleteSelectedJobs, a selected id of -1 becomes uint.MaxValue and nothing is
			// stopped.
			uint job_id =(uint)_viewReportJobQueueControl.SelectedJobId;
			if (uint.MaxValue==job_id)
			{
				return;
			}

			SKAPI.JobScheduler scheduler = SKApp.SKSession.NewJobScheduler();
			LORRITOR.Sitekeeper.Scheduler.ScheduledJob scheduledJob = null;
			scheduler.GetJob( job_id, out scheduledJob );

			if (null == scheduledJob)
				return;

			scheduledJob.Terminate( true );
			SKApp.SKSession.DeleteObject(scheduler);
		}

		/// <summary> Get Text from Xml Node. Using XPath (case sensitive) 
		/// e.g. //RootNode/ChildNode </summary>
		/// <param name="node">Xml Node</param>
		/// <param name="xPath">Xml path to one item</param>
		protected string GetXmlNodeText(XmlNode node, string xPath)
		{
			// Starts empty, so a missing node, or an XPath error swallowed below, yields an empty
			// string.
			string id ="";
			//Get node that related with xPath
			try
			{	
				XmlNode selectedNode = node.SelectSingleNode(xPath);
				if (selectedNode != null)
					id = selectedNode.InnerText;
			}
			catch{}

			//Return text
			return id;
		}

		private void ReportJobQueueGrid_CellDoubleClick(object sender, Syncfusion.Windows.Forms.Grid.GridCellClickEventArgs e)
		{
			// Row 0 is excluded; a double click on any higher row opens the status page for the
			// selected job.
			if (e.RowIndex >0)
			{
				ShowJobStatusPage();
			}
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{			
			System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Job.Queue"));
		}
	}
}
