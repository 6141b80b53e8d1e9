/*
 * Shows license compliance data in a ManageLicenseComplianceGrid and offers task items for adding
 * software and licenses, viewing locations, printing and hiding rows. The grid is filled through
 * LoadData and emptied through ClearData. Every task item click goes to OnRelatedTaskItemClicked,
 * which handles print and preview itself and then forwards the click through
 * RelatedTaskItemClicked. The grid selection handler records the top row and enables the hide
 * item, and HideSelected, which is public, hides the selected rows and clears the selection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syncfusion.GridHelperClasses;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.UI.Base.Grid;
using BELMEDOR.UI.Base.Print;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class ManageLicenseComplianceControl: AppPageContentTaskPanel
	{
		protected ManageLicenseComplianceGrid	_manageLicenseComplianceGrid;
		protected RelatedTaskItem			    _addLicensedSoftwareTaskItem;
		protected RelatedTaskItem			    _viewProgramLocationTaskItem;

		protected RelatedTaskItem			    _printTaskItem;
		protected RelatedTaskItem			    _printPreviewTaskItem;

		protected RelatedTaskItem			    _addLicenseTaskItem;
		protected RelatedTaskItem			    _hideSelectedTaskItem;
		protected RelatedTaskItem			    _viewHiddenTaskItem;

		/// <summary>
		/// The top selected row from the last selection change; HideSelected uses it to decide
		/// whether to clear the selection.
		/// </summary>
		int _selectedRow;

        public event EventHandler RelatedTaskItemClicked;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ManageLicenseComplianceControl()
		{
			InitializeComponent();

			MyInitialization();
		}

		public ManageLicenseComplianceGrid ManageLicenseComplianceGrid
		{
			get {return _manageLicenseComplianceGrid;}
		}

		/// <summary>
		/// The XML and the completion flag go straight to the grid, which does the parsing and
		/// filling.
		/// </summary>
		public void LoadData(string xmlData, bool isLoadingComplete)
		{
			_manageLicenseComplianceGrid.PopulateGridData(xmlData, isLoadingComplete);

		}

		public void ClearData()
		{
			// With no rows, nothing is removed; otherwise the range from row 1 to RowCount is
			// removed.
			if (_manageLicenseComplianceGrid.RowCount > 0)
			{
				_manageLicenseComplianceGrid.Rows.RemoveRange(1, _manageLicenseComplianceGrid.RowCount );
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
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

		#region Initialization

		private void MyInitialization()
		{
			_manageLicenseComplianceGrid				= new ManageLicenseComplianceGrid();

			this.SuspendLayout();

			_manageLicenseComplianceGrid.GridRowSelectionChanged				+= new GridRowSelectionChangedEventHandler(_manageLicenseComplianceGrid_GridRowSelectionChanged);

			// Initialize the appearance
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;

			_contentPanel.InnerPanel.Controls.Add(_manageLicenseComplianceGrid);
			_contentPanel.TitleText = LocalizableResources.GetString("string.ManageLicenseCompliance");

			// Initialization of RelatedTaskItems 
			_addLicensedSoftwareTaskItem			= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.AddLicensedSoftware"), "");
            _addLicensedSoftwareTaskItem.Name = "AddLicensedSoftware";
            _addLicensedSoftwareTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			_addLicenseTaskItem			= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.AddEditLicenses"), "");
			_addLicenseTaskItem.Name = "AddLicense";
            _addLicenseTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_viewProgramLocationTaskItem				= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ViewSoftwareLocation"), "");
			_viewProgramLocationTaskItem.Name = "ViewProgramLocation";
			_viewProgramLocationTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_printTaskItem				= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"), "");
            _printTaskItem.Name = "Print";
			_printTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
			
            _printPreviewTaskItem				= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"), "");
			_printPreviewTaskItem.Name = "PrintPreview";
			_printPreviewTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			_relatedTaskNavigator.AddLine();

			_hideSelectedTaskItem				= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.HideSelectedItem"), "");
			// The Names differ from the field names: handlers of RelatedTaskItemClicked see
			// RemoveSelected and ViewRemoved.
			_hideSelectedTaskItem.Name = "RemoveSelected";
			_hideSelectedTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
			// Disabled until the grid reports a selection.
			_hideSelectedTaskItem.Enabled = false;

			_viewHiddenTaskItem				= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ViewHiddenItem"), "");
			_viewHiddenTaskItem.Name = "ViewRemoved";
			_viewHiddenTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
            
			this.ResumeLayout();
		}

		#endregion

		#region RelatedTask Item Event Handling
		/// <summary>
		/// Each of these three handlers only forwards to OnRelatedTaskItemClicked.
		/// </summary>
		private void OnViewEditPropertiesTaskItemClicked(object sender, System.EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e);
		}
		
		private void OnSelectAllTaskItemClicked(object sender, System.EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e);
		}
		
		private void OnClearAllTaskItemClicked(object sender, System.EventArgs e)
		{
			OnRelatedTaskItemClicked(sender, e);
		}

        #endregion

        #region Grid Event

		private void _manageLicenseComplianceGrid_GridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
		{
			try
			{
				_selectedRow = e.SelectedTopRowIndex;
				// Any selected row enables hiding and an empty selection disables it again; an
				// exception here is swallowed and leaves the previous state.
				_hideSelectedTaskItem.Enabled = (e.SelectedRowCount > 0);
			}
			catch
			{
			}
		}

		public void HideSelected()
		{
			// Each selected range is hidden row by row, with both ends included: a range with Top
			// 3 and Bottom 5 hides rows 3, 4 and 5.
			foreach (GridRangeInfo r in _manageLicenseComplianceGrid.Selections.GetSelectedRows(true,false))
			{
				for (int i = r.Top; i <= r.Bottom; i++)
					_manageLicenseComplianceGrid.HideRows[i] = true;
			}
			// The selection is cleared and the hide item disabled only when the recorded top row
			// lies within 1 to RowCount; otherwise both are left as they are.
			if (_selectedRow > 0 && _selectedRow <= _manageLicenseComplianceGrid.RowCount)
			{
				_manageLicenseComplianceGrid.Selections.Clear();
				_hideSelectedTaskItem.Enabled = false;
			}

		}

		#endregion

		#region Event Handling

		private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			RelatedTaskItem task = sender as RelatedTaskItem;
			
			if(task == null)
				return;

			SyncfusionGridPrintable gridPrintable = null;			
			PrintManager			printManager  = null;						

			// Both print tasks share one setup, with column hide mask 8 applied to the printable;
			// other task names skip it and leave both objects null.
			if (task.Name == "Print" || task.Name == "PrintPreview")
			{
				gridPrintable = new SyncfusionGridPrintable(_manageLicenseComplianceGrid);						
				gridPrintable.SetColumnHideMask(8);
				printManager  = new PrintManager(gridPrintable);						
			}
			
			// printManager is only used for the two names that built it.
			if (task.Name == "Print")
			{
				printManager.Print();
			}
			else if (task.Name == "PrintPreview")
			{
				printManager.PrintPreview();
			}

			// Every task, including the print tasks, is then passed to any subscribers.
			if(RelatedTaskItemClicked != null)
				RelatedTaskItemClicked(sender, e);

		}

		#endregion
	}
}
