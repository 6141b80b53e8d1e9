// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here): the
// types and members the console uses, written on plain System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;


namespace Syncfusion.Windows.Forms.Grid
{
    [Flags] public enum GridSelectionFlags { None = 0, Row = 1, Column = 2, Table = 4, Cell = 8, Multiple = 16, Shift = 32, Keyboard = 64, AlphaBlend = 128, Any = 255 }
    public enum GridVerticalAlignment { Top, Middle }
    public enum GridBorderStyle { Flat }
    public enum GridBorderWeight { Thin }
    [Flags] public enum GridResizeToFitOptions { IncludeHeaders = 1, ResizeCoveredCells = 2 }
    public enum GridResizeCellsReason { ByDoubleClick }
    public enum GridDropDownStyle { Exclusive }

    public class GridBorder
    {
        public GridBorder(GridBorderStyle style, Color color, GridBorderWeight weight) { }
        public Color Color { get { throw null; } }
        public int Width { get { throw null; } }
    }
    public class GridBordersInfo { public GridBorder Right { get; set; } public GridBorder Bottom { get; set; } }   // (helper)
    public class GridMarginsInfo { public int Left { get; set; } public int Right { get; set; } }                    // (helper)
    public class GridFontInfo { public Font GdipFont { get { throw null; } } public float Size { get { throw null; } } } // (helper)

    public class GridStyleInfo
    {
        public string Text { get; set; }
        public object Tag { get; set; }
        public bool HasTag { get { throw null; } }
        public string CellType { get; set; }              // "Static", "TextBox", "ComboBox", "OriginalTextBox"
        public Type CellValueType { get; set; }            // typeof(int) / typeof(float): numeric sort
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public GridBordersInfo Borders { get { throw null; } }
        public GridMarginsInfo TextMargins { get { throw null; } }
        public GridFontInfo Font { get { throw null; } }
        public bool AutoSize { set { } }
        public bool ExclusiveChoiceList { set { } }
        public ImageList ImageList { set { } }
        public bool Themed { set { } }
        public StringTrimming Trimming { set { } }
        public GridVerticalAlignment VerticalAlignment { set { } }
        public bool WrapText { set { } }
        public StringCollection ChoiceList { set { } }
        public object DataSource { set { } }
        public bool ReadOnly { set { } }
        public GridDropDownStyle DropDownStyle { set { } }
        public char PasswordChar { set { } }
    }
    public class GridBaseStyle { public GridStyleInfo StyleInfo { get { throw null; } } }                           // (helper)
    public class GridBaseStylesMap { public GridBaseStyle this[string name] { get { throw null; } } }              // (helper) "Standard", "Header"

