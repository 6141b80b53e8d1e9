/*
 * Shows the job queue in a grid. The grid is filled from a JobQueueStatus report read in packets
 * of 100 rows, and a row is selected again after each load. The grid reloads when the page loads,
 * when Refresh is chosen, after a job is deleted, and on a 10-second timer while the page is
 * selected. Related task items are routed by name to the job status page, stop, delete, refresh,
 * print and print preview. A double-click on a row above 0 also opens the job status page. A
 * selected job id that casts to uint.MaxValue, as -1 does, means no job is selected.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Base.Grid;
using BELMEDOR.UI.Base.Print;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Reports;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.Scheduler;
using ScheduledJob = LORRITOR.Sitekeeper.Scheduler.ScheduledJob;
using System.Data;
using System.Xml.XPath;
using System.Text;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;


namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
    public class ViewJobQueuePage : BELMEDOR.UI.Common.AppPages.ViewJobQueuePage
    {
        /// <summary>
        /// Set during a timer-driven reload so that a tick arriving mid-load is skipped.
        /// </summary>
        private bool _busy = false;
        private bool _timerActive = false;

        public ViewJobQueuePage()
            : base(2)
        {
            MyInitialization();

            if (_timerActive == true)
            {
                return;
            }
            _timerActive = true;
            Timer RefreshConfigurationTimer = new Timer();
            // The interval is in milliseconds, so the queue is reloaded every 10 seconds.
            RefreshConfigurationTimer.Interval = 10000;
            RefreshConfigurationTimer.Tick += new EventHandler(RefreshTimer);
            RefreshConfigurationTimer.Start();

        }

        private void RefreshTimer(object sender, EventArgs e)
        {
            // Ticks are ignored while a reload is running or while this page is not the selected
            // one, so hidden pages do not query the session.
            if (_busy == true || IsSelected == false)
            {
                return;
            }
            _busy = true;
            InitializePage();
            _busy = false;
        }

        #region Protected event handler for grid navigation

        protected void OnPageLoaded(object sender, EventArgs e)
        {
            InitializePage();
        }
        #endregion


        private void InitializePage()
        {
            // The report is filled packet by packet, then disposed. Afterwards it is released from
            // the session, once the grid selection has been restored.
            JobQueueStatus JobStatusReport = SKApp.SKSession.NewJobQueueStatus(2, null);
            LoadJobQueueStatus(JobStatusReport);
            JobStatusReport.Dispose();

            ReportJobQueueGrid grid = _viewReportJobQueueControl.ReportJobQueueGrid;

            //  Check if there's selected row.
            int i = _viewReportJobQueueControl.SelectedRowIndex;
            // If there is no selection, or the old index is past the new row count, the last row
            // index is used. For example, row 7 selected before a reload that leaves 5 rows
            // selects row 5.
            if (i == -1 || grid.RowCount < i)
            {
                i = grid.RowCount;
            }
            if (grid.RowCount > 0)
            {
                grid.Selections.Add(GridRangeInfo.Row(i));
            }
            SKApp.SKSession.DeleteObject(JobStatusReport);
        }

        private void LoadJobQueueStatus(AbstractXmlReport report)
        {
            int fetchAtOnceNumber = 100;
            int numberFetched = 0;
            string xmlData;
            bool isLastPacket = false;

            ReportJobQueueGrid grid = _viewReportJobQueueControl.ReportJobQueueGrid;
            // The grid is cleared first, so each load replaces the rows rather than adding to
            // them.
            grid.RowCount = 0;

            do
            {
                numberFetched = report.Fetch(fetchAtOnceNumber);
                // A short packet marks the end. With 250 jobs, the fetches return 100, 100 and 50,
                // and the third is flagged as last. With exactly 200 jobs, a third fetch returns
                // 0, and that call carries the last flag.
                if (numberFetched < fetchAtOnceNumber)
                {
                    isLastPacket = true;
                }
                xmlData = report.GetData();
                // The report's runtime type name tells the grid which report layout the XML
                // belongs to.
                grid.LoadReportData(report.GetType().Name, xmlData, isLastPacket);
            }
            while (!isLastPacket);
        }

        #region Private methods

        private void MyInitialization()
        {
            _pageWizardPanel.HeaderText = LocalizableResources.GetString("string.ViewReportJobQueue.Panel.Head");
            _pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SoftwareDeployment.ViewJobQueue.DescriptionText");
            _pageWizardPanel.HelpButtonClicked += new System.EventHandler(this._pageWizardPanel_HelpButtonClicked);
            this.TitleText = LocalizableResources.GetString("string.ViewJobQueue");

            PageLoaded += new EventHandler(OnPageLoaded);
            _viewReportJobQueueControl.RelatedTaskItemClicked += new EventHandler(this.OnRelatedTaskItemClicked);
            _viewReportJobQueueControl.ReportJobQueueGrid.CellDoubleClick += new GridCellClickEventHandler(ReportJobQueueGrid_CellDoubleClick);
        }

        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            RelatedTaskItem item = sender as RelatedTaskItem;

            if (item.Name.Equals("ViewStatus"))
            {
                ShowJobStatusPage();
            }
            else if (item.Name.Equals("StopSelectedJob"))
            {
                StopSelectedJob();
            }
            else if (item.Name.Equals("Refresh"))
            {
                InitializePage();
            }
            else if (item.Name.Equals("DeleteSelectedJobs"))
            {
                DeleteSelectedJobs();
            }
            else if (item.Name.Equals("Print") || item.Name.Equals("PrintPreview"))
            {
                SyncfusionGridPrintable printable = null;
                PrintManager printManager = null;
                // Any failure while building the printable or reading the user info is swallowed.
                // printManager then stays null, and the command does nothing.
                try
                {
                    ReportJobQueueGrid grid = _viewReportJobQueueControl.ReportJobQueueGrid;
                    printable = new SyncfusionGridPrintable(grid);
                    UserInfo user = SKApp.SKSession.NewUserInfo(null);
                    // The author and company on the printout come from the current session user.
                    printable.AuthorName = user.FullName;
                    printable.CompanyName = user.CompanyName;
                    printManager = new PrintManager(printable);
                    SKApp.SKSession.DeleteObject(user);
                }
                catch { }

                if (printManager == null)
                {
                    return;
                }

                if (item.Name.Equals("Print"))
                {
                    printManager.Print();
                }
                else if (item.Name.Equals("PrintPreview"))
                {
                    printManager.PrintPreview();
                }
            }
        }

        private void ShowJobStatusPage()
        {
            // PerformTaskItemClick switches to the job status task. That page is reached through
            // the task item's LinkedObject, and each missing link ends the method without loading
            // anything.
            TaskItem taskItem = PerformTaskItemClick("SoftwareDeployment.ViewJobQueue.ViewJobStatus");
            if (taskItem == null)
            {
                return;
            }

            if (taskItem.LinkedObject == null)
            {
                return;
            }

            ViewJobStatusPage statusPage = taskItem.LinkedObject as ViewJobStatusPage;
            if (statusPage == null)
            {
                return;
            }

            int jobId = _viewReportJobQueueControl.SelectedJobId;
            int taskType = 1;
            // Task type 1 and no config name select the job-id overload of
            // ViewJobStatusPage.LoadData.
            statusPage.LoadData(jobId, taskType, null);
        }

        private void DeleteSelectedJobs()
        {
            uint jobId = (uint)_viewReportJobQueueControl.SelectedJobId;
            // Casting -1 to uint gives uint.MaxValue, so a missing selection is caught here.
            if (jobId == uint.MaxValue)
            {
                return;
            }

            LORRITOR.Sitekeeper.SKAPI.JobScheduler JobScheduler = SKApp.SKSession.NewJobScheduler();
            JobScheduler.DeleteJob(jobId);
            // The grid is reloaded right after the delete, so the removed job disappears at once.
            InitializePage();
            SKApp.SKSession.DeleteObject(JobScheduler);
        }

        private void StopSelectedJob()
        {
            uint jobId = (uint)_viewReportJobQueueControl.SelectedJobId;
            if (jobId == uint.MaxValue)
            {
                return;
            }

            LORRITOR.Sitekeeper.SKAPI.JobScheduler JobScheduler = SKApp.SKSession.NewJobScheduler();

            ScheduledJob JobInformation = null;
            JobScheduler.GetJob(jobId, out JobInformation);
            if (JobInformation == null)
            {
                return;
            }

            // The grid is not reloaded here, so the stopped state appears on the next timer tick
            // or Refresh.
            JobInformation.Terminate(true);
            SKApp.SKSession.DeleteObject(JobScheduler);
        }

        private void ReportJobQueueGrid_CellDoubleClick(object sender, GridCellClickEventArgs e)
        {
            // Clicks on row 0 are ignored, so only job rows open the status page.
            if (e.RowIndex > 0)
            {
                ShowJobStatusPage();
            }
        }
        private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.Job.Queue"));
        }

        #endregion
    }
}
