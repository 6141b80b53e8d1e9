/*
 * Shows the progress of a running scan above a grid of job status rows, and offers related tasks
 * beside them. MyInitialization builds a top-docked status panel with a title, a description, an
 * animated waiting bar and a Cancel button. It also places a ReportJobStatusGrid in the content
 * panel and adds the task items to the navigator. The owner feeds rows through LoadJobStatusData
 * and calls SetComplete at the end, which collapses the status panel and enables View Report.
 * Print and Print Preview are handled here; every other task item, and Cancel, is passed on
 * through the RelatedTaskItemClicked event.
 */
using System;
using System.Data;
using System.Windows.Forms;

using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Base.Print;
using BELMEDOR.UI.Base.Grid;

namespace BELMEDOR.UI.Common.AppPageComponents
{
	public class ViewScanStatusControl : BELMEDOR.UI.Common.Controls.AppPageContentTaskPanel
	{
		#region protected..
		public Label _waitTitle;
		public Label _waitContentLabel;
		public System.Windows.Forms.Button _cancelScan;
		public Syncfusion.Windows.Forms.Tools.ProgressBarEx _waitProgressBar;
		protected Panel _statusPanel;
		protected Panel _statusBarPanel;

		protected ReportJobStatusGrid _reportJobStatusGrid;

		protected Controls.RelatedTaskItem _viewReportsTaskItem;
		public Controls.RelatedTaskItem _refreshTaskItem;
		public Controls.RelatedTaskItem _diagnosisTaskItem;

		protected Controls.RelatedTaskItem _printTaskItem;
		protected Controls.RelatedTaskItem _printPreviewTaskItem;
		
		#endregion protected..

		#region public..

		/// <summary>
		/// Subscribers receive a RelatedTaskItem as sender and tell the actions apart by its Name:
		/// VIewReport, RefreshStatus, Diagnosis or StopScan.
		/// </summary>
		public event EventHandler RelatedTaskItemClicked;

		public ReportJobStatusGrid JobStatusGrid
		{
			get
			{
				return _reportJobStatusGrid;
			}
		}

		#endregion public..


		#region Designer..

		/// <summary>
		/// Set to true by LoadJobStatusData when job status data first arrives; it is public so the
		/// owner can read or change it.
		/// </summary>
		public bool _bScanning = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The whole UI is built here, so the grid, labels and task items exist before any call to
		/// LoadJobStatusData, ClearJobStatusData or SetComplete.
		/// </summary>
		public ViewScanStatusControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();

		}

		/// <summary>
		/// Update view with new data
		/// </summary>
		public void LoadJobStatusData(string xmlData, bool isLoadingComplete, int RowIndex, int RowCount)
		{
			_bScanning = true;
			// Forwards the XML chunk and its row window unchanged; ReportJobStatusGrid alone
			// decides how RowIndex, RowCount and isLoadingComplete are applied.
			_reportJobStatusGrid.PopulateGridData(xmlData, isLoadingComplete, RowIndex, RowCount);
		}

		/// <summary>
		/// Clear all data from grid
		/// </summary>
		public void ClearJobStatusData()
		{
			// Row 0 is the header, so removal starts at row 1 and the header stays; an empty grid
			// is left untouched.
			if( _reportJobStatusGrid.RowCount > 0 )
				_reportJobStatusGrid.Rows.RemoveRange(1, _reportJobStatusGrid.RowCount);
		}

		/// <summary>
		/// Update status to complete
		/// </summary>
		public void SetComplete()
		{
			// Stops the waiting animation before the bar is hidden below.
			_waitProgressBar.WaitingGradientEnabled = false;
			this._waitTitle.Text = LocalizableResources.GetString("string.ScanCompleteStatusText");
			// Replaces the in-progress title set in MyInitialization with the complete text.
			_contentPanel.TitleText = LocalizableResources.GetString("string.ScanDetailsTitle") + ": " + LocalizableResources.GetString("string.Complete");
			this._waitProgressBar.Hide();
			// View Report stays disabled from construction until this point.
			this._viewReportsTaskItem.Enabled = true;
			// A height of 0 collapses the top-docked status panel, taking its title, description,
			// bar and Cancel button out of view.
			this._statusPanel.Height = 0;
		}

