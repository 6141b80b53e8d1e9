/*
 * Dialog page that lists the status of one job, history entry or group in a
 * ViewReportJobStatusControl. Each public LoadData overload asks the session for a ScanStatus
 * keyed by its arguments and hands it to the private LoadData. The private LoadData clears the
 * control, then streams XML in packets of 100 rows until a short packet arrives. The overload then
 * disposes the status object and removes it from the session. The OK button is hidden, so only the
 * Close button and the help button act on the panel.
 */
using System;
using System.Windows.Forms;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Reports;
using System.Drawing;
using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
    public class ViewJobStatusPage : UuiAppPage
    {
        #region Protected and private members

        protected AppPageDialogPanel _pageDialogPanel;
        protected BELMEDOR.UI.Common.Controls.AppPageComponents.ViewReportJobStatusControl _viewReportJobStatusControl;
        #endregion


        #region Class constructors

        public ViewJobStatusPage()
        {
            MyInitialization();
        }

        /// <summary>
        /// Load the page with the job id
        /// </summary>
        /// <param name="jobId">the job whose status is shown</param>
        /// <param name="taskType">the task type of the job</param>
        public void LoadData(int jobId, int taskType, string configName)
        {
            // Ownership of the status object stays here. It is disposed and deleted from the
            // session only after the private LoadData has consumed all its packets, and the other
            // two overloads follow the same order.
            ScanStatus status = SKApp.SKSession.NewScanStatus(jobId, taskType, configName);
            LoadData(status);
            status.Dispose();
            SKApp.SKSession.DeleteObject(status);
        }

        public void LoadData(string historyName, string configName)
        {
            // Same sequence as the job-id overload, but the status is looked up by history name.
            ScanStatus status = SKApp.SKSession.NewScanStatus(historyName, configName);
            LoadData(status);
            status.Dispose();
            SKApp.SKSession.DeleteObject(status);
        }

        public void LoadData(int groupId, string configName)
        {
            // Same sequence again, keyed by group id.
            ScanStatus status = SKApp.SKSession.NewScanStatus(groupId, configName);
            LoadData(status);
            status.Dispose();
            SKApp.SKSession.DeleteObject(status);
        }

        private void LoadData(ScanStatus status)
        {
            // A null status returns before ClearData, so whatever the control already shows stays
            // in place.
            if (status == null)
            {
                return;
            }

            int fetchAtOnceNumber = 100;
            int numberFetched = 0;
            string xmlData;
            bool isLastPacket = false;

            // Clearing first makes each load replace earlier rows instead of adding to them.
            _viewReportJobStatusControl.ClearData();
            try
            {
                do
                {
                    numberFetched = status.Fetch(fetchAtOnceNumber);
                    // Fewer than 100 rows ends the loop. For example, 130 rows arrive as packets
                    // of 100 and 30, and only the second is passed with isLastPacket true.
                    if (numberFetched < fetchAtOnceNumber)
                    {
                        isLastPacket = true;
                    }
                    xmlData = status.GetData();
                    _viewReportJobStatusControl.LoadData(xmlData, isLastPacket);
                }
                while (!isLastPacket);
            }
            catch (System.Exception e) { MessageBox.Show(e.ToString()); }
        }

        #endregion


        #region Protected event handlers

        protected void OnPageLoaded(object sender, EventArgs e)
        {
        }

        protected void OnParentChanged(object sender, EventArgs e)
        {
        }

        protected void OnCancelButtonClicked(object sender, EventArgs e)
        {
            Close();
        }


        #endregion

        #region Private methods

        private void MyInitialization()
        {
            this._pageDialogPanel = new AppPageDialogPanel();
            this._viewReportJobStatusControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.ViewReportJobStatusControl();

            this._pageDialogPanel.SuspendLayout();
            this.SuspendLayout();

            this._viewReportJobStatusControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._viewReportJobStatusControl.RelatedTaskItemClicked += new EventHandler(this.OnRelatedTaskItemClicked);

            _pageDialogPanel.HeaderImage = (System.Drawing.Image)LocalizableResources.GetObject("Image.SKApp.JobQueue");
            this._pageDialogPanel.DrawTopPanelSeparator = false;
            this._pageDialogPanel.OkButtonVisible = false;
            // The Cancel button is relabelled with a literal "Close", not a localized string, and
            // its click closes the page.
            this._pageDialogPanel.CancelButtonText = "Close";
            this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.SelectSoftware.DescriptionText");
            this._pageDialogPanel.InnerPanel.Controls.Add(this._viewReportJobStatusControl);
            this._pageDialogPanel.CancelButtonClicked += new System.EventHandler(this.OnCancelButtonClicked);
            _pageDialogPanel.HelpButtonClicked += new System.EventHandler(this._pageDialogPanel_HelpButtonClicked);

            this._viewReportJobStatusControl.BringToFront();

            this.InnerPanel.Controls.Add(this._pageDialogPanel);
            this.TitleText = LocalizableResources.GetString("string.ViewJobStatus");

            this.PageLoaded += new System.EventHandler(this.OnPageLoaded);
            this.ParentChanged += new System.EventHandler(this.OnParentChanged);

            this._pageDialogPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
        {
            RelatedTaskItem item = sender as RelatedTaskItem;

            if (item.Name.Equals("ViewEditProperties"))
            {
            }
            else if (item.Name.Equals("OpenReport"))
            {
            }
            else if (item.Name.Equals("CloneThisJob"))
            {
            }
            else if (item.Name.Equals("PauseSelectedJobs"))
            {
            }
            else if (item.Name.Equals("CancelSelectedJobs"))
            {
            }
            else if (item.Name.Equals("SelectAll"))
            {
            }
            else if (item.Name.Equals("ClearAll"))
            {
            }
        }

        private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            // Opens the help topic whose key comes from the localized "string.Help.PI.Job.Status"
            // entry in the application help file.
            System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.Job.Status"));
        }
        #endregion
    }
}
