// Stand-in for the Syncfusion Windows Forms grid (Syncfusion.Windows.Forms.Grid, a paid product not
// available here): the current cell, cell renderers and layout, and the cell model / drop-down
// bases the console derives from (those only need to compile: their subclasses are never created).
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    // The current cell; editing happens in the grid's in-place editor.
    public class GridCurrentCell
    {
        private GridControlBase grid;
        internal int Row = -1;
        internal int Col = -1;

        internal GridCurrentCell(GridControlBase grid)
        {
            this.grid = grid;
        }

        public int RowIndex { get { return Row; } }
        public int ColIndex { get { return Col; } }
        public bool IsEditing { get { return grid.IsEditing; } }

        public GridCellRendererBase Renderer
        {
            get { return grid.CellRenderers[grid.Model[Row, Col].CellType]; }
        }

        public void MoveTo(int row, int col)
        {
            grid.MoveCurrentCell(row, col);
        }

        public void Activate(int row, int col)
        {
            grid.MoveCurrentCell(row, col);
        }

        public void BeginEdit()
        {
            grid.BeginEdit(false);
        }

        public void BeginEdit(bool focusCellControl)
        {
            grid.BeginEdit(focusCellControl);
        }

        public void EndEdit()
        {
            grid.EndEdit();
        }

        public void CancelEdit()
        {
            grid.CancelEdit();
        }
    }

    public class GridCellLayout
    {
        private Rectangle textRectangle;
        private Rectangle clientRectangle;

        internal GridCellLayout(Rectangle clientRectangle, Rectangle textRectangle)
        {
            this.clientRectangle = clientRectangle;
            this.textRectangle = textRectangle;
        }

        public Rectangle TextRectangle { get { return textRectangle; } }
        public Rectangle ClientRectangle { get { return clientRectangle; } }
    }

    public class GridCellModelBase
    {
        protected GridCellModelBase(SerializationInfo info, StreamingContext context) { }
        protected GridCellModelBase(GridModel grid) { }

        public virtual GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new GridCellRendererBase(control, this);
        }
    }

    public class GridCellRendererBase
    {
        private GridControlBase grid;
        private GridCellModelBase model;

        public GridCellRendererBase(GridControlBase grid, GridCellModelBase cellModel)
        {
            this.grid = grid;
            this.model = cellModel;
        }

        public GridCellModelBase Model { get { return model; } }

        // The text in the editor while the current cell is edited, else the current cell's text.
        public string ControlText
        {
            get { return grid.CurrentCellControlText; }
        }

        // Where a cell sits on the grid, in client coordinates, and its area for text (inside the
        // style's text margins).
        public GridCellLayout GetCellLayout(int rowIndex, int colIndex, GridStyleInfo style)
        {
            Rectangle client = grid.GetCellBounds(rowIndex, colIndex);
            Rectangle text = client;
            text.X += style.TextMargins.Left;
            // Only the left and right text margins narrow the text area here; the top and bottom
            // margins are ignored, while Syncfusion insets for them too.
            text.Width = Math.Max(0, text.Width - style.TextMargins.Left - style.TextMargins.Right);
            return new GridCellLayout(client, text);
        }

        protected virtual void OnInitialize(int rowIndex, int colIndex) { }
    }

    public class GridCellRenderersCollection
    {
        private GridControlBase grid;
        private Hashtable renderers = new Hashtable();

        internal GridCellRenderersCollection(GridControlBase grid)
        {
            this.grid = grid;
        }

        public GridCellRendererBase this[string cellType]
        {
            get
            {
                string key = cellType == null ? "" : cellType;
                GridCellRendererBase r = (GridCellRendererBase)renderers[key];
                if (r == null)
                {
                    r = new GridCellRendererBase(grid, null);
                    renderers[key] = r;
                }
                return r;
            }
        }
    }

    public class GridDropDownGridCellModel : GridCellModelBase
    {
        protected GridDropDownGridCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public GridDropDownGridCellModel(GridModel grid) : base(grid) { }
    }

    public class GridDropDownContainer : Control
    {
        public bool IgnoreDialogKey { set { } }
    }

    public class GridCellComboBoxButton
    {
        public GridCellComboBoxButton(GridCellRendererBase renderer) { }
    }

    public class GridDropDownGridCellRenderer : GridCellRendererBase
    {
        private GridDropDownContainer dropDownContainer;

        public GridDropDownGridCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }

        /// <summary>
        /// The value is ignored here, while in Syncfusion setting it stops typing into the cell's
        /// text box.
        /// </summary>
        public bool DisableTextBox { set { } }
        public GridCellComboBoxButton DropDownButton { set { } }

        public GridDropDownContainer DropDownContainer
        {
            get
            {
                if (dropDownContainer == null)
                {
                    dropDownContainer = new GridDropDownContainer();
                }
                return dropDownContainer;
            }
        }

        protected virtual void InitializeDropDownContainer() { }

        protected virtual Control CreateInnerControl(out GridControlBase grid)
        {
            grid = null;
            return null;
        }
    }
}
