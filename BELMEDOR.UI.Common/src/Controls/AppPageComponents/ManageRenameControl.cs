/*
 * Hosts a software inventory report grid inside a task panel and offers task items to rename,
 * reset, print, preview and switch between renamed and normal views. Clicks on rename, reset and
 * the two view items are passed on through RelatedTaskItemClicked for an outside handler. The
 * control itself only tracks the active view in _bNormalView and enables rename or reset from the
 * grid's row selection. An in-place rename starts with EditSoftware, which stores the page, turns
 * off grid selection and opens column 3 of the current row. When that cell validates, the typed
 * text goes to the page's SoftwareEdited and selection is restored.
 */
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;
	using BELMEDOR.UI.Base;
	using BELMEDOR.UI.Common.Controls.DataGrids;
	using BELMEDOR.UI.Base.Print;
	using BELMEDOR.UI.Base.Grid;
	using Syncfusion.Windows.Forms.Grid;

	public class ManageRenameControl : AppPageContentTaskPanel
	{
		#region Event Implementation
		//Event declaration
		public event System.EventHandler RelatedTaskItemClicked;			
		#endregion
		#region Class Member Declarations
		/// <summary>
		/// Grid selection flags saved by EditSoftware so the validating and editing-complete
		/// handlers can put them back; holds Any until the first edit.
		/// </summary>
		private GridSelectionFlags _prevFlag = GridSelectionFlags.Any;
		protected RelatedTaskItem _viewEditPropertiesTaskItem;
	
		//relatd task item for actions

		public RelatedTaskItem _renameSelectedTaskItem;

		public RelatedTaskItem _resetSelectedTaskItem;
		protected RelatedTaskItem _printTaskItem;
		protected RelatedTaskItem _printPreviewTaskItem;

		public RelatedTaskItem _showRenamedTaskItem;
		public RelatedTaskItem _showNormalTaskItem;
		/// <summary>
		/// Both this and _selectedDataId are refreshed on each row selection change: the top
		/// selected row index and the integer parsed from that row's first cell.
		/// </summary>
		public int _selectedRow;
		public int _selectedDataId;
		/// <summary>
		/// False means the renamed view, which is the starting view, matching the Show Renamed item
		/// being selected at start; it decides which action item a row selection enables.
		/// </summary>
		public bool _bNormalView = false;
		/// <summary>
		/// Set only by EditSoftware; while it is null, cell validation restores selection but sends
		/// no text anywhere.
		/// </summary>
		private UuiAppPage _ContentPage;
		public SoftwareInventoryByProgramReportGrid _softwareInventoryByProgramReportGrid;
		private System.ComponentModel.Container components = null;
		#endregion
	
		#region Main
		public ManageRenameControl()
		{
			// InitializeComponent must run first so the components container exists before
			// anything else is built.
			InitializeComponent();
			this.MyInitialization();
		}
		#endregion

		#region Dispose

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
		#endregion

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Task items appear in the order they are added; the two AddLine calls split them into
		/// three groups: rename and reset, print and preview, then the two view toggles.
		/// </summary>
		private void MyInitialization()
		{
			_softwareInventoryByProgramReportGrid = new SoftwareInventoryByProgramReportGrid();
			this.SuspendLayout();
			_softwareInventoryByProgramReportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			// Row selection is the only thing that turns the rename and reset items back on.
			_softwareInventoryByProgramReportGrid.GridRowSelectionChanged += new GridRowSelectionChangedEventHandler(_softwareInventoryByProgramReportGrid_GridRowSelectionChanged);
			//
			// wire the syncfusion grid editing complete events
			//
			this._softwareInventoryByProgramReportGrid.CurrentCellValidating += new System.ComponentModel.CancelEventHandler(this.OnCurrentCellEditingComplete);
			// Both handlers restore the saved selection mode, but only the validating handler
			// passes the edited text to the page.
			this._softwareInventoryByProgramReportGrid.CurrentCellEditingComplete += new System.EventHandler(this.OnEditingComplete);

			//
			// ContentPanel
			//
			this._contentPanel.Font = UIManager.Font.AppPageContentTitle;
			//
			// _contentPanel.InnerPanel
			//
			this._contentPanel.InnerPanel.Controls.Add(_softwareInventoryByProgramReportGrid);
			this._contentPanel.TitleText = LocalizableResources.GetString("string.ViewLicenseCompliance");
			//
			// _renameSelectedTaskItem
			//
			 this._renameSelectedTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.RenameSoftware"), "");
			this._renameSelectedTaskItem.Name = "RenameSoftware";
			this._renameSelectedTaskItem.Click += new System.EventHandler(this.OnRenameAllTaskItemClicked);
			//
			// _resetSelectedTaskItem
			//
			 this._resetSelectedTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ResetSoftware"), "");
			this._resetSelectedTaskItem.Name = "ResetSoftware";
			this._resetSelectedTaskItem.Click += new System.EventHandler(this.OnResetTaskItemClicked);
			this.RelatedTaskNavigator.AddLine();
			//
			// _printTaskItem
			//

			this._printTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"), "");
			this._printTaskItem.Name = "Print";
			this._printTaskItem.Click += new System.EventHandler(this.OnPrintTaskItemClicked);
			//
			// _printPreView
			//
			this._printPreviewTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"), "");
			this._printPreviewTaskItem.Name = "PrintPreview";
			this._printPreviewTaskItem.Click += new System.EventHandler(this.OnPrintPreviewTaskItemClicked);
			this.RelatedTaskNavigator.AddLine();
			//
			// _showRenamedTaskItem
			//
			this._showRenamedTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ShowRenamed"), "");
			this._showRenamedTaskItem.Name = "ShowRenamed";
			this._showRenamedTaskItem.Click += new System.EventHandler(this.OnShowRenamedTaskItemClicked);
			//
			// _showNormalTaskItem
			//
			this._showRenamedTaskItem.Selected = true;
			this._showNormalTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ShowNormal"), "");
			this._showNormalTaskItem.Name = "ShowNormal";
			this._showNormalTaskItem.Click += new System.EventHandler(this.OnShowNormalTaskItemClicked);
			// Both action items stay disabled until a row is selected in the view that allows
			// them.
			this._renameSelectedTaskItem.Enabled = false;
			this._resetSelectedTaskItem.Enabled = false;

			this.ResumeLayout();

		}
		#endregion
		/// <summary>
		/// Relies on the grid already having a current cell, since the row to edit is taken from
		/// CurrentCell.RowIndex.
		/// </summary>
		public void EditSoftware(UuiAppPage thePage)
		{
			this._ContentPage = thePage;
			this._prevFlag = this._softwareInventoryByProgramReportGrid.AllowSelection;
			this._softwareInventoryByProgramReportGrid.AllowSelection = GridSelectionFlags.None;
			this._softwareInventoryByProgramReportGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.None;

			// Runs from column 0 through ColCount inclusive, resetting each cell of the edited row
			// to the grid's plain background so the row no longer shows as highlighted.
			for( int i=0; i<=this._softwareInventoryByProgramReportGrid.ColCount; i++)
			{
				this._softwareInventoryByProgramReportGrid[this._softwareInventoryByProgramReportGrid.CurrentCell.RowIndex, i].BackColor =
					this._softwareInventoryByProgramReportGrid.BackColor;
			}
			// Column 3 is the column opened for editing; the row stays the current one.
			this._softwareInventoryByProgramReportGrid.CurrentCell.MoveTo( this._softwareInventoryByProgramReportGrid.CurrentCell.RowIndex, 3 );
			this._softwareInventoryByProgramReportGrid.CurrentCell.BeginEdit( true );
		}
		private void OnCurrentCellEditingComplete(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( this._ContentPage != null )
			{
				// Renderer.ControlText is the text currently in the cell editor, so the page
				// receives what the user typed.
				this._ContentPage.SoftwareEdited( this._softwareInventoryByProgramReportGrid.CurrentCell.Renderer.ControlText );
			}
			
			// List selection mode is set back to One rather than to a saved value.
			this._softwareInventoryByProgramReportGrid.AllowSelection = this._prevFlag;
			this._softwareInventoryByProgramReportGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;

		}
		private void OnEditingComplete(object sender, System.EventArgs e)
		{

			this._softwareInventoryByProgramReportGrid.AllowSelection = this._prevFlag;
			this._softwareInventoryByProgramReportGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
			// Select returns focus to the grid once editing ends.
			this._softwareInventoryByProgramReportGrid.Select();

		}

		private void OnRenameAllTaskItemClicked(object sender, System.EventArgs e)
		{
			// The sender passed on is the clicked task item, whose Name set in MyInitialization
			// tells the items apart.
			RelatedTaskItemClicked(sender,e);
		}
		private void OnResetTaskItemClicked(object sender, System.EventArgs e)
		{
			RelatedTaskItemClicked(sender,e);
		}

		private void OnShowRenamedTaskItemClicked(object sender, System.EventArgs e)
		{
			this._bNormalView = false;
			this._showRenamedTaskItem.Selected = true;
			this._showNormalTaskItem.Selected = false;
			this._showRenamedTaskItem.Refresh();
			this._showNormalTaskItem.Refresh();
			// In the renamed view only reset is offered, so rename is disabled here; reset keeps
			// its state until the next row selection.
			this._renameSelectedTaskItem.Enabled = false;
			RelatedTaskItemClicked(sender,e);
		}
		private void OnShowNormalTaskItemClicked(object sender, System.EventArgs e)
		{
			this._bNormalView = true;
			this._showRenamedTaskItem.Selected = false;
			this._showNormalTaskItem.Selected = true;
			this._showRenamedTaskItem.Refresh();
			this._showNormalTaskItem.Refresh();
			// Mirror of the renamed case: in the normal view only rename is offered, so reset is
			// disabled.
			this._resetSelectedTaskItem.Enabled = false;
			RelatedTaskItemClicked(sender,e);
		}
		#region Task Item Events

		#region Printing Task Item Events

		/// <summary>
		/// Event handler for when the "Print" Task Item is clicked
		/// </summary>
		private void OnPrintTaskItemClicked(object sender, EventArgs e)
		{
			// Prints the grid as it is currently shown, so the output follows whichever view is
			// active.
			SyncfusionGridPrintable printable = new SyncfusionGridPrintable(this._softwareInventoryByProgramReportGrid);
			PrintManager thePrint = new PrintManager(printable);
			thePrint.Print();
		}
		private void OnPrintPreviewTaskItemClicked(object sender, EventArgs e)
		{
			SyncfusionGridPrintable printable = new SyncfusionGridPrintable(this._softwareInventoryByProgramReportGrid);
			PrintManager thePrint = new PrintManager(printable);
			thePrint.PrintPreview();
		}


		#endregion
		#endregion
		/// <summary>
		/// Example: in the renamed view, selecting a row whose first cell reads "42" sets
		/// _selectedDataId to 42 and enables reset. If that text is not an integer, Parse throws
		/// after _selectedRow is set, the empty catch absorbs it, and both items keep their
		/// previous enabled state.
		/// </summary>
		private void _softwareInventoryByProgramReportGrid_GridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
		{
			try
			{
				this._selectedRow = e.SelectedTopRowIndex;
				this._selectedDataId = Int32.Parse(e.SelectedTopFirstCellText);
				if(!_bNormalView)
				{
					// Only the item for the active view is updated; the other keeps whatever state
					// the view toggle gave it.
					this._resetSelectedTaskItem.Enabled = ( e.SelectedRowCount>0);
				}
				else
				{
					this._renameSelectedTaskItem.Enabled = ( e.SelectedRowCount>0);
				}

			}
			catch
			{
			}
		}
	}
}
