/*
 * Lists report jobs in a ReportJobQueueGrid and turns the selected row into values for the owner
 * by reading fixed columns: 1 for the job id, 2 for additional info, 3 for the target id and 7 for
 * the running flag. MyInitialization adds the grid and the task items. Each task item click, Print
 * and Print Preview included, is passed on through RelatedTaskItemClicked so that the owner
 * performs the action. Row selection changes enable or disable the items that depend on a
 * selection, and entering the control disables them again until a row is selected.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Common.Controls.DataGrids;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{

	public class ViewReportJobQueueControl : AppPageContentTaskPanel
	{
		#region protected..
		protected ReportJobQueueGrid _reportJobQueueGrid;

		protected RelatedTaskItem _viewEditPropertiesTaskItem;
		protected RelatedTaskItem _openReportTaskItem; 
		protected RelatedTaskItem _viewStatusTaskItem;
		protected RelatedTaskItem _stopTaskItem;
		protected RelatedTaskItem _printTaskItem;
		protected RelatedTaskItem _printPreviewTaskItem;
		protected RelatedTaskItem _cloneThisJobTaskItem;
		protected RelatedTaskItem _deleteSelectedJobsTaskItem;
		protected RelatedTaskItem _pauseSelectedJobsTaskItem;
		protected RelatedTaskItem _cancelSelectedJobsTaskItem;
		protected RelatedTaskItem _selectAllTaskItem;
		protected RelatedTaskItem _clearAllTaskItem;
		protected RelatedTaskItem _refreshTaskItem;

		/// <summary>
		/// When this equals 1, MyInitialization adds the Open Report item; otherwise
		/// _openReportTaskItem stays null, which is why the handlers test it before use.
		/// </summary>
		protected int _featureNumber = 1;

		#endregion protected..

		#region public..

		/// <summary>
		/// Senders are the task items, whose Names are OpenReport, ViewStatus, StopSelectedJob,
		/// Print, PrintPreview, DeleteSelectedJobs and Refresh.
		/// </summary>
		public event EventHandler RelatedTaskItemClicked;

		public ReportJobQueueGrid ReportJobQueueGrid
		{
			get { return _reportJobQueueGrid; }
		}

		public int SelectedRowIndex
		{
			get 
			{
				if(_reportJobQueueGrid.Selections.Count > 0)
				{
					// Uses the top row of the active range, so with several rows selected the
					// properties below read only the first of them.
					return _reportJobQueueGrid.Selections.Ranges.ActiveRange.Top;
				}

				// -1 means nothing is selected, and every property below treats it that way.
				return -1; 
			}
		}
/// <summary>
/// Get TargetID column from grid
/// </summary>
		public int SelectedTargetID
		{
			get
			{
				int iSelectedRowIndex = this.SelectedRowIndex;

				// The test covers both no selection (-1) and the header row 0.
				if(iSelectedRowIndex <= 0)// 0 is header row
				{
					return -1;
				}
				int iTargetID = -1;
				try
				{
					// Example: if the selected row 4 reads "17" in column 3, the result is 17;
					// empty or non-numeric text makes Parse throw, which becomes -1.
					iTargetID = Int32.Parse(_reportJobQueueGrid[iSelectedRowIndex,3].Text);
					return iTargetID;
				}
				catch(Exception)
				{
					return -1;
				}

			}
		}

/// <summary>
/// Get AdditionalInfo column from grid
/// </summary>
		public string SelectedAdditionalInfo
		{
			get
			{
				int iSelectedRowIndex = this.SelectedRowIndex;

				if(iSelectedRowIndex <= 0)// 0 is header row
				{
					return null;
				}
				try
				{
					// Column 2 text is returned as is; the result is null when no data row is
					// selected or reading the cell fails.
					return _reportJobQueueGrid[iSelectedRowIndex,2].Text;
				}
				catch(Exception)
				{
					return null;
				}

			}
		}

		public int SelectedJobId
		{
			get
			{
				int iSelectedRowIndex = this.SelectedRowIndex;

				if(iSelectedRowIndex <= 0)
				{
					return -1;
				}

				int intJobId = -1;
				try
				{
					 // Column 1 holds the job id; an unparsable cell yields -1, the same as no
					 // selection.
					 intJobId = Int32.Parse(_reportJobQueueGrid[iSelectedRowIndex,1].Text);
					return intJobId;
				}
				catch(Exception)
				{
					return -1;
				}
			}
		}

		public bool JobRunning
		{
			get
			{
				int iSelectedRowIndex = this.SelectedRowIndex;

				bool bJobRunning = false;
				if(iSelectedRowIndex <= 0)
				{
					return bJobRunning;
				}
				try
				{
					string status  = _reportJobQueueGrid[iSelectedRowIndex,7].Text;
					// Only the exact text "1" counts as running; any other value, a failed read or
					// no data row gives false.
					bJobRunning = (status == "1");
					return bJobRunning;
				}
				catch(Exception)
				{
					return bJobRunning;
				}
			}
		}
		#endregion public..




		#region Designer..
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ViewReportJobQueueControl(int featureNumber)
		{
			// Stored before MyInitialization runs, because that method reads it to decide whether
			// to add the Open Report item.
			_featureNumber = featureNumber;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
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
			// Add your tasks
			_reportJobQueueGrid = new ReportJobQueueGrid();

			this.SuspendLayout();

			//Subscribe to row selection changed event to update task items
			_reportJobQueueGrid.GridRowSelectionChanged += new GridRowSelectionChangedEventHandler(_reportJobQueueGrid_GridRowSelectionChanged);

			//Add controls
			
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_reportJobQueueGrid);
			_contentPanel.TitleText = LocalizableResources.GetString("string.JobQueue");

			//Add common task items
			if( _featureNumber == 1 )
			{
				_openReportTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ReportJobQueueControl.OpenReport"),"");
				_openReportTaskItem.Name = "OpenReport"; 
				_openReportTaskItem.Click += new EventHandler(OnOpenReportTaskItemClicked);
			}
			_viewStatusTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ReportJobQueueControl.ViewStatus"),"");
			_viewStatusTaskItem.Name = "ViewStatus";
			_viewStatusTaskItem.Click += new EventHandler(OnViewStatusTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_stopTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ReportJobQueueControl.Stop"),"");
			_stopTaskItem.Name = "StopSelectedJob";
			_stopTaskItem.Click += new EventHandler(OnStopTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_printTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"),"");
			_printTaskItem.Name = "Print";
			// Print and Print Preview go straight to the event, so the owner has to do the
			// printing for this control.
			_printTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			_printPreviewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"),"");
			_printPreviewTaskItem.Name = "PrintPreview";
			_printPreviewTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_deleteSelectedJobsTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.DeleteSelectedJobs"),"");
			_deleteSelectedJobsTaskItem.Name = "DeleteSelectedJobs";
			_deleteSelectedJobsTaskItem.Click += new EventHandler(OnDeleteSelectedJobsTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_refreshTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Refresh"),"");
			_refreshTaskItem.Name = "Refresh";
			_refreshTaskItem.Click += new EventHandler(OnRefreshTaskItemClicked);

			// Entering the control resets the task items; see ViewReportJobQueueControl_Enter.
			this.Enter += new EventHandler(ViewReportJobQueueControl_Enter);
			this.ResumeLayout();

			// Runs after ResumeLayout. When the grid already holds rows, it selects the last one;
			// its index is RowCount because row 0 is the header.
			if( _reportJobQueueGrid.RowCount > 0 )
				_reportJobQueueGrid.Selections.Add(GridRangeInfo.Row(_reportJobQueueGrid.RowCount));

		}


		#endregion Component Designer generated code
		#endregion Designer..


		#region EventHandler..


		/// <summary>
		/// Raise action based on which task item is selected
		/// </summary>
		private void OnViewEditPropertiesTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnOpenReportTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnViewStatusTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnStopTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnCloneThisJobTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnDeleteSelectedJobsTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnPauseSelectedJobsTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnSelectAllTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnClearAllTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}
		
		private void OnCancelSelectedJobsTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnRefreshTaskItemClicked(object sender, EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e); 
		}

		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			if (RelatedTaskItemClicked != null)
			{
				// Invokes the delegates. 
				RelatedTaskItemClicked(sender, e);
			}
		}

		/// <summary>
		/// Enable task items based on the selected row
		/// </summary>
		private void _reportJobQueueGrid_GridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
		{
			// With nothing selected the items keep their current state, so the > 0 tests below are
			// always true at that point.
			if( e.SelectedRowCount <= 0 )
				return;

			_viewStatusTaskItem.Enabled = e.SelectedRowCount > 0;


			_deleteSelectedJobsTaskItem.Enabled = e.SelectedRowCount > 0 && !JobRunning;
			// Delete and Stop exclude each other: a running job can be stopped but not deleted,
			// and an idle one deleted but not stopped.
			_stopTaskItem.Enabled = e.SelectedRowCount > 0 && JobRunning;

			// Null unless the control was built with feature number 1.
			if(_openReportTaskItem != null)
			{
				_openReportTaskItem.Enabled = e.SelectedRowCount > 0;
			}
			
		}

		private void ViewReportJobQueueControl_Enter(object sender, EventArgs e)
		{
			// All items that depend on a selection start disabled on entry, and only the next
			// selection change turns them back on.
			_stopTaskItem.Enabled = _viewStatusTaskItem.Enabled = _deleteSelectedJobsTaskItem.Enabled =  false;

			if(_openReportTaskItem != null)
			{
				_openReportTaskItem.Enabled = false;
			}
		}


		#endregion EventHandler..

	}
}
