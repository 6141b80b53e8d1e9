// Stand-in for the Syncfusion Windows Forms grid (Syncfusion.Windows.Forms.Grid, a paid product not
// available here): the enums, delegates and event arguments the console uses, written from its callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>
    /// Enums, delegates and event-argument classes for grid events: cell clicks, cell button
    /// clicks, current-cell moves and activation, selection changes, per-paint style preparation,
    /// column resizing and custom cell drawing. Every class except the selection and style ones
    /// derives from CancelEventArgs, so a handler can set Cancel for the code raising the event to
    /// read. Each class takes its values through an internal constructor and exposes them through
    /// read-only properties, except where a field or ColIndex setter is internal or writable.
    /// </summary>
    [Flags]
    public enum GridSelectionFlags
    {
        None = 0, Row = 1, Column = 2, Table = 4, Cell = 8, Multiple = 16, Shift = 32, Keyboard = 64, AlphaBlend = 128, Any = 255
    }

    public enum GridVerticalAlignment { Top, Middle }
    public enum GridBorderStyle { Flat }
    public enum GridBorderWeight { Thin }

    [Flags]
    public enum GridResizeToFitOptions { IncludeHeaders = 1, ResizeCoveredCells = 2 }

    public enum GridResizeCellsReason { ByDoubleClick, MouseMove }
    public enum GridDropDownStyle { Exclusive }

    public class GridCellClickEventArgs : CancelEventArgs
    {
        private int rowIndex;
        private int colIndex;
        private MouseEventArgs mouseEventArgs;

        internal GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs mouseEventArgs)
        {
            this.rowIndex = rowIndex;
            this.colIndex = colIndex;
            this.mouseEventArgs = mouseEventArgs;
        }

        public int RowIndex { get { return rowIndex; } }
        public int ColIndex { get { return colIndex; } }
        public MouseEventArgs MouseEventArgs { get { return mouseEventArgs; } }
    }
    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    public class GridCellButtonClickedEventArgs : CancelEventArgs
    {
        private int rowIndex;
        private int colIndex;

        internal GridCellButtonClickedEventArgs(int rowIndex, int colIndex)
        {
            this.rowIndex = rowIndex;
            this.colIndex = colIndex;
        }

        public int RowIndex { get { return rowIndex; } }
        public int ColIndex { get { return colIndex; } }
    }
    public delegate void GridCellButtonClickedEventHandler(object sender, GridCellButtonClickedEventArgs e);

    // Handlers may redirect the move or the activation to another column (the console pins it to 0).
    public class GridCurrentCellMovingEventArgs : CancelEventArgs
    {
        internal int RowIndex;
        private int colIndex;

        internal GridCurrentCellMovingEventArgs(int rowIndex, int colIndex)
        {
            this.RowIndex = rowIndex;
            this.colIndex = colIndex;
        }

        public int ColIndex { get { return colIndex; } set { colIndex = value; } }
    }
    public delegate void GridCurrentCellMovingEventHandler(object sender, GridCurrentCellMovingEventArgs e);

    public class GridCurrentCellActivatingEventArgs : CancelEventArgs
    {
        internal int RowIndex;
        private int colIndex;

        internal GridCurrentCellActivatingEventArgs(int rowIndex, int colIndex)
        {
            this.RowIndex = rowIndex;
            this.colIndex = colIndex;
        }

        public int ColIndex { get { return colIndex; } set { colIndex = value; } }
    }
    public delegate void GridCurrentCellActivatingEventHandler(object sender, GridCurrentCellActivatingEventArgs e);

    public class GridSelectionChangedEventArgs : EventArgs
    {
        private GridRangeInfo range;

        internal GridSelectionChangedEventArgs(GridRangeInfo range)
        {
            this.range = range;
        }

        public GridRangeInfo Range { get { return range; } }
    }
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    // Style is a copy of the cell's style made for this paint only; changes to it are not kept.
    public class GridPrepareViewStyleInfoEventArgs : EventArgs
    {
        private int rowIndex;
        private int colIndex;
        private GridStyleInfo style;

        internal GridPrepareViewStyleInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
        {
            this.rowIndex = rowIndex;
            this.colIndex = colIndex;
            this.style = style;
        }

        public int RowIndex { get { return rowIndex; } }
        public int ColIndex { get { return colIndex; } }
        public GridStyleInfo Style { get { return style; } }
    }
    public delegate void GridPrepareViewStyleInfoEventHandler(object sender, GridPrepareViewStyleInfoEventArgs e);

    public class GridResizingColumnsEventArgs : CancelEventArgs
    {
        private GridRangeInfo columns;
        private GridResizeCellsReason reason;

        internal GridResizingColumnsEventArgs(GridRangeInfo columns, GridResizeCellsReason reason)
        {
            this.columns = columns;
            this.reason = reason;
        }

        public GridRangeInfo Columns { get { return columns; } }
        public GridResizeCellsReason Reason { get { return reason; } }
    }
    public delegate void GridResizingColumnsEventHandler(object sender, GridResizingColumnsEventArgs e);

    // Cancel = true keeps the grid from drawing the cell itself.
    public class GridDrawCellEventArgs : CancelEventArgs
    {
        private int rowIndex;
        private int colIndex;
        private Rectangle bounds;
        private Graphics graphics;
        internal GridStyleInfo Style;

        internal GridDrawCellEventArgs(int rowIndex, int colIndex, Rectangle bounds, Graphics graphics, GridStyleInfo style)
        {
            this.rowIndex = rowIndex;
            this.colIndex = colIndex;
            this.bounds = bounds;
            this.graphics = graphics;
            this.Style = style;
        }

        public int RowIndex { get { return rowIndex; } }
        public int ColIndex { get { return colIndex; } }
        public Rectangle Bounds { get { return bounds; } }
        public Graphics Graphics { get { return graphics; } }
    }
}
