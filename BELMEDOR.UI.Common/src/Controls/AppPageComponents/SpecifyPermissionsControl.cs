/*
 * Hosts a permission grid in a titled content panel and adds two task items, Clear and ClearAll,
 * that blank columns 4 and 5 of the current row or of every row. The constructor runs
 * InitializeComponent first, which only creates the components container, then MyInitialization,
 * which creates the grid and the task items. Both task items share one click handler, which tells
 * them apart by the Name string set on each. FocusPermissionGrid can be called by the host to
 * place an edit cursor in column 4.
 */
using System;
using System.Data;
using System.ComponentModel;
using BELMEDOR.Share;
using BELMEDOR.UI;
using BELMEDOR.UI.Common.Controls.DataGrids;
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <remarks>
	/// This control requires to use under a <seealso cref="AppPage"/> class or implemet <seealso cref="IAppPageComponent"/> interface
	/// </remarks>
	public class SpecifyPermissionsControl : AppPageContentTaskPanel
	{
		/// <summary>
		/// Created in MyInitialization during construction, so it is set once the constructor
		/// returns; the grid and clear methods all go through it.
		/// </summary>
		protected PermissionGrid _permissionGrid;
        protected RelatedTaskItem _clearTaskItem;
        protected RelatedTaskItem _clearAllTaskItem;
		public PermissionGrid PermissionGrid { get { return _permissionGrid; } }

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Initialize 
		public SpecifyPermissionsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
		}

        /// <summary>
        /// Scans column 4 from row 1 to RowCount and focuses the first cell whose text is exactly
        /// empty, falling back to row 1. For example, with 3 rows where row 2 column 4 is "", the
        /// cursor moves to (2, 4); if all three have text, it moves to (1, 4). An empty grid
        /// returns without touching the current cell.
        /// </summary>
        public void FocusPermissionGrid()
        {
            int totalRow = _permissionGrid.RowCount;
            if (totalRow == 0) { return; }

            int rowIndexToFocus = 0;
            bool hasEmptyValue = false;
            // Rows are addressed from 1 through RowCount inclusive, the same range the ClearAll
            // loop uses.
            for (int j = 1; j <= totalRow; j++)
            {
                string val = _permissionGrid[j, 4].Text;
                // Only an exactly empty string counts; a cell holding spaces is treated as filled.
                if (val == "")
                {
                    rowIndexToFocus = j;
                    hasEmptyValue = true;
                    break;
                }
            }

            if (!hasEmptyValue) { rowIndexToFocus = 1; }
            _permissionGrid.CurrentCell.MoveTo(rowIndexToFocus, 4);
            // Editing starts after MoveTo so the edit opens on the chosen cell.
            _permissionGrid.CurrentCell.BeginEdit();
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
        #endregion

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
		/// Relies on _contentPanel and _relatedTaskNavigator coming from the base panel; layout is
		/// suspended while the grid and task items are added.
		/// </summary>
		private void MyInitialization()
		{
			_permissionGrid = new PermissionGrid();

		    this.SuspendLayout();
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_permissionGrid);
			_contentPanel.TitleText = "Permissions";

            // The Name assigned next is the key OnRelatedTaskItemClicked compares against, so
            // renaming it breaks that dispatch.
            _clearTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Clear"), string.Empty);
            _clearTaskItem.Name = "Clear";
            _clearTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

            _clearAllTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ClearAll"), string.Empty);
            _clearAllTaskItem.Name = "ClearAll";
            _clearAllTaskItem.Click += new EventHandler(OnRelatedTaskItemClicked);

            this.ResumeLayout();

		}
        #endregion

        /// <summary>
        /// Handles both task items; any sender that is not a RelatedTaskItem, or has another Name,
        /// does nothing.
        /// </summary>
        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            RelatedTaskItem task = sender as RelatedTaskItem;
            if (task == null) { return; }

            if (task.Name == "Clear")
            {
                // Clears only when the current row lies in 1..RowCount, so a current cell on row 0
                // or past the last row leaves the grid untouched.
                if (_permissionGrid.CurrentCell.RowIndex > 0 && _permissionGrid.CurrentCell.RowIndex <= PermissionGrid.RowCount)
                {
                    // Ends any active edit before the cells are cleared.
                    _permissionGrid.EndEdit();
                    ClearCredentialValues(_permissionGrid.CurrentCell.RowIndex);
                }
            }
            else if (task.Name == "ClearAll")
            {
                _permissionGrid.EndEdit();
                for (int i = 1; i <= _permissionGrid.RowCount; i++)
                {
                    ClearCredentialValues(i);
                }
            }
        }

        /// <summary>
        /// Clears columns 4 and 5 of one row; the false argument tells Syncfusion's ClearCells not
        /// to clear the cell styles.
        /// </summary>
        private void ClearCredentialValues(int row)
        {
            _permissionGrid.ClearCells(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cell(row, 4), false);
            _permissionGrid.ClearCells(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cell(row, 5), false);
        }
    }
}
