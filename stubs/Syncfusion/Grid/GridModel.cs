// Stand-in for the Syncfusion Windows Forms grid (Syncfusion.Windows.Forms.Grid, a paid product not
// available here): the grid's store of rows, columns, cells, sizes, covered ranges and selections,
// written from the console's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Syncfusion.Windows.Forms.Grid
{
    // One grid row: its cells, row style, height and hidden flag move together when rows are sorted.
    internal class GridRowData
    {
        public Hashtable Cells = new Hashtable();   // col -> GridStyleInfo
        public GridStyleInfo RowStyle;
        public int Height = -1;                     // -1: the default row height
        public bool Hidden;
        public bool IsHeader;
    }

    public class GridModel
    {
        internal GridControlBase Grid;
        internal ArrayList RowList = new ArrayList();    // GridRowData; index 0 is the header row
        internal int ColCountValue;
        internal ArrayList ColWidthList = new ArrayList();   // int, -1: default width
        internal ArrayList ColHiddenList = new ArrayList();  // bool
        internal ArrayList ColStyleList = new ArrayList();   // GridStyleInfo or null
        internal int DefaultRowHeight = 20;
        internal int DefaultColWidth = 65;
        internal GridBaseStylesMap BaseStylesMap;
        private GridModelCoveredRanges coveredRanges;
        internal GridModelSelections Selections;

        internal GridModel(GridControlBase grid)
        {
            this.Grid = grid;
            BaseStylesMap = new GridBaseStylesMap(this);
            coveredRanges = new GridModelCoveredRanges(this);
            Selections = new GridModelSelections(this);
            GridRowData header = new GridRowData();
            header.IsHeader = true;
            RowList.Add(header);
            SetColCount(0);
        }

        public GridModelCoveredRanges CoveredRanges { get { return coveredRanges; } }

        public GridStyleInfo this[int row, int col] { get { return GetCell(row, col); } }

        // Fills the cells of range from a two-dimensional array, row by row.
        public void PopulateValues(GridRangeInfo range, object values)
        {
            // Values are stored only as text, converted with the current culture. The library
            // keeps each object as the cell's CellValue with its own type.
            Array array = values as Array;
            if (array == null || array.Rank != 2 || range.IsEmpty)
            {
                return;
            }
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            for (int r = range.Top; r <= range.Bottom && r - range.Top < rows; r++)
            {
                for (int c = range.Left; c <= range.Right && c - range.Left < cols; c++)
                {
                    object v = array.GetValue(r - range.Top, c - range.Left);
                    GetCell(r, c).Text = v == null ? null : Convert.ToString(v, CultureInfo.CurrentCulture);
                }
            }
        }

        #region store
        internal int RowCount { get { return RowList.Count - 1; } }

        internal void SetRowCount(int count)
        {
            if (count < 0)
            {
                count = 0;
            }
            int old = RowCount;
            if (count == old)
            {
                return;
            }
            while (RowList.Count - 1 < count)
            {
                RowList.Add(new GridRowData());
            }
            if (count < old)
            {
                RowList.RemoveRange(count + 1, old - count);
                RowsRemoved(count + 1);
            }
            Changed();
        }

        internal void RemoveRows(int from, int to)
        {
            from = Math.Max(from, 1);
            to = Math.Min(to, RowCount);
            if (from > to)
            {
                return;
            }
            RowList.RemoveRange(from, to - from + 1);
            RowsRemoved(from);
            Changed();
        }

        // Covered ranges and selections at or below a removed row no longer point at the same data.
        private void RowsRemoved(int from)
        {
            coveredRanges.Remove(GridRangeInfo.Rows(from, int.MaxValue - 1));
            Selections.ClearFrom(from);
            Grid.RowsRemoved(from);
        }

        internal int ColCount { get { return ColCountValue; } }

        internal void SetColCount(int count)
        {
            if (count < 0)
            {
                count = 0;
            }
            while (ColWidthList.Count < count + 1)
            {
                ColWidthList.Add(-1);
                ColHiddenList.Add(false);
                ColStyleList.Add(null);
            }
            if (ColWidthList.Count > count + 1)
            {
                int n = ColWidthList.Count - (count + 1);
                ColWidthList.RemoveRange(count + 1, n);
                ColHiddenList.RemoveRange(count + 1, n);
                ColStyleList.RemoveRange(count + 1, n);
                foreach (GridRowData row in RowList)
                {
                    ArrayList keys = new ArrayList(row.Cells.Keys);
                    foreach (int c in keys)
                    {
                        if (c > count)
                        {
                            row.Cells.Remove(c);
                        }
                    }
                }
            }
            ColCountValue = count;
            Changed();
        }

        // The live style of a cell; outside the grid a loose style whose values go nowhere.
        internal GridStyleInfo GetCell(int row, int col)
        {
            if (row < 0 || row > RowCount || col < 0 || col > ColCount)
            {
                return new GridStyleInfo(GridStyleKind.Detached, null);
            }
            GridRowData data = (GridRowData)RowList[row];
            GridStyleInfo cell = (GridStyleInfo)data.Cells[col];
            if (cell == null)
            {
                cell = new GridStyleInfo(GridStyleKind.Cell, this);
                cell.RowData = data;
                cell.ColIndex = col;
                data.Cells[col] = cell;
            }
            return cell;
        }

        internal GridStyleInfo FindColStyle(int col)
        {
            return col >= 0 && col < ColStyleList.Count ? (GridStyleInfo)ColStyleList[col] : null;
        }

        internal GridStyleInfo GetColStyle(int col)
        {
            if (col < 0 || col > ColCount)
            {
                return new GridStyleInfo(GridStyleKind.Detached, null);
            }
            GridStyleInfo style = (GridStyleInfo)ColStyleList[col];
            if (style == null)
            {
                style = new GridStyleInfo(GridStyleKind.Col, this);
                style.ColIndex = col;
                ColStyleList[col] = style;
            }
            return style;
        }

        internal GridStyleInfo GetRowStyle(int row)
        {
            if (row < 0 || row > RowCount)
            {
                return new GridStyleInfo(GridStyleKind.Detached, null);
            }
            GridRowData data = (GridRowData)RowList[row];
            if (data.RowStyle == null)
            {
                data.RowStyle = new GridStyleInfo(GridStyleKind.Row, this);
                data.RowStyle.RowData = data;
            }
            return data.RowStyle;
        }

        internal GridStyleInfo BaseStyleFor(bool header)
        {
            return BaseStylesMap[header ? "Header" : "Standard"].StyleInfo;
        }

        internal bool IsRowHidden(int row)
        {
            return row >= 0 && row <= RowCount && ((GridRowData)RowList[row]).Hidden;
        }

        internal bool IsColHidden(int col)
        {
            return col >= 0 && col <= ColCount && (bool)ColHiddenList[col];
        }

        // Sizes as laid out: 0 for hidden rows and columns.
        internal int RowHeight(int row)
        {
            if (row < 0 || row > RowCount)
            {
                return 0;
            }
            GridRowData data = (GridRowData)RowList[row];
            if (data.Hidden)
            {
                return 0;
            }
            return data.Height < 0 ? DefaultRowHeight : data.Height;
        }

        internal int ColWidth(int col)
        {
            if (col < 0 || col > ColCount || (bool)ColHiddenList[col])
            {
                return 0;
            }
            int w = (int)ColWidthList[col];
            return w < 0 ? DefaultColWidth : w;
        }

        internal void ClearCells(GridRangeInfo range, bool clearStyle)
        {
            for (int r = 0; r <= RowCount; r++)
            {
                GridRowData data = (GridRowData)RowList[r];
                ArrayList keys = new ArrayList(data.Cells.Keys);
                foreach (int c in keys)
                {
                    if (range.Contains(r, c))
                    {
                        if (clearStyle)
                        {
                            data.Cells.Remove(c);
                        }
                        else
                        {
                            ((GridStyleInfo)data.Cells[c]).Reset("Text");
                        }
                    }
                }
            }
            Changed();
        }

        // Orders the body rows by the text of one column; numbers by value when the column's
        // CellValueType is numeric. Equal keys keep their order.
        internal void SortByColumn(int col, ListSortDirection direction)
        {
            int n = RowCount;
            if (n < 2 || col < 0 || col > ColCount)
            {
                return;
            }
            Type valueType = GetColStyle(col).CellValueType;
            bool numeric = valueType == typeof(int) || valueType == typeof(float) || valueType == typeof(double)
                || valueType == typeof(long) || valueType == typeof(decimal) || valueType == typeof(short);
            SortKey[] keys = new SortKey[n];
            for (int i = 0; i < n; i++)
            {
                GridRowData data = (GridRowData)RowList[i + 1];
                SortKey key = new SortKey();
                key.Row = data;
                key.Position = i;
                GridStyleInfo cell = (GridStyleInfo)data.Cells[col];
                key.Text = cell == null ? "" : cell.Text;
                if (numeric)
                {
                    key.HasNumber = double.TryParse(key.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out key.Number)
                        || double.TryParse(key.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out key.Number);
                }
                keys[i] = key;
            }
            Array.Sort(keys, new SortKeyComparer(numeric, direction == ListSortDirection.Descending));
            for (int i = 0; i < n; i++)
            {
                RowList[i + 1] = keys[i].Row;
            }
            Changed();
        }

        private class SortKey
        {
            public GridRowData Row;
            public int Position;
            public string Text;
            public bool HasNumber;
            public double Number;
        }

        private class SortKeyComparer : IComparer
        {
            private bool numeric;
            private bool descending;

            public SortKeyComparer(bool numeric, bool descending)
            {
                this.numeric = numeric;
                this.descending = descending;
            }

            public int Compare(object x, object y)
            {
                SortKey a = (SortKey)x;
                SortKey b = (SortKey)y;
                int result;
                if (numeric && (a.HasNumber || b.HasNumber))
                {
                    // Cells that are not numbers (blank ones too) come before every number.
                    if (a.HasNumber != b.HasNumber)
                    {
                        result = a.HasNumber ? 1 : -1;
                    }
                    else
                    {
                        result = a.Number.CompareTo(b.Number);
                    }
                }
                else
                {
                    result = string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
                }
                if (descending)
                {
                    result = -result;
                }
                return result != 0 ? result : a.Position.CompareTo(b.Position);
            }
        }

        internal void Changed()
        {
            if (Grid != null)
            {
                Grid.ModelChanged();
            }
        }
        #endregion
    }

    public class GridModelCoveredRanges : IEnumerable
    {
        private GridModel model;
        private ArrayList ranges = new ArrayList();

        internal GridModelCoveredRanges(GridModel model)
        {
            this.model = model;
        }

        public IEnumerator GetEnumerator() { return ranges.GetEnumerator(); }

        public void Add(GridRangeInfo range)
        {
            ranges.Add(range);
            model.Changed();
        }

        // Removes every covered range that overlaps range (a column range clears that column).
        public void Remove(GridRangeInfo range)
        {
            for (int i = ranges.Count - 1; i >= 0; i--)
            {
                if (((GridRangeInfo)ranges[i]).IntersectsWith(range))
                {
                    ranges.RemoveAt(i);
                }
            }
            model.Changed();
        }

        public bool Find(int row, int col, out GridRangeInfo range)
        {
            foreach (GridRangeInfo r in ranges)
            {
                if (r.Contains(row, col))
                {
                    range = r;
                    return true;
                }
            }
            range = GridRangeInfo.Empty;
            return false;
        }
    }

    // ColWidths / RowHeights.
    public class GridRowColSizeIndexer
    {
        private GridModel model;
        private bool cols;

        internal GridRowColSizeIndexer(GridModel model, bool cols)
        {
            this.model = model;
            this.cols = cols;
        }

        // 0 for a hidden row or column.
        public int this[int index]
        {
            get { return cols ? model.ColWidth(index) : model.RowHeight(index); }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                if (cols)
                {
                    if (index >= 0 && index <= model.ColCount)
                    {
                        model.ColWidthList[index] = value;
                        model.Changed();
                    }
                }
                else if (index >= 0 && index <= model.RowCount)
                {
                    ((GridRowData)model.RowList[index]).Height = value;
                    model.Changed();
                }
            }
        }

        public int GetTotal(int from, int to)
        {
            int total = 0;
            for (int i = from; i <= to; i++)
            {
                total += this[i];
            }
            return total;
        }

        // Widens (or narrows) the columns of range to their widest text.
        public void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options)
        {
            // This stub fits only column widths and reads only the IncludeHeaders flag of options.
            // In the library, RowHeights.ResizeToFit also fits row heights.
            if (range.IsEmpty || !cols)
            {
                return;
            }
            model.Grid.ResizeColumnsToFit(range, (options & GridResizeToFitOptions.IncludeHeaders) != 0);
        }
    }

    // HideRows / HideCols.
    public class GridHideRowColsIndexer
    {
        private GridModel model;
        private bool cols;

        internal GridHideRowColsIndexer(GridModel model, bool cols)
        {
            this.model = model;
            this.cols = cols;
        }

        public bool this[int index]
        {
            get { return cols ? model.IsColHidden(index) : model.IsRowHidden(index); }
            set
            {
                if (cols)
                {
                    if (index >= 0 && index <= model.ColCount)
                    {
                        model.ColHiddenList[index] = value;
                        model.Changed();
                    }
                }
                else if (index >= 0 && index <= model.RowCount)
                {
                    ((GridRowData)model.RowList[index]).Hidden = value;
                    model.Changed();
                }
            }
        }
    }

    // ColStyles / RowStyles.
    public class GridStyleInfoIndexer
    {
        private GridModel model;
        private bool cols;

        internal GridStyleInfoIndexer(GridModel model, bool cols)
        {
            this.model = model;
            this.cols = cols;
        }

        public GridStyleInfo this[int index]
        {
            get { return cols ? model.GetColStyle(index) : model.GetRowStyle(index); }
        }
    }

    public class GridRowsCollection
    {
        private GridModel model;

        internal GridRowsCollection(GridModel model)
        {
            this.model = model;
        }

        public void RemoveRange(int from, int to)
        {
            model.RemoveRows(from, to);
        }
    }

    public class GridData
    {
        private GridModel model;

        internal GridData(GridModel model)
        {
            this.model = model;
        }

        public int RowCount { get { return model.RowCount; } }
        public int ColCount { get { return model.ColCount; } }

        public void SortByColumn(int col, ListSortDirection direction)
        {
            model.SortByColumn(col, direction);
        }
    }

    // The selected ranges; each change raises the grid's SelectionChanged.
    public class GridModelSelections
    {
        private GridModel model;
        private GridRangeInfoList ranges = new GridRangeInfoList();

        internal GridModelSelections(GridModel model)
        {
            this.model = model;
        }

        public int Count { get { return ranges.Count; } }

        public GridRangeInfoList Ranges { get { return ranges; } }

        // The whole-row ranges among the selections.
        public GridRangeInfoList GetSelectedRows(bool bRangeRowsOnly, bool bRangeTable)
        {
            GridRangeInfoList rows = new GridRangeInfoList();
            foreach (GridRangeInfo r in ranges)
            {
                if (r.IsRows)
                {
                    rows.Add(r);
                }
                else if (!bRangeRowsOnly && !r.IsEmpty)
                {
                    rows.Add(GridRangeInfo.Rows(r.Top, r.Bottom));
                }
            }
            return rows;
        }

        public void Add(GridRangeInfo range)
        {
            ranges.Add(range);
            model.Grid.RaiseSelectionChanged(range);
        }

        public void Clear()
        {
            if (ranges.Count == 0)
            {
                return;
            }
            GridRangeInfo cleared = Bounding();
            ranges.Clear();
            model.Grid.RaiseSelectionChanged(cleared);
        }

        #region mouse and keyboard selection
        // One row alone.
        internal void SelectOnly(GridRangeInfo range)
        {
            ranges.Clear();
            ranges.Add(range);
            model.Grid.RaiseSelectionChanged(range);
        }

        // Ctrl+click: takes a selected row out of its range, or adds it.
        internal void ToggleRow(int row)
        {
            for (int i = 0; i < ranges.Count; i++)
            {
                GridRangeInfo r = ranges[i];
                if (r.IsRows && row >= r.Top && row <= r.Bottom)
                {
                    ranges.RemoveAt(i);
                    if (row < r.Bottom)
                    {
                        ranges.Insert(i, GridRangeInfo.Rows(row + 1, r.Bottom));
                    }
                    if (row > r.Top)
                    {
                        ranges.Insert(i, GridRangeInfo.Rows(r.Top, row - 1));
                    }
                    model.Grid.RaiseSelectionChanged(GridRangeInfo.Row(row));
                    return;
                }
            }
            Add(GridRangeInfo.Row(row));
        }

        internal bool ContainsRow(int row)
        {
            return ranges.AnyRangeContains(GridRangeInfo.Row(row));
        }

        // Drops selections that reach rows at or below from (they were removed).
        internal void ClearFrom(int from)
        {
            bool changed = false;
            for (int i = ranges.Count - 1; i >= 0; i--)
            {
                if (ranges[i].Bottom >= from)
                {
                    ranges.RemoveAt(i);
                    changed = true;
                }
            }
            if (changed)
            {
                model.Grid.RaiseSelectionChanged(GridRangeInfo.Rows(from, from));
            }
        }

        private GridRangeInfo Bounding()
        {
            int top = int.MaxValue;
            int bottom = -1;
            foreach (GridRangeInfo r in ranges)
            {
                top = Math.Min(top, r.Top);
                bottom = Math.Max(bottom, r.Bottom);
            }
            return GridRangeInfo.Rows(top, bottom);
        }
        #endregion
    }
}
