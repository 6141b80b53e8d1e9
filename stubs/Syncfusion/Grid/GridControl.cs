// Stand-in for the Syncfusion Windows Forms grid (Syncfusion.Windows.Forms.Grid, a paid product not
// available here): GridControl, the grid the console derives its grids from, over the model and
// control in GridModel.cs / GridControlBase.cs. Written from the console's callers.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    // Row 0 holds the column headers and column 0 the row headers; data is 1-based.
    public class GridControl : GridControlBase
    {
        private GridRowColSizeIndexer colWidths;
        private GridRowColSizeIndexer rowHeights;
        private GridHideRowColsIndexer hideCols;
        private GridHideRowColsIndexer hideRows;
        private GridStyleInfoIndexer colStyles;
        private GridStyleInfoIndexer rowStyles;
        private GridData data;
        private GridRowsCollection rows;

        public GridControl()
        {
            colWidths = new GridRowColSizeIndexer(Model, true);
            rowHeights = new GridRowColSizeIndexer(Model, false);
            hideCols = new GridHideRowColsIndexer(Model, true);
            hideRows = new GridHideRowColsIndexer(Model, false);
            colStyles = new GridStyleInfoIndexer(Model, true);
            rowStyles = new GridStyleInfoIndexer(Model, false);
            data = new GridData(Model);
            rows = new GridRowsCollection(Model);
        }

        // The cell's live style: what is written to it stays.
        public GridStyleInfo this[int row, int col] { get { return Model.GetCell(row, col); } }

        // Body rows (without the header row); lowering it drops the rows below.
        public int RowCount
        {
            get { return Model.RowCount; }
            set { Model.SetRowCount(value); }
        }

        public int ColCount
        {
            get { return Model.ColCount; }
            set { Model.SetColCount(value); }
        }

        public GridRowColSizeIndexer ColWidths { get { return colWidths; } }
        public GridRowColSizeIndexer RowHeights { get { return rowHeights; } }
        public GridHideRowColsIndexer HideCols { get { return hideCols; } }
        public GridHideRowColsIndexer HideRows { get { return hideRows; } }
        public GridStyleInfoIndexer ColStyles { get { return colStyles; } }
        public GridStyleInfoIndexer RowStyles { get { return rowStyles; } }
        public GridBaseStylesMap BaseStylesMap { get { return Model.BaseStylesMap; } }
        public GridModelCoveredRanges CoveredRanges { get { return Model.CoveredRanges; } }
        public GridData Data { get { return data; } }
        public GridRowsCollection Rows { get { return rows; } }

        public int DefaultRowHeight
        {
            set
            {
                Model.DefaultRowHeight = value;
                Model.Changed();
            }
        }

        // Clears the values in range, and with clearStyle the cells' own styles too.
        public void ClearCells(GridRangeInfo range, bool clearStyle)
        {
            Model.ClearCells(range, clearStyle);
        }

        public new void ScrollCellInView(int row, int col)
        {
            base.ScrollCellInView(row, col);
        }

        public void EndEdit()
        {
            CurrentCell.EndEdit();
        }
    }
}
