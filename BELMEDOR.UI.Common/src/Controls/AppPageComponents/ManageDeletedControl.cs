/*
 * Shows software records in a SoftwareInventoryByProgramReportGrid and switches between a hidden
 * view and a normal view. MyInitialization, run from the constructor, puts the grid in the content
 * panel and adds six task items to the navigator in three groups separated by lines. Clicks on
 * reset, hide and the two view items are passed on through RelatedTaskItemClicked, while print and
 * preview are handled here. The _bNormalView flag is set by the two view items and decides whether
 * a grid selection enables the reset item or the hide item.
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
	public class ManageDeletedControl: AppPageContentTaskPanel
	{
        protected RelatedTaskItem		_viewEditPropertiesTaskItem;
        /// <summary>
        /// Enabled by the grid selection while the hidden view is active, and disabled when
        /// switching to the normal view.
        /// </summary>
        public RelatedTaskItem		_resetSelectedTaskItem;
		/// <summary>
		/// Starts disabled and is enabled by the grid selection only while the normal view is
		/// active.
		/// </summary>
		public RelatedTaskItem		_hideSelectedTaskItem;
        protected RelatedTaskItem		_printTaskItem;
        protected RelatedTaskItem		_printPreviewTaskItem;
        /// <summary>
        /// The two view items work as a pair: each click handler selects its own item and deselects
        /// the other, and the hidden view item starts selected.
        /// </summary>
        public RelatedTaskItem _showHiddenTaskItem;
        public RelatedTaskItem _showNormalTaskItem;

        public SoftwareInventoryByProgramReportGrid _softwareInventoryByProgramReportGrid;
        	
        /// <summary>
        /// The index of the top selected row and the integer parsed from its first cell, both
        /// written by the grid selection handler and readable from outside the control.
        /// </summary>
        public int _selectedRow;
        public int _selectedDataId;
        
        /// <summary>
        /// False means the hidden view, which matches the hidden view item being selected in
        /// MyInitialization.
        /// </summary>
        public bool _bNormalView = false;

        /// <summary>
        /// Raised for reset, hide and both view switches with the clicked task item as sender, so a
        /// handler can tell them apart by Name.
        /// </summary>
        public event EventHandler RelatedTaskItemClicked;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ManageDeletedControl()
		{
			// The designer container is created first, and then the grid and the task items are
			// built.
			InitializeComponent();

            //
			// Set the initialization parameters for the grid and the framework
			//
            MyInitialization();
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
            _softwareInventoryByProgramReportGrid = new SoftwareInventoryByProgramReportGrid();

            this.SuspendLayout();

            _softwareInventoryByProgramReportGrid.Dock = DockStyle.Fill;
            // Selection changes drive _selectedRow, _selectedDataId and the Enabled state of the
            // reset and hide items.
            _softwareInventoryByProgramReportGrid.GridRowSelectionChanged += new GridRowSelectionChangedEventHandler(_softwareInventoryByProgramReportGrid_GridRowSelectionChanged);
            
			// Initialize the appearance
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;

            _contentPanel.InnerPanel.Controls.Add(_softwareInventoryByProgramReportGrid);
            _contentPanel.TitleText = LocalizableResources.GetString("string.ViewLicenseCompliance");


            // Initialization of RelatedTaskItems
            _resetSelectedTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ResetHide"), "");
            // Each Name is what a RelatedTaskItemClicked handler sees on the sender, not the
            // localized text.
            _resetSelectedTaskItem.Name = "ResetSoftware";
            _resetSelectedTaskItem.Click += new EventHandler(OnResetTaskItemClicked);

            _hideSelectedTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.HideSoftware"), "");
            _hideSelectedTaskItem.Name = "HideSoftware";
            _hideSelectedTaskItem.Click += new EventHandler(OnHideTaskItemClicked);
            // Hide stays disabled until rows are selected in the normal view.
            _hideSelectedTaskItem.Enabled = false;
            RelatedTaskNavigator.AddLine();

            _printTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"), "");
            _printTaskItem.Name = "Print";
            _printTaskItem.Click += new EventHandler(OnPrintTaskItemClicked);
            
            _printPreviewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"), "");
            _printPreviewTaskItem.Name = "PrintPreview";
            _printPreviewTaskItem.Click += new EventHandler(OnPrintPreviewTaskItemClicked);
            RelatedTaskNavigator.AddLine();

            _showHiddenTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ShowHidden"), "");
            _showHiddenTaskItem.Name = "ShowHidden";
            _showHiddenTaskItem.Click += new EventHandler(OnShowHiddenTaskItemClicked);
            // The initial view is the hidden view, which matches _bNormalView being false.
            _showHiddenTaskItem.Selected = true;

            _showNormalTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ShowNormal"), "");
            _showNormalTaskItem.Name = "ShowNormal";
            _showNormalTaskItem.Click += new EventHandler(OnShowNormalTaskItemClicked);

            this.ResumeLayout();
        }

        #endregion

        #region Task Item

        /// <summary>
        /// Reset and hide do no work here; the click goes out unchanged, with the task item as
        /// sender.
        /// </summary>
        private void OnResetTaskItemClicked(object sender, System.EventArgs e)
        {
            RelatedTaskItemClicked(sender, e);
        }

        private void OnHideTaskItemClicked(object sender, System.EventArgs e)
        {
            RelatedTaskItemClicked(sender, e);
        }

        /// <summary>
        /// The flag, both selection marks and the hide item are updated before the click is raised,
        /// so a handler already sees the new view state.
        /// </summary>
        private void OnShowHiddenTaskItemClicked(object sender, System.EventArgs e)
        {
            _bNormalView = false;
            _showHiddenTaskItem.Selected = true;
            _showNormalTaskItem.Selected = false;
            // Refresh repaints both items so the changed selection marks show at once.
            _showHiddenTaskItem.Refresh();
            _showNormalTaskItem.Refresh();
            // The reset item is left unchanged here; its Enabled state follows the next grid
            // selection change.
            _hideSelectedTaskItem.Enabled = false;

            RelatedTaskItemClicked(sender, e);
        }

        private void OnShowNormalTaskItemClicked(object sender, System.EventArgs e)
        {
            _bNormalView = true;            
            _showHiddenTaskItem.Selected = false;
            _showNormalTaskItem.Selected = true;
            _showHiddenTaskItem.Refresh();
            _showNormalTaskItem.Refresh();
            // Reset is disabled in the normal view, and the hide item is left for the next
            // selection change to set.
            _resetSelectedTaskItem.Enabled = false;

            RelatedTaskItemClicked(sender, e);
        }

        private void OnPrintTaskItemClicked(object sender, System.EventArgs e)
        {
            // Each click wraps the grid in a new SyncfusionGridPrintable and PrintManager; nothing
            // is kept between prints.
            SyncfusionGridPrintable gridPrintable = new SyncfusionGridPrintable(_softwareInventoryByProgramReportGrid);						
			PrintManager printManager = new PrintManager(gridPrintable);
			printManager.Print();
            return;
        }

        private void OnPrintPreviewTaskItemClicked(object sender, System.EventArgs e)
        {
            // The setup is the same as for printing, but a preview is opened instead.
            SyncfusionGridPrintable gridPrintable = new SyncfusionGridPrintable(_softwareInventoryByProgramReportGrid);						
			PrintManager printManager = new PrintManager(gridPrintable);
			printManager.PrintPreview();
            return;
        }

        #endregion

        #region GridControl Event Handling

        private void _softwareInventoryByProgramReportGrid_GridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
        {
            try
            {
                _selectedRow = e.SelectedTopRowIndex;
                // This throws if the first cell text is not an integer; the empty catch then skips
                // the Enabled updates, so _selectedRow is updated but _selectedDataId keeps its
                // old value. For example, a top row whose first cell reads "42" sets
                // _selectedDataId to 42.
                _selectedDataId = int.Parse(e.SelectedTopFirstCellText);
                // The flag picks which item follows the selection: with 2 rows selected in the
                // hidden view, reset is enabled; with 0 rows selected in the normal view, hide is
                // disabled.
                if (!_bNormalView)
                {
                    _resetSelectedTaskItem.Enabled = (e.SelectedRowCount > 0);                
                }
                else
                {
                    _hideSelectedTaskItem.Enabled = (e.SelectedRowCount > 0);                
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
