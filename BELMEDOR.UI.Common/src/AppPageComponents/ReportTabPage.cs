/*
 * Shows one inventory report on a tab. While data loads it shows a wait panel: the scan-status
 * panel for live data, or the history-data panel otherwise. It then switches to a task panel
 * holding five fill-docked report grids; the grid for the report type is brought to the front and
 * kept in _selectedReportGrid. Callers push data in through LoadJobStatusData and LoadReportData,
 * and a call with isLoadingComplete true hides the wait panels and shows the grids. Every
 * navigator task item, the wait panel's items and the pin button route into
 * OnRelatedTaskItemClicked, which handles print, save, close, view switching and pin/unpin, then
 * re-raises RelatedTaskItemClicked for the parent. Grid row-selection handlers keep the shared
 * selection fields current for SelectedDataName, HideSelected and EditSoftware.
 */
namespace BELMEDOR.UI.Common.AppPageComponents
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using Syncfusion.Windows.Forms.Grid;
	

	/// <summary>
	/// Summary for ReportTabPage class
	/// </summary>
	public class ReportTabPage :
		BELMEDOR.UI.Common.Controls.TabPage
	{
		
		// Public Events.
		public event EventHandler RelatedTaskItemClicked;

		// Protected Fields.
		protected System.Windows.Forms.Panel _topPanel;
		protected System.Windows.Forms.PictureBox _topPanelImage;
		protected System.Windows.Forms.Label _toplabel;
		/// <summary>
		/// Sits at the same spot as _toplabel and is shown in its place while the scan status is in
		/// view; every method that toggles one label toggles the other the opposite way.
		/// </summary>
		protected System.Windows.Forms.Label _toplabelJob;
		/// <summary>
		/// Starts hidden; a click is turned into a synthetic task item named "Pin" and handled like
		/// any navigator item.
		/// </summary>
		protected System.Windows.Forms.Button _pinButton;
		protected BELMEDOR.UI.Common.Controls.AppPageContentTaskPanel _contentTaskPanel;
		protected BELMEDOR.UI.Common.Controls.DataGrids.SoftwareInventoryByComputerReportGrid
			_softwareInventoryByComputerReportGrid;
		protected BELMEDOR.UI.Common.Controls.DataGrids.SoftwareInventoryByProgramReportGrid
			_softwareInventoryByProgramReportGrid;
		protected BELMEDOR.UI.Common.Controls.DataGrids.HardwareInventoryByComputerReportGrid
			_hardwareInventoryByComputerReportGrid;
		protected BELMEDOR.UI.Common.Controls.DataGrids.HardwareInventoryByDeviceReportGrid
			_hardwareInventoryByDeviceReportGrid;
		protected BELMEDOR.UI.Common.Controls.DataGrids.ViewLicenseComplianceGrid
			_viewLicenseComplianceGrid;
		/// <summary>
		/// Must be non-null before MyInitialization runs: it supplies the tab text, UseLiveData
		/// (which wait panel starts visible), the print header fields and the saved-file header
		/// columns.
		/// </summary>
		protected ReportData _reportData;
		/// <summary>
		/// Scan-status panel, visible from the start only for live-data reports; its own task items
		/// are routed into OnRelatedTaskItemClicked too.
		/// </summary>
		protected ViewScanStatusControl _waitPanel;
		/// <summary>
		/// Parsed from the first cell text of the top selected row; it keeps its previous value
		/// when that text is not an integer.
		/// </summary>
		protected int _selectedDataId;
		protected string _selectedDataName;
		/// <summary>
		/// Only stored and exposed through DisplayRowPerPage here.
		/// </summary>
		protected int _displayRowPerPage = 100;
		/// <summary>
		/// Tab control that Pin puts the page back into; closing the report while it is unpinned
		/// sets this to null, and Pin then returns without doing anything.
		/// </summary>
		protected BELMEDOR.UI.Common.Controls.TabControl _originalTabControl;
		/// <summary>
		/// Null until CreateGrid or LoadReportData picks a grid; printing, saving, HideSelected,
		/// EditSoftware and the selection handlers all read it.
		/// </summary>
		protected BELMEDOR.UI.Common.Controls.GridControl _selectedReportGrid = null;
		/// <summary>
		/// Counts LoadReportData calls so the wait title is replaced only on the first one.
		/// </summary>
		protected int _waitLabelChangeCount = 0;
		/// <summary>
		/// Shown in place of _waitPanel when the report does not use live data.
		/// </summary>
		protected HistoryDataWaitControl _historyDataWaitPanel;

		// Protected Fields.
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _openReportTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _saveReportTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _closeReportTaskItem;

		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _manageGroupsTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _importGroupsTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _exportGroupsTaskItem;

		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _printTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _printPreviewTaskItem;

		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _viewProgramLocationTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _viewDeviceLocationTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _viewJobStatusTaskItem;

		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _renameSelectedTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _viewRenamedTaskItem;
		
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _removeSelectedTaskItem;
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _viewRemovedTaskItem;
		
		protected BELMEDOR.UI.Common.Controls.RelatedTaskItem _unpinTaskItem;
		/// <summary>
		/// Starts true; Unpin sets it to false.
		/// </summary>
		protected bool _isPinned = true;
		/// <summary>
		/// Set by Unpin and cleared by Pin and the "Pin" task branch; CloseReport and that branch
		/// test it to tell whether the page lives in its own form.
		/// </summary>
		protected BELMEDOR.UI.Common.Controls.UnpinReportForm _unpinReportForm = null;
		// Private Fields.
		private int _selectedRow;
		private int _selectedColumn;
		/// <summary>
		/// Page given to EditSoftware; it receives the edited text each time a software grid
		/// validates its current cell.
		/// </summary>
		private UuiAppPage _ContentPage;
		/// <summary>
		/// Selection flags saved by EditSoftware and put back when editing ends; the initial value
		/// is the same set the license grid is given.
		/// </summary>
		private GridSelectionFlags _prevFlag = GridSelectionFlags.Row | GridSelectionFlags.Column |
			GridSelectionFlags.Table | GridSelectionFlags.Cell | GridSelectionFlags.Multiple |
			GridSelectionFlags.Shift | GridSelectionFlags.Keyboard | GridSelectionFlags.AlphaBlend;
		/// <summary>
		/// List-box selection mode saved and restored alongside _prevFlag.
		/// </summary>
		private SelectionMode _prevSelection = SelectionMode.MultiExtended;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public ReportTabPage(
			BELMEDOR.UI.Common.Controls.TabControl originalTabControl,
			ReportData reportData) 
		{
			// Store parameter startup values.
			_originalTabControl = originalTabControl;
			_reportData = reportData;

			// Set tab name.
			this.Text = _reportData.ReportName;

			// Required for Win Form Designer support
			InitializeComponent();

			// Runs after _reportData is assigned because it reads UseLiveData to choose which wait
			// panel is visible.
			MyInitialization();
		}
		//****************************************************
		// Load JobStatus data
		//****************************************************
		public void LoadJobStatusData(string xmlData, bool isLoadingComplete, int nRowIndex, int nRowCount)
		{
			// Pass data through to the grid control.
			this._waitPanel.LoadJobStatusData(xmlData, isLoadingComplete, nRowIndex, nRowCount);
		}

		//****************************************************
		// Clear JobStatus data
		//****************************************************
		public void ClearJobStatusData()
		{
			// Pass data through to the grid control.
			this._waitPanel.ClearJobStatusData();
		}

		public BELMEDOR.UI.Common.Controls.TabControl OriginalTabControl
		{
			get { return this._originalTabControl; }
		}

		public int DisplayRowPerPage
		{
			get { return this._displayRowPerPage; }
			set 
			{
				this._displayRowPerPage = value;
			}
		}

		/// <summary>
		/// Null until a grid has been chosen by CreateGrid or LoadReportData.
		/// </summary>
		public BELMEDOR.UI.Common.Controls.GridControl SelectedGrid
		{
			get { return this._selectedReportGrid; }
		}

		public int SelectedDataId
		{
			get { return _selectedDataId; }
		}

		/// <summary>
		/// The setter also writes the new text into the remembered cell of the selected grid, so
		/// the visible grid and this value stay in step.
		/// </summary>
		public string SelectedDataName
		{
			get { return _selectedDataName; }
			set 
			{ 
				_selectedDataName = value;
				if(_selectedReportGrid != null)
				{
					// For example, after row 4 is selected in the by-program grid, setting "X"
					// writes the text of cell [4, 3].
					_selectedReportGrid[_selectedRow, _selectedColumn].Text = value;
				}
			}
		}

		public ReportData ReportData
		{
			get { return _reportData; }
			set { _reportData = value; }
		}

		///<summary>
		///	Hides the selected rows of the current report grid
		///</summary>
		public void HideSelected()
		{
			// Each selected row range is hidden row by row; a range with Top 3 and Bottom 5 hides
			// rows 3, 4 and 5. Needs a grid to have been selected first.
			foreach(GridRangeInfo range in _selectedReportGrid.Selections.GetSelectedRows(true, false))
			{
				for(int row = range.Top; row <= range.Bottom; row++)
				{
					_selectedReportGrid.HideRows[row] = true;
				}
			}

			// The selection is cleared and the rename/remove items disabled only when the
			// remembered row lies between 1 and RowCount; otherwise the selection stays, even
			// though its rows are now hidden.
			if(_selectedRow > 0 && _selectedRow <= _selectedReportGrid.RowCount)
			{
				_selectedReportGrid.Selections.Clear();
				this._renameSelectedTaskItem.Enabled = false;
				this._removeSelectedTaskItem.Enabled = false;
			}
		}

		///<summary>
		///The user has finished a scan, and now wants to view the results
		///</summary>
		public void SetScanComplete()
		{
			// Shows the job banner and raises the top panel from its initial height 0 to 60 so the
			// banner becomes visible; the wait panel itself stays in view.
			this._toplabelJob.Visible = true;
			this._toplabel.Visible = false;
			this._topPanel.Height = 60;
			this._waitPanel.SetComplete();
		}

		///<summary>
		///When a scan is complete, the system will create the correct grid to display the
		///compleat scan 
		///</summary>
		///<param name="reoprtTypeName">
		///	swByComputer, swByProgram, hwByComputer, hwByDevice, licenceCompliance
		///</param>
		public void CreateGrid(String reoprtTypeName)
		{

			// Maps the short type names to grids; a name that matches none leaves
			// _selectedReportGrid as it was, but the view below still switches.
			if(reoprtTypeName=="swByComputer")
			{
				_selectedReportGrid = this._softwareInventoryByComputerReportGrid;
			}
			else if(reoprtTypeName=="swByProgram")
			{
				_selectedReportGrid = this._softwareInventoryByProgramReportGrid;
			}
			else if(reoprtTypeName=="hwByComputer")
			{
				_selectedReportGrid = this._hardwareInventoryByComputerReportGrid;
			}
			else if(reoprtTypeName=="hwByDevice")
			{
				_selectedReportGrid = this._hardwareInventoryByDeviceReportGrid;
			}
			else if(reoprtTypeName=="licenseCompliance")
			{
				_selectedReportGrid = this._viewLicenseComplianceGrid;
			}

			// Switch from wait panel to report grid.
			this._waitPanel.Visible = false;
			// This only picks the grid and switches panels; it neither fills the grid nor brings
			// it to the front, which LoadReportData does.
			_toplabelJob.Visible=false;
			_toplabel.Visible=true;
			_topPanel.Height=60;
			_contentTaskPanel.Visible = true;
			_waitPanel._refreshTaskItem.Enabled = false;

			return;
		}
		
		//****************************************************
		//	Load Report data
		//****************************************************
		public void LoadReportData(
			String reportTypeName, 
			String reportXmlData,
			bool isLoadingComplete)
		{
			// The counter is never reset, so the loading title is set once per page, on the first
			// data chunk.
			_waitLabelChangeCount++;
			if(_waitLabelChangeCount == 1)
			{
				//Due to the bad architecture, both _viewScanStatus and _waitPanel label are with the same text
				//This causes the data loading to take several seconds
				_waitPanel._waitTitle.Text = LocalizableResources.GetString("string.InventoryReportWaitLoadingData");
			}
			// Both location items are disabled on every call; only the by-program and by-device
			// selection handlers turn them on again.
			_viewProgramLocationTaskItem.Enabled = _viewDeviceLocationTaskItem.Enabled = false;
			// These type names differ from the ones CreateGrid accepts. An unknown name fills no
			// grid and leaves the selection unchanged, while the completion block below still
			// runs.
			if(reportTypeName == "SoftwareInventoryByMachine")
			{
				_selectedReportGrid = _softwareInventoryByComputerReportGrid;
				this._viewRemovedTaskItem.Enabled = true;
				this._viewRenamedTaskItem.Enabled = true;
				_softwareInventoryByComputerReportGrid.BringToFront();
				_softwareInventoryByComputerReportGrid.PopulateGridData(reportXmlData, isLoadingComplete);
			}
			else if(reportTypeName == "SoftwareByProgram")
			{
				_selectedReportGrid = _softwareInventoryByProgramReportGrid;
				this._viewRemovedTaskItem.Enabled = true;
				this._viewRenamedTaskItem.Enabled = true;
				_softwareInventoryByProgramReportGrid.BringToFront();
				_softwareInventoryByProgramReportGrid.PopulateGridData(reportXmlData, isLoadingComplete);
			}
			else if(reportTypeName == "HardwareInventoryByMachine")
			{
				_selectedReportGrid = _hardwareInventoryByComputerReportGrid;
				_hardwareInventoryByComputerReportGrid.BringToFront();
				_hardwareInventoryByComputerReportGrid.PopulateGridData(reportXmlData, isLoadingComplete);
			}
			else if(reportTypeName == "HardwareByDevice")
			{
				_selectedReportGrid = _hardwareInventoryByDeviceReportGrid;
				_hardwareInventoryByDeviceReportGrid.BringToFront();
				_hardwareInventoryByDeviceReportGrid.PopulateGridData(reportXmlData, isLoadingComplete);
			}
			else if(reportTypeName == "LicenseCompliance")
			{
				_selectedReportGrid = _viewLicenseComplianceGrid;
				this._viewRemovedTaskItem.Enabled = true;
				this._viewRenamedTaskItem.Enabled = true;
				_viewLicenseComplianceGrid.BringToFront();
				_viewLicenseComplianceGrid.PopulateGridData(reportXmlData, isLoadingComplete);
			}
			

			// Only the final call hides both wait panels, stops their progress animations and
			// reveals the task panel; earlier calls fill the grid behind the still-visible wait
			// panel.
			if(isLoadingComplete == true)
			{
				this._waitPanel.SetComplete();
				this._waitPanel._bScanning = false;
				this._waitPanel._waitProgressBar.WaitingGradientEnabled = false;
				this._waitPanel.Visible = false;
				this._waitPanel._refreshTaskItem.Enabled = false;
				this._historyDataWaitPanel.WaitProgressBar.WaitingGradientEnabled = false;
				this._historyDataWaitPanel.Visible = false;
				this._topPanel.Height = 60;
				this._toplabelJob.Visible = false;
				this._toplabel.Visible = true;
				this._contentTaskPanel.Visible = true;

			}
		}

		///<summary>
		///	Unpins currently open report
		///</summary>
		public void Unpin()
		{
			// Creates a new form on each call. Adding the page to that form's tab control takes it
			// out of the original tab control, because a control can have only one parent.
			this._unpinReportForm = new BELMEDOR.UI.Common.Controls.UnpinReportForm();
			
			this._unpinReportForm.Show();
			this._unpinReportForm.TabControl.TabPages.Add(this);
			
			// These items are hidden while unpinned and shown again by Pin. The unpin item is
			// relabelled "Pin" by OnRelatedTaskItemClicked, not here, so a direct call to Unpin
			// leaves its label unchanged.
			this._viewProgramLocationTaskItem.Hide();
			this._viewDeviceLocationTaskItem.Hide();
			this._renameSelectedTaskItem.Hide();
			this._removeSelectedTaskItem.Hide();

			this._isPinned = false;
		}

		///<summary>
		///	Pins a report back into the inventory MDI window
		///</summary>
		public void Pin()
		{
			// Null after CloseReport on an unpinned page, so a page closed in its own form is
			// never put back.
			if(OriginalTabControl == null)
			{
				return;
			}

			this._pinButton.Visible = false;

			// Add the tab to the series of main tabs.
			if((OriginalTabControl.TabCount == 0) && (OriginalTabControl.ParentAppPage != null))
			{
				OriginalTabControl.ParentAppPage.LinkedTaskItem.Enabled = true;
				OriginalTabControl.ParentAppPage.PerformTaskItemClick("InventoryReporting.ViewReports");
			}
			// Re-adding the page takes it out of the unpin form's tab control.
			OriginalTabControl.TabPages.Add(this);

			// Set as the 'selected' tab.
			OriginalTabControl.SelectedTab = this;

			// Reverses the relabelling OnRelatedTaskItemClicked does after an unpin.
			this._unpinTaskItem.Text = LocalizableResources.GetString("string.Unpin");
			this._unpinTaskItem.Name = "Unpin";

			this._viewProgramLocationTaskItem.Show();
			this._viewDeviceLocationTaskItem.Show();
			this._renameSelectedTaskItem.Show();
			this._removeSelectedTaskItem.Show();

			// Only drops the reference; this method does not close the form, whereas the "Pin"
			// task branch closes it before clearing the same field.
			this._unpinReportForm = null;
		}

		#region Methods (Protected).
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// An edit still open on the selected grid is cancelled before the base class
				// disposes the child controls.
				if(_selectedReportGrid != null)
				{
					if(_selectedReportGrid.CurrentCell.IsEditing)
					{
						_selectedReportGrid.CurrentCell.CancelEdit();
					}

				}

			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Methods (Private).
		/// <summary>
		/// Only creates the components container; all controls are built in MyInitialization.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Builds the controls, wires grid and task-item events, and picks the visible wait panel;
		/// layout is suspended for the whole build and resumed at the end.
		/// </summary>
		private void MyInitialization()
		{
			this._waitPanel = new ViewScanStatusControl();
			this._historyDataWaitPanel = new HistoryDataWaitControl();
			this._topPanel = new System.Windows.Forms.Panel();
			this._topPanelImage = new System.Windows.Forms.PictureBox();
			this._toplabel = new System.Windows.Forms.Label();
			this._toplabelJob = new System.Windows.Forms.Label();
			this._pinButton = new System.Windows.Forms.Button();
			
			this._contentTaskPanel = new BELMEDOR.UI.Common.Controls.AppPageContentTaskPanel();
			this._softwareInventoryByComputerReportGrid = new BELMEDOR.UI.Common.Controls.DataGrids.SoftwareInventoryByComputerReportGrid();
			// Only the two software grids are wired for editing: validating the current cell calls
			// OnCurrentCellEditingComplete, and finishing an edit calls OnEditingComplete.
			this._softwareInventoryByComputerReportGrid.CurrentCellValidating 
			  += new System.ComponentModel.CancelEventHandler(OnCurrentCellEditingComplete);
			_softwareInventoryByComputerReportGrid.CurrentCellEditingComplete 
			  += new EventHandler(OnEditingComplete);

			this._softwareInventoryByProgramReportGrid = new BELMEDOR.UI.Common.Controls.DataGrids.SoftwareInventoryByProgramReportGrid();
			this._softwareInventoryByProgramReportGrid.CurrentCellValidating 
			  += new System.ComponentModel.CancelEventHandler(OnCurrentCellEditingComplete);
			this._softwareInventoryByProgramReportGrid.CurrentCellEditingComplete 
			  += new EventHandler(OnEditingComplete);

			this._hardwareInventoryByComputerReportGrid = new BELMEDOR.UI.Common.Controls.DataGrids.HardwareInventoryByComputerReportGrid();
			this._hardwareInventoryByDeviceReportGrid = new BELMEDOR.UI.Common.Controls.DataGrids.HardwareInventoryByDeviceReportGrid();
			this._viewLicenseComplianceGrid = new BELMEDOR.UI.Common.Controls.DataGrids.ViewLicenseComplianceGrid();
			this._contentTaskPanel.SuspendLayout();
			this.SuspendLayout();

////
//// waitPanel
////
			this._waitPanel.RelatedTaskItemClicked += new EventHandler(OnRelatedTaskItemClicked);
			
////
//// 	softwareInventoryByComputerReportGrid
////
			this._softwareInventoryByComputerReportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			// Each grid has its own selection handler, and every one of them writes the shared
			// selection fields.
			this._softwareInventoryByComputerReportGrid.GridRowSelectionChanged += 
				new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(
				this._softwareInventoryByComputerReportGrid_GridRowSelectionChanged);
////
//// 	softwareInventoryByProgramReportGrid
////
			this._softwareInventoryByProgramReportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._softwareInventoryByProgramReportGrid.GridRowSelectionChanged += 
				new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(
				this._softwareInventoryByProgramReportGrid_GridRowSelectionChanged);
////
//// 	hardwareInventoryByComputerReportGrid
////
			this._hardwareInventoryByComputerReportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._hardwareInventoryByComputerReportGrid.GridRowSelectionChanged += 
				new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(
				this._hardwareInventoryByComputerReportGrid_GridRowSelectionChanged);
////
//// 	hardwareInventoryByDeviceReportGrid
////
			this._hardwareInventoryByDeviceReportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._hardwareInventoryByDeviceReportGrid.GridRowSelectionChanged += 
				new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(
				this._hardwareInventoryByDeviceReportGrid_GridRowSelectionChanged);
////
//// 	viewLicenseComplianceGrid
////
			this._viewLicenseComplianceGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			// Only the license grid is given explicit selection flags and mode, the same values
			// _prevFlag and _prevSelection start with.
			this._viewLicenseComplianceGrid.AllowSelection = GridSelectionFlags.Row | GridSelectionFlags.Column |
				GridSelectionFlags.Table | GridSelectionFlags.Cell | GridSelectionFlags.Multiple |
				GridSelectionFlags.Shift | GridSelectionFlags.Keyboard | GridSelectionFlags.AlphaBlend;
			this._viewLicenseComplianceGrid.ListBoxSelectionMode = SelectionMode.MultiExtended;
			this._viewLicenseComplianceGrid.GridRowSelectionChanged += 
				new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(
				this._LicenseComplianceGrid_GridRowSelectionChanged);
////
//// topPanel
////
			this._topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			// Height 0 keeps the banner hidden until SetScanComplete, CreateGrid or a completed
			// load sets it to 60.
			this._topPanel.Height = 0;
////
//// topPanelImage
////
			this._topPanelImage.Image = LocalizableResources.GetImage("Image.SKApp.InventoryReport");
			this._topPanelImage.Location = new System.Drawing.Point(10, 5);
			this._topPanelImage.Anchor = AnchorStyles.Top | AnchorStyles.Left;
////
//// Pin Button 
////
			this._pinButton.Anchor = AnchorStyles.Right;
			this._pinButton.Height = 20;
			this._pinButton.FlatStyle = FlatStyle.System;
			this._pinButton.Text = "Pin";
			// Placed from the panel's right and bottom edges as they are now, with height 0, and
			// anchored right so it follows resizes.
			this._pinButton.Location = new Point(this._topPanel.Right - 
				this._pinButton.Width - 2, this._topPanel.Bottom + 6);
			this._pinButton.Click += new EventHandler(_pinButton_Click);

			this._topPanel.Controls.Add(this._topPanelImage);
			this._topPanel.Controls.Add(this._pinButton);
			this._pinButton.Visible = false;

			this._toplabel.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._toplabel.Location = new System.Drawing.Point(110, 5);
			this._toplabel.Name = "TopLabel";
			// Width is the panel width minus the 110 left offset minus a 10 margin; left and right
			// anchors let it stretch with the panel.
			this._toplabel.Size = new System.Drawing.Size(this._topPanel.Width - 
				this._toplabel.Left - 10, 48);
			this._toplabel.Text = LocalizableResources.GetString("string.Inventory.Report.Banner.Content");

			this._toplabelJob.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._toplabelJob.Location = new System.Drawing.Point(110, 5);
			// Both banner labels share this Name.
			this._toplabelJob.Name = "TopLabel";
			this._toplabelJob.Size = new System.Drawing.Size(this._topPanel.Width - 
				this._toplabel.Left - 10, 48);
			this._toplabelJob.Text=LocalizableResources.GetString("string.InventoryReporting.ScanStatus.DescriptionText");
			this._toplabelJob.Visible=false;
			this._topPanel.Controls.Add(this._toplabel);
			this._topPanel.Controls.Add(this._toplabelJob);

			// Kept hidden until a load completes or CreateGrid or the "VIewReport" task shows it.
			this._contentTaskPanel.Visible = false;
			this._contentTaskPanel.Dock = System.Windows.Forms.DockStyle.Fill;

			// All five grids fill the same inner panel, so only the one at the front of the
			// z-order is seen; LoadReportData brings the chosen one forward.
			this._contentTaskPanel.ContentPanel.InnerPanel.Controls.Add(this._softwareInventoryByComputerReportGrid);
			this._contentTaskPanel.ContentPanel.InnerPanel.Controls.Add(this._softwareInventoryByProgramReportGrid);
			this._contentTaskPanel.ContentPanel.InnerPanel.Controls.Add(this._hardwareInventoryByComputerReportGrid);
			this._contentTaskPanel.ContentPanel.InnerPanel.Controls.Add(this._hardwareInventoryByDeviceReportGrid);
			this._contentTaskPanel.ContentPanel.InnerPanel.Controls.Add(this._viewLicenseComplianceGrid);

			this._waitPanel.Dock = DockStyle.Fill;
			this._historyDataWaitPanel.Dock = DockStyle.Fill;
			
			// Order matters for docking: later-added controls sit lower in the z-order and are
			// docked first, so the top panel added last takes the top strip and the fill-docked
			// panels share what remains.
			this.Controls.Add(this._contentTaskPanel);
			this.Controls.Add(this._waitPanel);
			this.Controls.Add(this._historyDataWaitPanel);
			this.Controls.Add(this._topPanel);

			// Related task items.
			this._saveReportTaskItem = this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
				LocalizableResources.GetString("string.SaveReport"),
				"");
			this._saveReportTaskItem.Name = "SaveReport";
			this._saveReportTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
			this._closeReportTaskItem = this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
				LocalizableResources.GetString("string.CloseReport"),
				"");
			this._closeReportTaskItem.Name = "CloseReport";
			this._closeReportTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			
			this._contentTaskPanel.RelatedTaskNavigator.AddLine();
			
			this._viewProgramLocationTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.ViewSoftwareLocation"),
					"");
			this._viewProgramLocationTaskItem.Name = "ViewProgramLocation";
			this._viewProgramLocationTaskItem.Click += new System.EventHandler(OnRelatedTaskItemClicked);
			// The location items start disabled and are enabled only when a selection holds
			// exactly one range.
			this._viewProgramLocationTaskItem.Enabled = false;
			
			this._viewDeviceLocationTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.ViewDeviceLocation"),
					"");
			this._viewDeviceLocationTaskItem.Name = "ViewDeviceLocation";
			this._viewDeviceLocationTaskItem.Click += new System.EventHandler(OnRelatedTaskItemClicked);
			this._viewDeviceLocationTaskItem.Enabled = false;

			this._viewJobStatusTaskItem = this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
				LocalizableResources.GetString("string.ViewDataCollectionStatus"),
				"");
			this._viewJobStatusTaskItem.Name = "ViewJobStatus";
			this._viewJobStatusTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			this._contentTaskPanel.RelatedTaskNavigator.AddLine();
			
			this._printTaskItem =
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.Print"),
					"");
			this._printTaskItem.Name = "Print";
			this._printTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			this._printPreviewTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.PrintPreview"),
					"");
			this._printPreviewTaskItem.Name = "PrintPreview";
			this._printPreviewTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

			this._contentTaskPanel.RelatedTaskNavigator.AddLine();

			this._renameSelectedTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.RenameSelectedItem"),
					"");
			this._renameSelectedTaskItem.Name = "RenameSelected";
			this._renameSelectedTaskItem.Click += new System.EventHandler(OnRelatedTaskItemClicked);
			// Rename and hide start disabled until a selection handler finds selected rows.
			this._renameSelectedTaskItem.Enabled = false;
			
			this._viewRenamedTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.ViewRenamedItem"),
					"");
			this._viewRenamedTaskItem.Name = "ViewRenamed";
			this._viewRenamedTaskItem.Click += new System.EventHandler(OnRelatedTaskItemClicked);
			// The view-renamed and view-hidden items start disabled; LoadReportData enables them
			// for the software and license reports.
			this._viewRenamedTaskItem.Enabled = false;

			this._contentTaskPanel.RelatedTaskNavigator.AddLine();

			this._removeSelectedTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
				LocalizableResources.GetString("string.HideSelectedItem"),
					"");
			this._removeSelectedTaskItem.Name = "RemoveSelected";
			this._removeSelectedTaskItem.Click += new System.EventHandler(OnRelatedTaskItemClicked);
			this._removeSelectedTaskItem.Enabled = false;
			
			this._viewRemovedTaskItem = 
				this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
					LocalizableResources.GetString("string.ViewHiddenItem"),
					"");
			this._viewRemovedTaskItem.Name = "ViewRemoved";
			this._viewRemovedTaskItem.Click += new System.EventHandler(OnRelatedTaskItemClicked);
			this._viewRemovedTaskItem.Enabled = false;
			
			this._contentTaskPanel.RelatedTaskNavigator.AddLine();
			
			// This item's Name and Text switch between "Unpin" and "Pin" to show the action the
			// next click will take.
			this._unpinTaskItem = this._contentTaskPanel.RelatedTaskNavigator.AddTaskItem(
				LocalizableResources.GetString("string.Unpin"),
				"");
			this._unpinTaskItem.Name = "Unpin";
			this._unpinTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
			
			
			// Live data shows the scan-status panel and hides the history panel; otherwise the
			// reverse. Either way the hidden panel's animation is stopped at once.
			if(this._reportData.UseLiveData)
			{
				this._waitPanel.Visible = true;
				this._historyDataWaitPanel.Visible = false;
				//Due to the performance issue (locktips causing High CPU utilization)
				//Stop the animation behavior once the document is ready
				this._historyDataWaitPanel.WaitProgressBar.WaitingGradientEnabled = false;
			}
			else
			{
				this._waitPanel.Visible = false;

				//Due to the performance issue (locktips causing High CPU utilization)
				//Stop the animation behavior once the document is ready
				this._waitPanel._waitProgressBar.WaitingGradientEnabled = false;
				this._historyDataWaitPanel.Visible = true;
			}
			this._contentTaskPanel.ResumeLayout();
			this.ResumeLayout();

			// Forces a repaint with the chosen wait panel visible.
			this.Refresh();
		}

		//
		// Process events on global RelatedTask panel.
		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			// Clicks from senders that are not task items are ignored.
			BELMEDOR.UI.Common.Controls.RelatedTaskItem relatedTaskItem = 
				sender as BELMEDOR.UI.Common.Controls.RelatedTaskItem;
			if (relatedTaskItem == null)
				return;

			BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable gridPrintable = null;
			BELMEDOR.UI.Base.Print.PrintManager printManager = null;
			// A printable grid and print manager are built only for "Print" and "PrintPreview".
			// They take the selected grid plus the report's author, company, description and type,
			// and printManager stays null in every other case.
			if(relatedTaskItem.Name == "Print" || relatedTaskItem.Name == "PrintPreview")
			{
				gridPrintable = 
					new BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable(this._selectedReportGrid);
				gridPrintable.AuthorName = this._reportData.PreparedBy;
				gridPrintable.CompanyName = this._reportData.CompanyName;
				gridPrintable.Description = this._reportData.ReportDescription;
				gridPrintable.ReportType = this._reportData.ReportTypeDisplayName;
				printManager = new BELMEDOR.UI.Base.Print.PrintManager(gridPrintable);
			}
			
			switch(relatedTaskItem.Name)
			{
				// Pinned: the page disposes itself. Unpinned: the original tab control is cleared
				// so Pin returns early, and the form is closed.
				case "CloseReport":
					if(this._unpinReportForm == null)
					{
						Dispose();
					}
					else
					{
						this._originalTabControl = null;
						this._unpinReportForm.Close();
					}
					break;
				case "Print":
					printManager.Print();
					break;
				case "PrintPreview":
					printManager.PrintPreview();
					break;
				// The file is written as CSV when the name contains ".csv" anywhere, a
				// case-sensitive test: "a.csv" and "a.csv.bak" go to SaveToCSV, while "a.CSV"
				// falls to the XML branch.
				case "SaveReport":
					SaveFileDialog saveFileDlg = new SaveFileDialog();
					saveFileDlg.DefaultExt=".skr";
					saveFileDlg.Filter="Sitekeeper files (*.skr)|*.skr|CSV files (*.csv)|*.csv";
					saveFileDlg.AddExtension = true;
					DialogResult diaRst = saveFileDlg.ShowDialog();
					if ( diaRst == DialogResult.OK )
					{
						//Save file as CSV file
						if(saveFileDlg.FileName.IndexOf(".csv") != -1)
						{
							SaveToCSV(saveFileDlg.FileName);
						}
						//Save file as Data File
						else
						{
							// The XML file holds a header table with four columns and a data table
							// copied from the grid.
							int cnt = this._selectedReportGrid.Data.ColCount;
							int rows = this._selectedReportGrid.Data.RowCount;
							// create file header for CSV file
							DataSet dsPrp = new DataSet();
							DataTable dtbl = new DataTable("Table Header");
							// Header columns are named after the company, report name and report
							// type name, plus "1"; its single row holds "Temp" in the first three
							// columns.
							dsPrp.Tables.Add("Table Header");
							DataColumn column; 
							column= new DataColumn(); 
							column.DataType = 
								System.Type.GetType("System.String"); 
							column.ColumnName = this.ReportData.CompanyName; 
							dsPrp.Tables["Table Header"].Columns.Add( column );  

							column= new DataColumn(); 
							column.DataType = 
								System.Type.GetType("System.String"); 
							column.ColumnName = this.ReportData.ReportName; 
							dsPrp.Tables["Table Header"].Columns.Add( column ); 

							column= new DataColumn(); 
							column.DataType = 
								System.Type.GetType("System.String"); 
							column.ColumnName = this.ReportData.ReportTypeName; 
							dsPrp.Tables["Table Header"].Columns.Add( column ); 

							column= new DataColumn(); 
							column.DataType = 
								System.Type.GetType("System.String"); 
							column.ColumnName = "1"; 
							dsPrp.Tables["Table Header"].Columns.Add( column ); 

							DataRow row = dsPrp.Tables["Table Header"].NewRow(); 
							for(int i = 0;i<3;i++)
							{
								row[i] = "Temp"; 
							}
							dsPrp.Tables["Table Header"].Rows.Add ( row ); 

							// create table for data part
							dtbl = new DataTable("Table Data");
							dsPrp.Tables.Add("Table Data");
							// One column per grid column from 0 through ColCount inclusive, named
							// from row 0 text; ColCount 5 gives six columns. Two grid columns with
							// the same heading make Columns.Add throw.
							for(int j =0;j<=cnt;j++)
							{
								column = new DataColumn(this._selectedReportGrid[0,j].Text);
								column.DataType = 
									System.Type.GetType("System.String"); 
								column.ColumnName = this._selectedReportGrid[0,j].Text; 
								dsPrp.Tables["Table Data"].Columns.Add( column ); 
							}

							// Data rows r = 0..rows-1 read grid row r+1, so the heading row 0 is
							// skipped and grid rows 1 through RowCount are written; RowCount 3
							// gives grid rows 1, 2 and 3.
							for(int r = 0; r < rows; r++)
							{
								DataRow rowData = dsPrp.Tables["Table Data"].NewRow();
								for(int c = 0; c <= cnt; c++)
								{
									rowData[c] = this._selectedReportGrid[r+1,c].Text;
								}
								dsPrp.Tables["Table Data"].Rows.Add(rowData);
							}
							// Both tables go into one XML file; zero-width columns are kept here,
							// whereas SaveToCSV skips them.
							dsPrp.WriteXml(saveFileDlg.FileName);
						}
					}
				break;
				// Swaps back from the job status view to the report view.
				case "VIewReport":
					this._waitPanel.Visible = false;
					this._toplabelJob.Visible = false;
					this._toplabel.Visible = true;
					this._contentTaskPanel.Visible = true;
					break;
				// Shows the job status panel over the report and hides the task panel.
				case "ViewJobStatus":
				this._waitPanel.Visible = true;
					this._toplabelJob.Visible = true;
					this._toplabel.Visible = false;
					this._contentTaskPanel.Visible = false;
					break;
				case "Unpin":
					Unpin();
					break;
				// When the page is in its own form, the form is closed and the method returns
				// before raising RelatedTaskItemClicked, so the parent never sees this click;
				// otherwise it falls through and the event is raised.
				case "Pin":
					if(this._unpinReportForm != null)
					{
						this._pinButton.Visible = false;
						this._unpinReportForm.Close();
						this._unpinReportForm = null;
						return;
					}
					break;
			}

			// Raise relatedTaskItem events upwards to
			// parent page tabcontrol if necessary.
			if(RelatedTaskItemClicked != null)
			{
				// Raised with the original sender for every handled item except an unpinned "Pin",
				// including "CloseReport" after the page has disposed itself.
				RelatedTaskItemClicked(sender, e);
			}

			// The relabelling happens after the event, so handlers see Name "Unpin"; the next
			// click on the same item then arrives as "Pin".
			if(relatedTaskItem.Name == "Unpin")
			{
				this._unpinTaskItem.Text = LocalizableResources.GetString("string.Pin");
				this._unpinTaskItem.Name = "Pin";
				
				if(_unpinReportForm != null)
				{
					_unpinReportForm.BringToFront();
				}
			}
		}

		/// <summary>
		/// Writes every grid row including the heading row; each cell is followed by a comma, so
		/// each line ends with one.
		/// </summary>
		private void SaveToCSV(string FileName)
		{
			int cnt = this._selectedReportGrid.Data.ColCount;
			int rows = this._selectedReportGrid.Data.RowCount;

			StreamWriter sw = null;

			try
			{
				sw = new StreamWriter(FileName);
				// Unlike the XML save, the CSV loop starts at grid row 0, so the header row is
				// written first, and it runs through RowCount, so the last grid row is also
				// written.
				for(int i=0; i<=rows; i++)
				{
					for(int j=0 ; j<=cnt; j++)
					{
						// Columns whose width is 0 are skipped entirely.
						if( this._selectedReportGrid.ColWidths[j] != 0)
						{
							// A cell containing a comma is wrapped in double quotes: cells "A" and
							// "B,C" give the line A,"B,C", .
							if(-1 != this._selectedReportGrid[i,j].Text.IndexOf(","))
								sw.Write("\"");

							sw.Write(this._selectedReportGrid[i,j].Text);

							if(-1 != this._selectedReportGrid[i,j].Text.IndexOf(","))
								sw.Write("\"");

							sw.Write(",");
						}
					}
					sw.Write(sw.NewLine);
				}
			}
			catch(Exception exception)
			{
				// Any write error is shown in a message box, and the finally block still closes
				// the writer.
				MessageBox.Show("Error occured - " + exception.Message);
			}
			finally
			{
                if (sw != null) sw.Close();
			}
		}

		/// <summary>
		/// Saves the grid's selection settings and turns selection off. It then resets the current
		/// row's cell colours to the grid background and opens an editor on the remembered column
		/// of the current row. Needs a selected grid and a column set by a software selection
		/// handler.
		/// </summary>
		public void EditSoftware(UuiAppPage thePage)
		{
			this._ContentPage = thePage;
			_prevFlag = _selectedReportGrid.AllowSelection;
			_prevSelection = _selectedReportGrid.ListBoxSelectionMode;
			_selectedReportGrid.AllowSelection = GridSelectionFlags.None;
			_selectedReportGrid.ListBoxSelectionMode = SelectionMode.None;
			for(int i=0; i<=_selectedReportGrid.ColCount; i++)
			{
				_selectedReportGrid[_selectedReportGrid.CurrentCell.RowIndex, i].BackColor = _selectedReportGrid.BackColor;
			}
			_selectedReportGrid.CurrentCell.MoveTo(_selectedReportGrid.CurrentCell.RowIndex, this._selectedColumn);
			this._selectedReportGrid.CurrentCell.BeginEdit(true);
		}

		/// <summary>
		/// Hooked to CurrentCellValidating: sends the editor's text to the page given to
		/// EditSoftware and restores the saved selection settings. The page stays set, so later
		/// validations on either software grid also report to it.
		/// </summary>
		private void OnCurrentCellEditingComplete(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this._ContentPage != null)
			{
				this._ContentPage.SoftwareEdited(_selectedReportGrid.CurrentCell.Renderer.ControlText);
			}
			_selectedReportGrid.AllowSelection = _prevFlag;
			_selectedReportGrid.ListBoxSelectionMode = _prevSelection;
		}

		/// <summary>
		/// Restores the saved selection settings and gives the grid focus again.
		/// </summary>
		private void OnEditingComplete(object sender, EventArgs e)
		{
			_selectedReportGrid.AllowSelection = _prevFlag;
			_selectedReportGrid.ListBoxSelectionMode = _prevSelection;
			_selectedReportGrid.Select();
		}

		/// <summary>
		/// Only records the id; text that is not an integer makes Int32.Parse throw, and the empty
		/// catch keeps the previous id. "12" gives 12, while "" leaves it unchanged.
		/// </summary>
		private void _hardwareInventoryByComputerReportGrid_GridRowSelectionChanged(object sender, BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventArgs e)
		{
			try
			{
				this._selectedDataId = Int32.Parse(e.SelectedTopFirstCellText);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The location item is enabled only when the selection holds exactly one range; a failed
		/// parse skips that line, so the item stays as LoadReportData left it.
		/// </summary>
		private void _hardwareInventoryByDeviceReportGrid_GridRowSelectionChanged(object sender, BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventArgs e)
		{
			try
			{
				this._selectedDataId = Int32.Parse(e.SelectedTopFirstCellText);
				this._viewDeviceLocationTaskItem.Enabled = _selectedReportGrid.Selections.Count == 1;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Records the id and top row; hiding is enabled whenever at least one row is selected.
		/// </summary>
		private void _LicenseComplianceGrid_GridRowSelectionChanged(object sender, BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventArgs e)
		{
			try
			{
				this._selectedDataId = Int32.Parse(e.SelectedTopFirstCellText);
				this._selectedRow = e.SelectedTopRowIndex;
				this._removeSelectedTaskItem.Enabled = (e.SelectedRowCount > 0);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the name from column 5 of whichever grid is selected, not from the sender; a parse
		/// failure leaves the name, row and column unchanged.
		/// </summary>
		private void _softwareInventoryByComputerReportGrid_GridRowSelectionChanged(object sender, BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventArgs e)
		{
			try
			{
				this._selectedDataId = Int32.Parse(e.SelectedTopFirstCellText);
				this._selectedDataName = this._selectedReportGrid[e.SelectedTopRowIndex, 5].Text;
				this._selectedRow = e.SelectedTopRowIndex;
				this._selectedColumn = 5;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Name and edit column are column 3; rename and hide need at least one selected row, and
		/// the location item needs exactly one selection range.
		/// </summary>
		private void _softwareInventoryByProgramReportGrid_GridRowSelectionChanged(object sender, BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventArgs e)
		{
			try
			{
				this._selectedDataId = Int32.Parse(e.SelectedTopFirstCellText);
				this._selectedDataName = this._selectedReportGrid[e.SelectedTopRowIndex, 3].Text;
				this._selectedRow = e.SelectedTopRowIndex;
				this._selectedColumn = 3;
				this._viewProgramLocationTaskItem.Enabled = _selectedReportGrid.Selections.Count == 1;
				this._renameSelectedTaskItem.Enabled = (e.SelectedRowCount > 0);
				this._removeSelectedTaskItem.Enabled = (e.SelectedRowCount > 0);
			}
			catch
			{
			}
		}

		#endregion


		/// <summary>
		/// Builds a throwaway task item named "Pin" so the button goes through the same path as the
		/// navigator item.
		/// </summary>
		private void _pinButton_Click(object sender, EventArgs e)
		{
			BELMEDOR.UI.Common.Controls.RelatedTaskItem relatedTaskItem = new BELMEDOR.UI.Common.Controls.RelatedTaskItem();
			relatedTaskItem.Name = "Pin";
			
			OnRelatedTaskItemClicked(relatedTaskItem, e);
		}
	}
}
