/*
 * A WinForms user control that lets the user choose between live data, named in a text box, and an
 * existing history row picked from a grid. The constructor builds the designer layout first, then
 * adds the history grid to the task panel, wires the radio button and grid selection handlers, and
 * adds two related task items. Radio button changes and grid selection changes go through
 * UpdateControlsState, which sets which controls are enabled, adjusts the grid selection and
 * recomputes which task items are enabled. Callers read the choice through UseLiveData,
 * SelectedHistoryId and SelectedHistoryName, and subscribe to DataOptionChanged and
 * RelatedTaskItemClicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using System.Data;
using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class SelectOptionsControl : System.Windows.Forms.UserControl
	{
		#region WindowsComponentDesignerCodeRegion
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.TextBox _newScanNameTextBox;
		protected System.Windows.Forms.Label _newScanNameLabel;
		protected System.Windows.Forms.RadioButton _useLiveDataRadioButton;
		protected System.Windows.Forms.RadioButton _useExistingDataRadioButton;
		protected AppPageContentTaskPanel _contentTaskPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Created in MyInitialization rather than InitializeComponent, then placed in the task
        /// panel's inner panel.
        /// </summary>
        protected BELMEDOR.UI.Common.Controls.DataGrids.HistoryGrid _historyGrid;
		#endregion

        protected RelatedTaskItem _viewScanStatusTaskItem;
        protected RelatedTaskItem _deleteScanTaskItem;
        /// <summary>
        /// Backing delegates for the two custom events; each is null until a handler subscribes, so
        /// raising code checks for null first.
        /// </summary>
        private EventHandler dataOptionChanged;
        private EventHandler relatedTaskItemClicked;

        #region EVENTS

        public event EventHandler DataOptionChanged
        {
            add
            {
                dataOptionChanged += value;
            }
            remove
            {
                dataOptionChanged -= value;
            }
        }

        public event EventHandler RelatedTaskItemClicked
        {
            add
            {
                relatedTaskItemClicked += value;
            }
            remove
            {
                relatedTaskItemClicked -= value;
            }
        }

        #endregion
        #region PROPERTIES
		public System.Windows.Forms.TextBox NewScanNameTextBox
		{
			get
			{
				return _newScanNameTextBox;
			}
        }

        public bool UseLiveData
        {
            get
            {
                return _useLiveDataRadioButton.Checked;
            }
        }

        /// <summary>
        /// Returns the top row of the active selected range, or -1 when the grid has no selections.
        /// </summary>
        public int SelectedRowIndex
        {
            get
            {
                if (_historyGrid.Selections.Count > 0)
                {
                    return _historyGrid.Selections.GetSelectedRows(true, false).ActiveRange.Top;
                }
                return -1;
            }
        }


        public string SelectedHistoryName
        {
            get
            {
                int selectedRowIndex = SelectedRowIndex;
                // Row 0 is treated the same as no selection, so only rows from 1 upward give a
                // name.
                if (selectedRowIndex <= 0) return null;
                return _historyGrid[selectedRowIndex, 3].Text;
            }
        }

        public int SelectedHistoryId
        {
            get
            {
                int selectedRowIndex = SelectedRowIndex;
                if (selectedRowIndex <= 0) return -1;
                try
                {
                    // Column 1 holds the id; empty or non-numeric text makes int.Parse throw, and
                    // the catch turns that into -1.
                    int scanId = int.Parse(_historyGrid[selectedRowIndex, 1].Text);
                    return scanId;
                }
                catch 
                {
                    return -1;
                }
            }
        }

        public BELMEDOR.UI.Common.Controls.DataGrids.HistoryGrid HistoryGrid
        {
            get
            {
                return _historyGrid;
            }
        }


		#endregion
        #region CONSTRUCTOR_AND_IDISPOSABLE
        public SelectOptionsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Must follow InitializeComponent, because it uses the task panel and radio buttons
            // created there.
            MyInitialization();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this._newScanNameTextBox = new System.Windows.Forms.TextBox();
			this._newScanNameLabel = new System.Windows.Forms.Label();
			this._useLiveDataRadioButton = new System.Windows.Forms.RadioButton();
			this._useExistingDataRadioButton = new System.Windows.Forms.RadioButton();
			this._contentTaskPanel = new BELMEDOR.UI.Common.Controls.AppPageContentTaskPanel();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel1);
			this.panel2.Controls.Add(this._useExistingDataRadioButton);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.DockPadding.Left = 20;
			this.panel2.DockPadding.Top = 10;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(504, 68);
			this.panel2.TabIndex = 7;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._newScanNameTextBox);
			this.panel1.Controls.Add(this._newScanNameLabel);
			this.panel1.Controls.Add(this._useLiveDataRadioButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.DockPadding.Left = 16;
			this.panel1.Location = new System.Drawing.Point(20, 10);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(484, 26);
			this.panel1.TabIndex = 7;
			// 
			// _newScanNameTextBox
			// 
			this._newScanNameTextBox.Location = new System.Drawing.Point(200, 0);
			this._newScanNameTextBox.Name = "_newScanNameTextBox";
			this._newScanNameTextBox.Size = new System.Drawing.Size(272, 22);
			this._newScanNameTextBox.TabIndex = 3;
			this._newScanNameTextBox.Text = "";
			// 
			// _newScanNameLabel
			// 
			this._newScanNameLabel.Location = new System.Drawing.Point(112, 0);
			this._newScanNameLabel.Name = "_newScanNameLabel";
			this._newScanNameLabel.Size = new System.Drawing.Size(88, 20);
			this._newScanNameLabel.TabIndex = 2;
			this._newScanNameLabel.Text = "New dataset name:";
			this._newScanNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _useLiveDataRadioButton
			// 
			this._useLiveDataRadioButton.Location = new System.Drawing.Point(0, 0);
			this._useLiveDataRadioButton.Name = "_useLiveDataRadioButton";
			this._useLiveDataRadioButton.Size = new System.Drawing.Size(128, 24);
			this._useLiveDataRadioButton.TabIndex = 8;
			this._useLiveDataRadioButton.Text = "Use live data";
			// 
			// _useExistingDataRadioButton
			// 
			this._useExistingDataRadioButton.Location = new System.Drawing.Point(20, 40);
			this._useExistingDataRadioButton.Name = "_useExistingDataRadioButton";
			this._useExistingDataRadioButton.Size = new System.Drawing.Size(484, 24);
			this._useExistingDataRadioButton.TabIndex = 9;
			this._useExistingDataRadioButton.Text = "Use history data";
			// 
			// _contentTaskPanel
			// 
			this._contentTaskPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._contentTaskPanel.Location = new System.Drawing.Point(0, 68);
			this._contentTaskPanel.Name = "_contentTaskPanel";
			this._contentTaskPanel.Size = new System.Drawing.Size(504, 192);
			this._contentTaskPanel.TabIndex = 8;
			// 
			// SelectOptionsControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._contentTaskPanel);
			this.Controls.Add(this.panel2);
			this.Name = "SelectOptionsControl";
			this.Size = new System.Drawing.Size(504, 260);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region PUBLIC_METHODS
        public void LoadData(string xmlData, bool isLoadingComplete)
        {
            // Passes the XML and the completion flag straight to the grid.
            _historyGrid.PopulateGridData(xmlData, isLoadingComplete);
        }

        public void ClearData()
        {
            // Starts at row 1, so row 0 stays in the grid.
            _historyGrid.Rows.RemoveRange(1, _historyGrid.RowCount);
        }

        #endregion
        #region PROTECTED_METHODS
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit Dispose call, not from a finalizer, are the designer components
            // released.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region PRIVATE_METHODS
        private void MyInitialization()
        {
            _historyGrid = new BELMEDOR.UI.Common.Controls.DataGrids.HistoryGrid();
            _historyGrid.GridRowSelectionChanged += new GridRowSelectionChangedEventHandler(_historyGrid_GridRowSelectionChanged);

            _contentTaskPanel.ContentPanel.InnerPanel.Controls.Add(_historyGrid);
            _useLiveDataRadioButton.Text = LocalizableResources.GetString("string.UseLiveData");
            _useLiveDataRadioButton.CheckedChanged += new EventHandler(_useLiveDataCheckBox_CheckedChanged);
            _useExistingDataRadioButton.CheckedChanged += new EventHandler(_useExistingDataCheckBox_CheckedChanged);
            // This fires the history handler, which sets the live button to false; it is already
            // false, so no live change event follows here.
            _useExistingDataRadioButton.Checked = true;
            _newScanNameLabel.Text = LocalizableResources.GetString("string.ScanName");
            this.Dock = DockStyle.Fill;

            _viewScanStatusTaskItem = _contentTaskPanel.RelatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ViewScanStatus"), "");
            // The Name values let RelatedTaskItemClicked subscribers tell the two items apart,
            // since the original sender is forwarded.
            _viewScanStatusTaskItem.Name = "ViewScanStatus";
            _viewScanStatusTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
            _contentTaskPanel.RelatedTaskNavigator.AddLine();
            _deleteScanTaskItem = _contentTaskPanel.RelatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.DeleteScan"), "");
            _deleteScanTaskItem.Name = "DeleteScan";
            _deleteScanTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);
        }

        /// <summary>
        /// The two radio buttons sit in different panels, so WinForms does not uncheck one when the
        /// other is checked; these handlers keep them opposite.
        /// </summary>
        private void _useLiveDataCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checking live sets history to false, whose handler sets live to true again; live is
            // already true, so no further event fires.
            _useExistingDataRadioButton.Checked = !_useLiveDataRadioButton.Checked;
            UpdateControlsState();
            if (dataOptionChanged != null)
            {
                dataOptionChanged(sender, e);
            }
        }


        private void _useExistingDataCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the live handler updates controls and raises DataOptionChanged, and only when
            // this assignment actually changes the live button.
            _useLiveDataRadioButton.Checked = !_useExistingDataRadioButton.Checked;
        }

        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            RelatedTaskItem taskItem = sender as RelatedTaskItem;
            // Clicks from senders that are not RelatedTaskItem are ignored.
            if (taskItem == null) return;
            if (relatedTaskItemClicked != null)
            {
                relatedTaskItemClicked(sender, e);
            }
        }
        
        private void _historyGrid_GridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
        {
            UpdateControlsState();
        }
        
        public void UpdateControlsState()
        {
            // With no rows the history option is disabled and live is forced on; if live was
            // unchecked, that fires its handler, which calls this method again before this call
            // continues.
            if (_historyGrid.RowCount <= 0)
            {
                _useLiveDataRadioButton.Checked = true;
                _useExistingDataRadioButton.Enabled = false;
            }
            else
            {
                _useExistingDataRadioButton.Enabled = true;
            }
            _newScanNameTextBox.Enabled = _useLiveDataRadioButton.Checked;

            if (_useLiveDataRadioButton.Checked)
            {
                _historyGrid.Selections.Clear();
            }
            else
            {
                // In history mode with rows but no selection, row 1 is selected so the history
                // choice always has a row when rows exist.
                if (_historyGrid.RowCount > 0
                    && _historyGrid.Selections.Count <= 0)
                {
                    _historyGrid.Selections.Add(GridRangeInfo.Row(1));
                }
            }

            // The grid accepts input only in history mode.
            _historyGrid.Enabled = !_useLiveDataRadioButton.Checked;

            UpdateRelatedTaskItems();
        }

        private void UpdateRelatedTaskItems()
        {
            // View is enabled only when exactly one selection range exists.
            _viewScanStatusTaskItem.Enabled = _historyGrid.Selections.Count == 1;
            int selectedRowIndex = _historyGrid.Selections.GetSelectedRows(true, false).ActiveRange.Top;
            // Delete also needs column 2 to read "0" and column 1 not to read "0"; for example, a
            // row with "12" in column 1 and "0" in column 2 enables it, while "1" in column 2
            // disables it.
            _deleteScanTaskItem.Enabled = _historyGrid.Selections.Count == 1
                && _historyGrid[selectedRowIndex, 2].Text == "0"
                && _historyGrid[selectedRowIndex, 1].Text != "0";
        }
		#endregion
	}
}