		private void OnWaitTimerTick(object sender, System.EventArgs e)
		{
			// Keeps the bar cycling: each tick adds one increment, and once the value reaches 100
			// it wraps back to 0, so the bar never rests at full.
			_waitProgressBar.Increment();
			
			if (_waitProgressBar.Value >= 100)
				_waitProgressBar.Value = 0;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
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

		/// <summary>
		/// Add your initilazation code, event hander subscription here
		/// </summary>
		private void MyInitialization()
		{
			// The grid is created first because later steps set its layout, hide a column and add
			// it to the content panel.
			_reportJobStatusGrid = new ReportJobStatusGrid();

			//
			// _waitTitle
			//
			this._waitTitle = new System.Windows.Forms.Label();
			//
			// _cancelScan 
			//
			this._cancelScan = new System.Windows.Forms.Button();
			//
			// _waitContentLabel
			//
			this._waitContentLabel = new System.Windows.Forms.Label();
			//
			// _waitProgressBar 
			//
			this._waitProgressBar = new Syncfusion.Windows.Forms.Tools.ProgressBarEx();

			this._statusPanel  = new Panel();
			this._statusBarPanel  = new Panel();

			// Paired with ResumeLayout(false) at the end of this method, so the many property
			// changes below do not trigger a layout each.
			this.SuspendLayout();

			//
			// ContentPanel
			//
			_contentPanel.SuspendLayout();
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.TitleText = LocalizableResources.GetString("string.ScanDetailsTitle") + ": " + LocalizableResources.GetString("string.InProgress");

			//
			// Status Panel..
			//


			_statusBarPanel.Controls.Add(this._cancelScan);
			_statusBarPanel.Controls.Add(this._waitProgressBar);
			_statusBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_statusBarPanel.DockPadding.Top = 16;
			// The 100 pixels of right padding keep the docked bar clear of the right edge, where
			// the Cancel button is anchored.
			_statusBarPanel.DockPadding.Right = 100;
			
			// Top-docked children stack in reverse add order, so the title appears above the
			// description and the bar panel sits at the bottom.
			_statusPanel.Controls.Add(this._statusBarPanel);
			_statusPanel.Controls.Add(this._waitContentLabel);
			_statusPanel.Controls.Add(this._waitTitle);
			
			_statusPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_statusPanel.DockPadding.Top = 16;
			_statusPanel.DockPadding.Right = 30;
			_statusPanel.DockPadding.Left = 30;
			_statusPanel.DockPadding.Bottom = 20;

			// Adds 56 pixels (16 top padding + 20 bottom padding + 20) to the panel's current
			// height.
			_statusPanel.Height += _statusPanel.DockPadding.Top + _statusPanel.DockPadding.Bottom + 20;

			//
			// _waitTitle
			//
			this._waitTitle.Text = LocalizableResources.GetString("string.InventoryReportWaitScanningData");
			//
			// _waitTitle
			//
			this._waitTitle.Font = UIManager.Font.AppPageContentTitle;
			//
			// _waitTitle
			//
			this._waitTitle.Size = new System.Drawing.Size(400, 20);
			//
			// _waitTitle
			//
			this._waitTitle.Dock = System.Windows.Forms.DockStyle.Top;
			//
			// _waitTitle
			//
			this._waitTitle.Location = new System.Drawing.Point(30, 0);
			//
			// _waitContentLabel
			//
			this._waitContentLabel.Text = LocalizableResources.GetString("string.InventoryReportWaitDescription");
			//
			// _waitContentLabel
			//
			this._waitContentLabel.Font = UIManager.Font.Normal;
			//
			// _waitContentLabel
			//
			this._waitContentLabel.Size = new System.Drawing.Size(400, 75);
			//
			// _waitContentLabel
			//
			this._waitContentLabel.Dock = System.Windows.Forms.DockStyle.Top;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.ThemesEnabled = true ;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.TextVisible = false ;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.WaitingGradientEnabled = true ;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.WaitingGradientInterval = 100 ;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.WaitingGradientWidth = 100 ;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.GradientEndColor = UIManager.Color.AppPageWizardTitle;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.GradientStartColor = System.Drawing.Color.White;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.WaitingGradient;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.Height = 20;
			//
			// _waitProgressBar 
			//
			this._waitProgressBar.Dock = System.Windows.Forms.DockStyle.Top;
			//
			// _cancelScan 
			//
			this._cancelScan.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			//
			// _cancelScan 
			//
			this._cancelScan.Height = 20; 
			//
			// _cancelScan 
			//
			this._cancelScan.FlatStyle = System.Windows.Forms.FlatStyle.System;

			//
			// _cancelScan 
			//
			this._cancelScan.Text = "Cancel";
			//
			// _cancelScan 
			//
			this._cancelScan.Location = new System.Drawing.Point(50, _waitProgressBar.Top);
			//
			// _cancelScan 
			//
			this._cancelScan.Click += new System.EventHandler(this._cancelScan_Click);



			// Add your tasks
			// _reportJobStatusGrid
			this._reportJobStatusGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._reportJobStatusGrid.Location = new System.Drawing.Point(0, 10);
			this._reportJobStatusGrid.Dock = System.Windows.Forms.DockStyle.Fill;

			// A width of 0 hides column 3 in this view while its data stays in the grid.
			_reportJobStatusGrid.ColWidths[3] = 0;


			//Add common task item
			_viewReportsTaskItem = _relatedTaskNavigator.AddTaskItem("View Report","");
			// This Name is what RelatedTaskItemClicked subscribers see, so it must keep this exact
			// spelling.
			_viewReportsTaskItem.Name = "VIewReport";
			_viewReportsTaskItem.Click += new EventHandler(this.OnViewReportsTaskItemClicked);
			// Disabled until SetComplete, so a report cannot be opened while the scan is running.
			_viewReportsTaskItem.Enabled = false;

			_relatedTaskNavigator.AddLine();

			_refreshTaskItem = _relatedTaskNavigator.AddTaskItem("Refresh","");
			_refreshTaskItem.Name = "RefreshStatus";
			_refreshTaskItem.Click += new EventHandler(this.OnRefreshTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_printTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"),"");
			_printTaskItem.Name = "Print";
			_printTaskItem.Click += new EventHandler(OnPrintTaskItemClicked);

			_printPreviewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"),"");
			_printPreviewTaskItem.Name = "PrintPreview";
			_printPreviewTaskItem.Click += new EventHandler(OnPrintPreviewTaskItemClicked);


            _relatedTaskNavigator.AddLine();

			_diagnosisTaskItem = _relatedTaskNavigator.AddTaskItem(
                LocalizableResources.GetString("String.TaskItem.TroubleShoot"),"");
			_diagnosisTaskItem.Name = "Diagnosis";
			// Shares the refresh handler, which only forwards the click; subscribers tell
			// Troubleshoot apart by the Name "Diagnosis".
			_diagnosisTaskItem.Click += new EventHandler(this.OnRefreshTaskItemClicked);

			_reportJobStatusGrid.BringToFront();

			// The grid is docked Fill in the content panel's inner panel, so it takes whatever
			// space the panel gives it.
			_contentPanel.InnerPanel.Controls.Add(this._reportJobStatusGrid);

			#region Add to Form
			// The status panel goes on this control itself, outside the content panel, docked at
			// the top.
			this.Controls.Add(_statusPanel);
			#endregion Add to Form

			_contentPanel.ResumeLayout(false);

			// false applies the pending layout later instead of forcing it at once.
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
		#endregion Designer..


		#region EventHandler..

		private void _cancelScan_Click(object sender, System.EventArgs e)
		{
			// A throwaway item, never added to the navigator, lets Cancel reach subscribers
			// through the same event as the task items, identified by the Name "StopScan".
			RelatedTaskItem stopTaskItem = new RelatedTaskItem();
			stopTaskItem.Name = "StopScan";
			this.OnRelatedTaskItemClicked(stopTaskItem, e);
		}


		/// <summary>
		/// Raise action based on which task item is selected
		/// </summary>
		private void OnViewReportsTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}
		
		private void OnStopTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnRefreshTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnPrintTaskItemClicked(object sender, EventArgs e)
		{
            SyncfusionGridPrintable gridPrintable = null; 
            PrintManager printManager = null; 

            try
            {
                // The grid is cast to GridControl for the printable wrapper; any exception while
                // building or printing is caught and dropped, so a failed print shows nothing.
                gridPrintable = new SyncfusionGridPrintable((Syncfusion.Windows.Forms.Grid.GridControl)_reportJobStatusGrid);
                printManager = new PrintManager(gridPrintable);
                printManager.Print();
            }
            catch(Exception)
            {
            }
		}

		private void OnPrintPreviewTaskItemClicked(object sender, EventArgs e)
		{
            SyncfusionGridPrintable gridPrintable = null; 
            PrintManager printManager = null; 

            try
            {
                // Same path as printing, but opens a preview; exceptions are likewise caught and
                // dropped.
                gridPrintable = new SyncfusionGridPrintable((Syncfusion.Windows.Forms.Grid.GridControl)_reportJobStatusGrid);
                printManager = new PrintManager(gridPrintable);
                printManager.PrintPreview();
            }
            catch(Exception)
            {
            }
		}

		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			// With no subscribers a click does nothing.
			if (RelatedTaskItemClicked != null)
			{
				// Invokes the delegates. 
				RelatedTaskItemClicked(sender, e);
			}
		}
		#endregion EventHandler..
	}
}
