/*
 * Shows inventory reports and scan status in tabs of a tab control, where each tab is treated as a
 * ReportTabPage. LoadReportData picks a report object by the tab's type name, and
 * LoadInventoryReport pages it into that tab. GetJobStatusData streams scan status in 1000-row
 * chunks into the selected tab. It is driven by the 15-second timer that the three-argument
 * DoStatusUpdate creates, and by the RefreshStatus link. LaunchReport rebuilds a finished report
 * from a saved XML file. _scanName, _groupID and _jobID are set by DoStatusUpdate and read later
 * by GetJobStatusData and the StopScan link.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Xml;

using BELMEDOR.UI.Common.AppPageComponents;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.CommHandler;

using LORRITOR.Sitekeeper.Reports;

using Syncfusion.Windows.Forms.Grid;



namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// Summary description for ViewReportsPage.
	/// </summary>
	public class ViewReportsPage : BELMEDOR.UI.Common.UuiAppPage
	{
        protected System.Windows.Forms.Panel _topPanel;		
        /// <summary>
        /// Every tab added here is cast back to ReportTabPage, both in the status code and in the
        /// task-link handlers.
        /// </summary>
        protected BELMEDOR.UI.Common.Controls.TabControl _tabControl;

        /// <summary>
        /// Each instance of this page owns its own polling timer; disposing the page stops it.
        /// </summary>
        private System.Windows.Forms.Timer timerGetJobStatus = null;
        private string _scanName;
        /// <summary>
        /// A value of -1 makes GetJobStatusData look up status by _scanName instead of by _jobID.
        /// </summary>
        private int _groupID;
        /// <summary>
        /// Read by StopScan as well as by status lookups; it keeps its last value when the
        /// one-argument DoStatusUpdate runs.
        /// </summary>
        private int _jobID;

        private System.ComponentModel.Container components = null;



		public ViewReportsPage()
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            //add any initialization after the InitializeComponent call
            MyInitialization();

            // Runs after MyInitialization, so _tabControl already exists when the page is first
            // used.
            _jobID = 0;
		}


		/// <summary>
		/// Finalizers run on the finalizer thread, so this stops a UI timer off the UI thread; it
		/// only touches this page's own timer.
		/// </summary>
		~ViewReportsPage()
		{
			if (timerGetJobStatus != null)
			{
				timerGetJobStatus.Stop();
				timerGetJobStatus.Dispose();
				timerGetJobStatus = null;
			}
		}


        /// <summary>
        /// Shows the status of the named scan history.
        /// </summary>
		public void DoStatusUpdate(string HistoryName)
		{
            _scanName = HistoryName;
            // This overload starts no timer and leaves any existing timer and _jobID as they were,
            // so it gives a single name-based refresh.
            _groupID  = -1;

			GetJobStatusData();
		}

		public void DoStatusUpdate(string ScanName, int GroupID, int jobID)
		{
			_scanName = ScanName;
			_groupID  = GroupID;
            // These three fields must be set before the first GetJobStatusData call below, because
            // that call reads them.
            _jobID    = jobID;

			// release any earlier timer before creating a new one
			if (timerGetJobStatus != null)
			{
				timerGetJobStatus.Stop();
				timerGetJobStatus.Dispose();
			}

			// create timer
			timerGetJobStatus = new Timer();

			// set interval to 15 seconds
			timerGetJobStatus.Interval = 15000;

			// set timer event
			timerGetJobStatus.Tick += new EventHandler(GetJobStatus);

			// start timer
			timerGetJobStatus.Start();
            // Fetches once right away so the first status does not wait for the first 15-second
            // tick.
            GetJobStatusData();
		}

        /// <summary>
        /// Guards against overlap, so a tick or a Refresh click that arrives while a pass is
        /// running is dropped. It is cleared in finally, so an early return or an exception does
        /// not leave polling blocked.
        /// </summary>
        private bool bUpdating = false;


        /// <summary>
        /// Manages the display of scan status. Gets called every fifteen seconds or every time the user
        /// selects the Refresh Status link.
        /// </summary>
        public void GetJobStatusData()
		{
            if (bUpdating) return;

            bUpdating = true;
            LORRITOR.Sitekeeper.Reports.ScanStatus ss = null;
			try
			{
				// When a group is set, status is requested by job ID; otherwise it is requested by
				// scan name.
				if (_groupID != -1)
					ss = SKApp.SKSession.NewScanStatus(_jobID, 0, null);
				else
					ss = SKApp.SKSession.NewScanStatus(_scanName, null);
				if(ss == null)
				{
					// Returning here still runs finally, which resets bUpdating.
					return;

				}

				// Example with 2500 rows: the fetches return 1000 (firstRow 0), 1000 (firstRow
				// 1000) and 500, which is below 1000 and ends the loop. With exactly 2000 rows, a
				// third fetch returns 0, and an empty final chunk is passed with finished set.
				int rowsToGrab = 1000;
				int rowsGrabbed = 0;
				int firstRow=0;
				string data;

				bool finished = false;

				do
				{
					//Get the data
					rowsGrabbed = ss.Fetch(rowsToGrab);
					if(rowsGrabbed < rowsToGrab)
					{
						finished = true;
					}
					data = ss.GetData();

					((BELMEDOR.UI.Common.AppPageComponents.ReportTabPage)_tabControl.SelectedTab).LoadJobStatusData
						(data, finished, firstRow, rowsGrabbed);

					// firstRow tells the tab where each chunk starts, so chunks append instead of
					// overwriting.
					firstRow+=rowsGrabbed;

				} while(!finished);

				ss.Dispose();
				SKApp.SKSession.DeleteObject(ss);
				// Setting ss to null after releasing it keeps finally from disposing it a second
				// time.
				ss=null;
			}
			catch(Exception)
			{
			}
			finally
			{
				// ss is still set here only when an exception was thrown after it was created. Any
				// exception is swallowed by the empty catch, so a failed poll shows nothing to the
				// user.
				if(!(ss==null || ss.Equals(null)))
				{
					ss.Dispose();
				}
				ss=null;
				bUpdating = false;
			}
		}


        /// <summary>
        /// Marks the scan as complete.
        /// </summary>
		public void PrepareScanComplete()
		{
			((ReportTabPage) _tabControl.SelectedTab).SetScanComplete();

		}


		// timer event to call drive getJobStatusData
		private void GetJobStatus(object sender, EventArgs e)
		{
			// Each tick runs a full status pass, subject to the bUpdating guard.
			GetJobStatusData();
		}

        /// <summary>
        /// Adds a ReportTabPage with the specified ReportData to the control _tabControl.
        /// </summary>
        /// <param name="reportData">The report data for the new tab</param>
        /// <returns>The new ReportTabPage</returns>
		public ReportTabPage AddReportTabPage(ReportData reportData)
		{
            // The tab receives the owning tab control along with its ReportData.
            ReportTabPage tabPage = new ReportTabPage(_tabControl, reportData);
        
			// Selecting the tab right after adding it is what lets callers such as LaunchReport
			// use SelectedTab as the new page.
			_tabControl.TabPages.Add(tabPage);

			//Set the new page to be the visible one
			_tabControl.SelectedTab = tabPage;

			//Add the events for the subtasks
            tabPage.RelatedTaskItemClicked  += new EventHandler(this.OnRelatedTaskItemClicked);

            return tabPage;
		}
        
        /// <summary>
        /// Loads report data into the specified tab.
        /// </summary>
        /// <param name="reportTabPage">The tab in which to place the report data</param>
        public void LoadReportData(ReportTabPage reportTabPage)
        {
            // Without a ParentApp, nothing is loaded, the tab is not selected and the timer is
            // left running.
            if (this.ParentApp == null) return;

            // A type name that matches no case fetches nothing, but the tab is still selected and
            // the timer step below still runs.
            switch (reportTabPage.ReportData.ReportTypeName)
            {
                case "swByComputer":
                
                    SoftwareInventoryByMachine swReport = SKApp.SKSession.NewSoftwareInventoryByMachine
                        (reportTabPage.ReportData.GroupId, 1, reportTabPage.ReportData.HistoryName, null);
                
                    LoadInventoryReport(swReport, reportTabPage);
                    swReport.Dispose();
                    break;
                

                case "swByProgram":

                    SoftwareByProgram swByProgramRpt = SKApp.SKSession.NewSoftwareByProgram
                        (reportTabPage.ReportData.GroupId, reportTabPage.ReportData.HistoryName, 1, null);
                
                    LoadInventoryReport(swByProgramRpt, reportTabPage);
                    swByProgramRpt.Dispose();
                    SKApp.SKSession.DeleteObject(swByProgramRpt);
                    break;
                

                case "hwByComputer":

                    HardwareInventoryByMachine hwReport =  SKApp.SKSession.NewHardwareInventoryByMachine
                        (reportTabPage.ReportData.GroupId, reportTabPage.ReportData.HistoryName, null);
                
                    LoadInventoryReport(hwReport, reportTabPage);
                    hwReport.Dispose();
                    SKApp.SKSession.DeleteObject(hwReport);
                
                    break;
                

                case "hwByDevice":
                    
                    HardwareByDevice hwByDevRpt = SKApp.SKSession.NewHardwareByDevice
                        (reportTabPage.ReportData.GroupId, reportTabPage.ReportData.HistoryName, null);
                    
                    LoadInventoryReport(hwByDevRpt, reportTabPage);
                    hwByDevRpt.Dispose();
                    SKApp.SKSession.DeleteObject(hwByDevRpt);
                    break;
                

                case "licenseCompliance":
                    // This report ignores the tab's GroupId and HistoryName and is created with 0
                    // and nulls.
                    LORRITOR.Sitekeeper.Reports.LicenseCompliance loadReport = SKApp.SKSession.NewLicenseCompliance(0, null, null);
                    LoadInventoryReport(loadReport, reportTabPage);
                    loadReport.Dispose();
                    SKApp.SKSession.DeleteObject(loadReport);
                    break;
            }
            
            if(_tabControl!=null)
                _tabControl.SelectedTab = reportTabPage;

            // activate timer if still collecting
            if(timerGetJobStatus != null)
            {
                // The timer is stopped and discarded, then one last status pass runs. Polling
                // starts again only through the three-argument DoStatusUpdate.
                timerGetJobStatus.Stop();
                timerGetJobStatus.Dispose();
                timerGetJobStatus = null;
                GetJobStatusData();
            }


        }

        /// <summary>
        /// Fetches the report one page at a time and loads each page into the specified tab.
        /// </summary>
        private void LoadInventoryReport(LORRITOR.Sitekeeper.Reports.AbstractXmlReport inventoryReport, ReportTabPage reportTabPage)
        {
            int rowsGrabbed = 0;
            string data;
            bool finished = false;

            do
            {
                // The page size comes from the tab, and a short page ends the loop. For example,
                // with DisplayRowPerPage 50 and 120 rows, the fetches return 50, 50 and 20.
                rowsGrabbed = inventoryReport.Fetch(reportTabPage.DisplayRowPerPage);
                if (rowsGrabbed < reportTabPage.DisplayRowPerPage)
                {
                    finished = true;
                }
                data = inventoryReport.GetData();

                // The report's runtime class name is passed as the key that tells the tab which
                // report it is loading.
                reportTabPage.LoadReportData(inventoryReport.GetType().Name, data, finished);

                if (!finished)
                    Application.DoEvents();

            } while (!finished);
        }
       
		// called when opening a report that is already complete
		public bool LaunchReport(string strFileName, bool bFirstTime)
		{
			bool isValidFile = true;
			try
			{
				DataSet dsNewData = new DataSet();
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				// DTD processing is prohibited and no resolver is set, so reading the file does
				// not process a DTD or fetch outside resources.
				readerSettings.DtdProcessing = DtdProcessing.Prohibit;
				readerSettings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(strFileName, readerSettings))
				{
					dsNewData.ReadXml(reader, XmlReadMode.InferSchema);
				}

				// Column positions 0, 1 and 2 of "Table Header" hold the company, report name and
				// type as column names. A missing table or column throws and lands in the catch.
				string strCompName = dsNewData.Tables["Table Header"].Columns[0].ColumnName;
				string strReport   = dsNewData.Tables["Table Header"].Columns[1].ColumnName;
				string strType     = dsNewData.Tables["Table Header"].Columns[2].ColumnName;

				ReportData data = new ReportData();
				data.CompanyName = strCompName;
				data.ReportName = strReport;
				data.ReportTypeName = strType;

				// From this point on, SelectedTab is the tab just created, because
				// AddReportTabPage selects it.
				AddReportTabPage(data);
				((ReportTabPage) _tabControl.SelectedTab).CreateGrid(strType);       

				// Grid row 0 receives the column names of "Table Data" as headings.
				for(int i=0; i < dsNewData.Tables["Table Data"].Columns.Count; i++)
				{
					((ReportTabPage) _tabControl.SelectedTab).SelectedGrid[0,i].Text = dsNewData.Tables["Table Data"].Columns[i].ColumnName;
				}

				// Data rows start at grid row 1, below the headings, and RowCount grows by one for
				// each DataRow. The (string) cast throws if a cell holds anything that is not a
				// string.
				int iRow = 1;
				foreach (DataRow r in dsNewData.Tables["Table Data"].Rows)
				{
					//Get a reference to the currently selected grid and modify the rowcount
					BELMEDOR.UI.Common.Controls.GridControl grid = ((ReportTabPage) _tabControl.SelectedTab).SelectedGrid;
					grid.RowCount++;
					for(int i=0; i<dsNewData.Tables["Table Data"].Columns.Count; i++)
					{
						((ReportTabPage) _tabControl.SelectedTab).SelectedGrid[iRow,i].Text = (string) r[i];
					}
					iRow++;
				}

				//We need to force the check boxes to come up...
				((ReportTabPage) _tabControl.SelectedTab).SelectedGrid.SetCovering();
				((ReportTabPage) _tabControl.SelectedTab).SelectedGrid.BringToFront();

				//Set the scan complete flag, for all the grid specific tasks
				((ReportTabPage) _tabControl.SelectedTab).SetScanComplete();

			}
			catch
			{
				isValidFile = false;

                // While _tabControl exists, a failed load still returns true and forces the
                // warning to show. Only when _tabControl is null does the method return false, and
                // then it shows no message.
                if (_tabControl != null)
                { 
					isValidFile = true;
                    bFirstTime = false;
                }

				if ((bFirstTime == false) && (_tabControl!= null))
				{
					MessageBox.Show("Invalid file format.", "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);

					// When no tabs remain, the page's task is disabled and the user is sent to the
					// CreateReport task.
					if(_tabControl.TabPages.Count <= 0)
					{
						LinkedTaskItem.Enabled = false;
						PerformTaskItemClick("InventoryReporting.CreateReport");
					}
				}
			}

			return isValidFile;
		}

		#region Component Designer generated code

		/// <summary>
		/// Only creates the components container; the controls are built in MyInitialization.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		private void MyInitialization()
		{
			this._topPanel = new System.Windows.Forms.Panel();
			this._tabControl = new BELMEDOR.UI.Common.Controls.TabControl(this);
			this._tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// _topPanel
			// 
			this._topPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			// The top panel is a fixed 20-pixel strip above the tab control.
			this._topPanel.Height = 20;
			// 
			// _tabControl
			// 
			this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// ViewReportsPage
			// 
			this.InnerPanel.Controls.Add(this._tabControl);
			// Docking lays out the last-added control first, so the top panel takes its strip
			// before the tab control fills what remains.
			this.InnerPanel.Controls.Add(this._topPanel);
			// The title can only be set once a ParentApp is reachable, so it waits for the page to
			// be parented.
			this.ParentChanged += new System.EventHandler(this.ViewReportsPage_ParentChanged);
			this._tabControl.ResumeLayout();
			this.ResumeLayout();
		}

        /// <summary>
        /// The timer is stopped here so it cannot tick into a disposed page.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
                if( disposing )
                {
                	if (timerGetJobStatus != null)
					{
						timerGetJobStatus.Stop();
						timerGetJobStatus.Dispose();
						timerGetJobStatus = null;
					}
					if( components != null )
						components.Dispose();
                }

                base.Dispose( disposing );
        }

        private void ViewReportsPage_ParentChanged(object sender, System.EventArgs e)
        {
            if (this.ParentApp != null)
            {
                base.TitleText = this.ParentApp.GetString("string.ViewReports");
            }
        }

		/// <summary>
		/// Writes to report.xml in the current working directory as UTF-16, replacing any existing
		/// file.
		/// </summary>
		void WriteTextToFile(string text)
		{
            StreamWriter outFile = new StreamWriter("report.xml", false, System.Text.Encoding.Unicode); 
			outFile.Write(text);
			outFile.Close();
		}

		/// <summary>
		/// Handle all events for the related task list.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			// A sender that is not a RelatedTaskItem is ignored, and each link is then handled by
			// its Name.
			RelatedTaskItem rti = sender as RelatedTaskItem;
			if (rti == null) return;

			if (rti.Name == "ViewProgramLocation")
			{
                // The task click returns the TaskItem whose LinkedObject is the target page, which
                // then loads the selected tab's SelectedDataId.
                TaskItem t = PerformTaskItemClick("InventoryReporting.ViewReports.ViewProgramLocation");
                ViewProgramLocationPage p = t.LinkedObject as ViewProgramLocationPage;

                ReportTabPage reportTabPage = _tabControl.SelectedTab as ReportTabPage;
                p.LoadData(reportTabPage.SelectedDataId, null);
			}
			else if (rti.Name == "ViewDeviceLocation")
			{
				TaskItem t = PerformTaskItemClick("InventoryReporting.ViewReports.ViewDeviceLocation");
				ViewDeviceLocationPage p = t.LinkedObject as ViewDeviceLocationPage;

                ReportTabPage reportTabPage = _tabControl.SelectedTab as ReportTabPage;
				p.LoadData(reportTabPage.SelectedDataId, null);
			}
            else if (rti.Name == "CloseReport" || rti.Name == "Unpin")
			{
				// Both links act only once the tab control is empty, and then they redirect to
				// CreateReport.
				if (_tabControl.TabPages.Count <= 0)
				{
					LinkedTaskItem.Enabled = false;
					PerformTaskItemClick("InventoryReporting.CreateReport");
				}
			}
			else if(rti.Name == "OpenReport")
			{
				OpenFileDialog openFile = new OpenFileDialog();
				openFile.DefaultExt = ".skf";
				openFile.Filter = "Sitekeeper files (*.skr)|*.skr";
				openFile.AddExtension = true;
				
				if (DialogResult.OK == openFile.ShowDialog())
				{
					string FileName = openFile.FileName;

					//Need to load all of the report data first..
					LaunchReport(FileName, false);
				}

			}
			else if (rti.Name == "RenameSelected")
			{
				//Package up some software data
				RenameSoftware editData = new RenameSoftware();
                // Fills the RenameSoftware object from the selected row; the edit dialog is then
                // opened with this page, whose SoftwareEdited override saves the result.
                editData.SoftwareID = ((ReportTabPage) _tabControl.SelectedTab).SelectedDataId;
                editData.SoftwareName = ((ReportTabPage) _tabControl.SelectedTab).SelectedDataName;

                ((ReportTabPage) _tabControl.SelectedTab).EditSoftware(this);
			}
			else if (rti.Name == "ViewRenamed")
			{
				// The linked page is reused as a viewer, so its cancel button is relabelled Close
				// and made visible.
				TaskItem t = PerformTaskItemClick("InventoryReporting.ViewReports.ManageRenamedItems");
				LORRITOR.Sitekeeper.UI.Configure.ManageRenamePage p;
				p = t.LinkedObject as LORRITOR.Sitekeeper.UI.Configure.ManageRenamePage;
				p.ChangeCancelButtonText("Close");
				p.MakeCancelButtonVisible(true);
			}
            else if (rti.Name == "RemoveSelected")
            {
                try
                {
                    BELMEDOR.UI.Common.Controls.GridControl grid = ((ReportTabPage)_tabControl.SelectedTab).SelectedGrid;

                    // This iterates through the selected rows and marks the software as hidden
                    // in the database.  The rows are then removed from the grid, but not from
                    // the database.
                    foreach (GridRangeInfo r in grid.Selections.GetSelectedRows(true, false))
                    {
                        // Each selected range covers grid rows Top through Bottom, and column 1 of
                        // each row is parsed as the software ID. A non-numeric cell throws into
                        // the catch; rows saved before that point stay hidden, and HideSelected
                        // does not run.
                        for (int i = r.Top; i <= r.Bottom; i++)
                        {
                            LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo  siw = SKApp.SKSession.NewSoftwareInstallInfo(null);
                            siw.SoftwareID = int.Parse(grid[i, 1].Text);
                            siw.Hide = true;
                            siw.Save();
                            SKApp.SKSession.DeleteObject(siw);
                        }
                    }

                    // Delete the selected cells from the grid.
                    ((ReportTabPage)_tabControl.SelectedTab).HideSelected();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
                
			else if (rti.Name == "ViewRemoved")
			{
				TaskItem t = PerformTaskItemClick("InventoryReporting.ViewReports.ManageHiddenItems");
				LORRITOR.Sitekeeper.UI.Configure.ManageDeletedPage p;
				p = t.LinkedObject as LORRITOR.Sitekeeper.UI.Configure.ManageDeletedPage;
				p.ChangeCancelButtonText("Close");
				p.MakeCancelButtonVisible(true);
			}
            else if (rti.Name == "StopScan")
            {
                try
                {
                    // In an unchecked context a _jobID of -1 converts to UInt32.MaxValue, which
                    // ends the handler without contacting the scheduler.
                    uint jobID = (uint)_jobID;
                    if (jobID == UInt32.MaxValue) 
                        return;
                    LORRITOR.Sitekeeper.SKAPI.JobScheduler js = SKApp.SKSession.NewJobScheduler();
                    LORRITOR.Sitekeeper.Scheduler.ScheduledJob j= null;
                    js.GetJob(jobID,out j);
                    // An unknown job ends the handler without terminating anything.
                    if (j == null)
                        return;

                    j.Terminate(true);
                    SKApp.SKSession.DeleteObject(js);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(" Error Occured -" + ex.Message);
                }
            }

            else if (rti.Name == "RefreshStatus")
            {
                // Runs the same pass as a timer tick, so it is dropped if a pass is already
                // running.
                GetJobStatusData();
            }
            else if (rti.Name == "Diagnosis")
            {
                // Opens the diagnosis topic in the application's help file.
                Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.Diagnosis"));
            }
		}


		/// <summary>
		/// Saves the new display name against the selected tab's SelectedDataId, then releases the
		/// session object.
		/// </summary>
		public override void SoftwareEdited(string editedName)
		{
			//The name on the software is being changed
			LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo siw = SKApp.SKSession.NewSoftwareInstallInfo(null);
			//The objects ID is actually the installed app ID.
			siw.SoftwareID = ((ReportTabPage) _tabControl.SelectedTab).SelectedDataId;
			siw.DisplayName = editedName;
			siw.Save();
			SKApp.SKSession.DeleteObject(siw);
		}
		#endregion

	}
}
