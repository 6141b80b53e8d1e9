using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using BELMEDOR.UI.Base.Print;
using BELMEDOR.UI.Base.Grid;
using BELMEDOR.UI.Common.Controls.DataGrids;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Task panel showing job status in a grid, with Print and Print Preview handled locally
	/// instead of through the event.
	/// </summary>
	public class ViewReportJobStatusControl : AppPageContentTaskPanel
	{
		#region protected..
		protected ReportJobStatusGrid _reportJobStatusGrid;

		protected RelatedTaskItem _viewEditPropertiesTaskItem;
		protected RelatedTaskItem _printTaskItem;
		protected RelatedTaskItem _printPreviewTaskItem;


		#endregion protected..

		#region public..

		public event EventHandler RelatedTaskItemClicked;

		public ReportJobStatusGrid ReportJobStatusGrid
		{
			get { return _reportJobStatusGrid; }
		}

		#endregion public..




		#region Designer..
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ViewReportJobStatusControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
		}

		/// <summary>
		/// Update Grid with new data
		/// </summary>
		/// <param name="xmlData">xml containing job status data</param>
		/// <param name="isLoadingComplete">True when it is last set of data package</param>
		public void LoadData(string xmlData, bool isLoadingComplete)
		{
			_reportJobStatusGrid.PopulateGridData(xmlData, isLoadingComplete);
		}

		/// <summary>
		/// Clear data from grid
		/// </summary>
		public void ClearData()
		{
			if(_reportJobStatusGrid.RowCount > 0)
			{
				// Keeps row 0, the header, and removes the data rows after it.
				_reportJobStatusGrid.Rows.RemoveRange(1, _reportJobStatusGrid.RowCount);
			}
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
			_reportJobStatusGrid = new ReportJobStatusGrid();

			this.SuspendLayout();

			//Add controls
			
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_reportJobStatusGrid);
			_contentPanel.TitleText = LocalizableResources.GetString("string.JobStatus");

			//Add common task items
			_printTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"),"");
			_printTaskItem.Name = "Print";
			_printTaskItem.Click += new EventHandler(OnPrintTaskItemClicked);

			_printPreviewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"),"");
			_printPreviewTaskItem.Name = "PrintPreview";
			_printPreviewTaskItem.Click += new EventHandler(OnPrintPreviewTaskItemClicked);

			this.ResumeLayout();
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

		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			if (RelatedTaskItemClicked != null)
			{
				// Invokes the delegates. 
				RelatedTaskItemClicked(sender, e);
			}
		}

		private void OnPrintTaskItemClicked(object sender, EventArgs e)
		{
			// The grid is cast to the Syncfusion GridControl that the printable wrapper takes;
			// errors from printing reach the caller because nothing is caught.
			SyncfusionGridPrintable gridPrintable = new SyncfusionGridPrintable((Syncfusion.Windows.Forms.Grid.GridControl)_reportJobStatusGrid);
			PrintManager printManager = new PrintManager(gridPrintable);
			printManager.Print();
		}
		private void OnPrintPreviewTaskItemClicked(object sender, EventArgs e)
		{
			// Same as Print but opens a preview; a new printable is built on each click so the
			// current grid contents are used.
			SyncfusionGridPrintable gridPrintable = new SyncfusionGridPrintable((Syncfusion.Windows.Forms.Grid.GridControl)_reportJobStatusGrid);
			PrintManager printManager = new PrintManager(gridPrintable);
			printManager.PrintPreview();
		}
		#endregion EventHandler..
	}
}