    public class GridRangeInfo
    {
        public static GridRangeInfo Cell(int row, int col) { throw null; }
        public static GridRangeInfo Cells(int top, int left, int bottom, int right) { throw null; }
        public static GridRangeInfo Row(int row) { throw null; }
        public static GridRangeInfo Rows(int top, int bottom) { throw null; }
        public static GridRangeInfo Col(int col) { throw null; }
        public int Top { get { throw null; } }
        public int Bottom { get { throw null; } }
        public int Left { get { throw null; } }
        public GridRangeInfo IntersectRange(GridRangeInfo other) { throw null; }
        public void GetFirstCell(out int row, out int col) { throw null; }
    }
    public class GridRangeInfoList : IEnumerable
    {
        public IEnumerator GetEnumerator() { throw null; }                 // foreach (GridRangeInfo r in list)
        public GridRangeInfo this[int index] { get { throw null; } }
        public GridRangeInfo ActiveRange { get { throw null; } }
        public bool AnyRangeIntersects(GridRangeInfo range) { throw null; }
        public bool AnyRangeContains(GridRangeInfo range) { throw null; }
    }
    public class GridModelCoveredRanges : IEnumerable                       // (helper)
    {
        public IEnumerator GetEnumerator() { throw null; }                 // foreach (object range in ...)
        public void Add(GridRangeInfo range) { }
        public void Remove(GridRangeInfo range) { }                         // called with GridRangeInfo.Col(c)
        public bool Find(int row, int col, out GridRangeInfo range) { throw null; }
    }
    public class GridModelSelections                                        // (helper)
    {
        public int Count { get { throw null; } }
        public GridRangeInfoList Ranges { get { throw null; } }
        public GridRangeInfoList GetSelectedRows(bool bRangeRowsOnly, bool bRangeTable) { throw null; }
        public void Add(GridRangeInfo range) { }
        public void Clear() { }
    }
    public class GridRowColSizeIndexer                                      // (helper) ColWidths / RowHeights
    {
        public int this[int index] { get { throw null; } set { } }        // must be int (boxed/unboxed as int by the printer)
        public int GetTotal(int from, int to) { throw null; }
        public void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options) { }
    }
    public class GridHideRowColsIndexer { public bool this[int index] { get { throw null; } set { } } }          // (helper)
    public class GridStyleInfoIndexer { public GridStyleInfo this[int index] { get { throw null; } } }           // (helper) ColStyles / RowStyles
    public class GridRowsCollection { public void RemoveRange(int from, int to) { } }                          // (helper)
    public class GridData                                                                                      // (helper)
    {
        public int RowCount { get { throw null; } }
        public int ColCount { get { throw null; } }
        public void SortByColumn(int col, ListSortDirection direction) { }
    }
    public class GridViewLayout                                                                                // (helper)
    {
        public GridRangeInfo VisibleCellsRange { get { throw null; } }
        public Point RowColToPoint(int row, int col) { throw null; }
    }
    public class GridCellRenderersCollection { public GridCellRendererBase this[string cellType] { get { throw null; } } } // (helper)
    public class GridScrollBar { public int Value { get { throw null; } } }                                   // (helper) HScrollBar
    public class GridCurrentCell                                                                               // (helper)
    {
        public int RowIndex { get { throw null; } }
        public int ColIndex { get { throw null; } }
        public bool IsEditing { get { throw null; } }
        public GridCellRendererBase Renderer { get { throw null; } }
        public void MoveTo(int row, int col) { }
        public void Activate(int row, int col) { }
        public void BeginEdit() { }
        public void BeginEdit(bool focusCellControl) { }
        public void EndEdit() { }
        public void CancelEdit() { }
    }

    public class GridModel
    {
        public GridModelCoveredRanges CoveredRanges { get { throw null; } }
        public GridStyleInfo this[int row, int col] { get { throw null; } }
        public void PopulateValues(GridRangeInfo range, object values) { }  // values: string[,]
    }

    public class GridControlBase : Control
    {
        public GridControlBase() { }                                         // new GridControlBase() in dead code
        public GridModel Model { get { throw null; } }
        public GridModelSelections Selections { get { throw null; } }
        public GridCurrentCell CurrentCell { get { throw null; } }
        public GridViewLayout ViewLayout { get { throw null; } }
        public GridCellRenderersCollection CellRenderers { get { throw null; } }
        public GridScrollBar HScrollBar { get { throw null; } }
        public GridSelectionFlags AllowSelection { get; set; }
        public SelectionMode ListBoxSelectionMode { get; set; }
        public Color AlphaBlendSelectionColor { set { } }
        public BorderStyle BorderStyle { set { } }
        public bool ThemesEnabled { set { } }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void RefreshRange(GridRangeInfo range) { }
        protected virtual void OnDrawCell(GridDrawCellEventArgs e) { }
        protected virtual void OnDeactivated(EventArgs e) { }
        public event GridCellClickEventHandler CellClick;
        public event GridCellClickEventHandler CellDoubleClick;
        public event GridCellButtonClickedEventHandler CellButtonClicked;
        public event GridSelectionChangedEventHandler SelectionChanged;
        public event GridPrepareViewStyleInfoEventHandler PrepareViewStyleInfo;
        public event GridResizingColumnsEventHandler ResizingColumns;
        public event GridCurrentCellActivatingEventHandler CurrentCellActivating;
        public event GridCurrentCellMovingEventHandler CurrentCellMoving;
        public event KeyEventHandler CurrentCellKeyDown;
        public event CancelEventHandler CurrentCellStartEditing;
        public event CancelEventHandler CurrentCellValidating;
        public event EventHandler CurrentCellEditingComplete;
    }
    public class GridControl : GridControlBase
    {
        public GridControl() { }
        public GridStyleInfo this[int row, int col] { get { throw null; } }
        public int RowCount { get; set; }
        public int ColCount { get; set; }
        public GridRowColSizeIndexer ColWidths { get { throw null; } }
        public GridRowColSizeIndexer RowHeights { get { throw null; } }
        public GridHideRowColsIndexer HideCols { get { throw null; } }
        public GridHideRowColsIndexer HideRows { get { throw null; } }
        public GridStyleInfoIndexer ColStyles { get { throw null; } }
        public GridStyleInfoIndexer RowStyles { get { throw null; } }
        public GridBaseStylesMap BaseStylesMap { get { throw null; } }
        public GridModelCoveredRanges CoveredRanges { get { throw null; } }  // same object as Model.CoveredRanges
        public GridData Data { get { throw null; } }
        public GridRowsCollection Rows { get { throw null; } }
        public int DefaultRowHeight { set { } }
        public void ClearCells(GridRangeInfo range, bool clearStyle) { }
        public void ScrollCellInView(int row, int col) { }
        public void EndEdit() { }
    }

    // Cell model / renderer hierarchy (live: Renderer.ControlText, GetCellLayout; the rest only from dead code).
    public class GridCellModelBase
    {
        protected GridCellModelBase(SerializationInfo info, StreamingContext context) { }
        protected GridCellModelBase(GridModel grid) { }
        public virtual GridCellRendererBase CreateRenderer(GridControlBase control) { throw null; }
    }
    public class GridCellRendererBase
    {
        public GridCellRendererBase(GridControlBase grid, GridCellModelBase cellModel) { }
        public GridCellModelBase Model { get { throw null; } }
        public string ControlText { get { throw null; } }
        public GridCellLayout GetCellLayout(int rowIndex, int colIndex, GridStyleInfo style) { throw null; }
        protected virtual void OnInitialize(int rowIndex, int colIndex) { }
    }
    public class GridCellLayout { public Rectangle TextRectangle { get { throw null; } } public Rectangle ClientRectangle { get { throw null; } } }
    public class GridDropDownGridCellModel : GridCellModelBase
    {
        protected GridDropDownGridCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public GridDropDownGridCellModel(GridModel grid) : base(grid) { }
    }
    public class GridDropDownContainer : Control { public bool IgnoreDialogKey { set { } } }               // (helper)
    public class GridCellComboBoxButton { public GridCellComboBoxButton(GridCellRendererBase renderer) { } }
    public class GridDropDownGridCellRenderer : GridCellRendererBase
    {
        public GridDropDownGridCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }
        public bool DisableTextBox { set { } }
        public GridCellComboBoxButton DropDownButton { set { } }
        public GridDropDownContainer DropDownContainer { get { throw null; } }
        protected virtual void InitializeDropDownContainer() { }
        protected virtual Control CreateInnerControl(out GridControlBase grid) { throw null; }
    }

    // Event args and delegates (handlers read/write only the members listed).
    public class GridCellClickEventArgs : CancelEventArgs { public int RowIndex { get { throw null; } } public int ColIndex { get { throw null; } } public MouseEventArgs MouseEventArgs { get { throw null; } } }
    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);
    public class GridCellButtonClickedEventArgs : CancelEventArgs { public int RowIndex { get { throw null; } } public int ColIndex { get { throw null; } } }
    public delegate void GridCellButtonClickedEventHandler(object sender, GridCellButtonClickedEventArgs e);
    public class GridCurrentCellMovingEventArgs : CancelEventArgs { public int ColIndex { get; set; } }
    public delegate void GridCurrentCellMovingEventHandler(object sender, GridCurrentCellMovingEventArgs e);
    public class GridCurrentCellActivatingEventArgs : CancelEventArgs { public int ColIndex { get; set; } }
    public delegate void GridCurrentCellActivatingEventHandler(object sender, GridCurrentCellActivatingEventArgs e);
    public class GridSelectionChangedEventArgs : EventArgs { public GridRangeInfo Range { get { throw null; } } }
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
    public class GridPrepareViewStyleInfoEventArgs : EventArgs { public int RowIndex { get { throw null; } } public int ColIndex { get { throw null; } } public GridStyleInfo Style { get { throw null; } } }
    public delegate void GridPrepareViewStyleInfoEventHandler(object sender, GridPrepareViewStyleInfoEventArgs e);
    public class GridResizingColumnsEventArgs : CancelEventArgs { public GridRangeInfo Columns { get { throw null; } } public GridResizeCellsReason Reason { get { throw null; } } }
    public delegate void GridResizingColumnsEventHandler(object sender, GridResizingColumnsEventArgs e);
    public class GridDrawCellEventArgs : CancelEventArgs { public int RowIndex { get { throw null; } } public int ColIndex { get { throw null; } } public Rectangle Bounds { get { throw null; } } public Graphics Graphics { get { throw null; } } }
}
