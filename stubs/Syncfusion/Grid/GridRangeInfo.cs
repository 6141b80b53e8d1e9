// Stand-in for the Syncfusion Windows Forms grid (Syncfusion.Windows.Forms.Grid, a paid product not
// available here): cell, row and column ranges and lists of them, written from the console's callers.
using System;
using System.Collections;

namespace Syncfusion.Windows.Forms.Grid
{
    internal enum GridRangeKind { Empty, Cells, Rows, Cols, Table }

    // An immutable range. Row ranges span every column, column ranges every row.
    public class GridRangeInfo
    {
        private GridRangeKind kind;
        private int top;
        private int left;
        private int bottom;
        private int right;

        private GridRangeInfo(GridRangeKind kind, int top, int left, int bottom, int right)
        {
            this.kind = kind;
            this.top = Math.Min(top, bottom);
            this.bottom = Math.Max(top, bottom);
            this.left = Math.Min(left, right);
            this.right = Math.Max(left, right);
        }

        public static GridRangeInfo Cell(int row, int col) { return new GridRangeInfo(GridRangeKind.Cells, row, col, row, col); }
        public static GridRangeInfo Cells(int top, int left, int bottom, int right) { return new GridRangeInfo(GridRangeKind.Cells, top, left, bottom, right); }
        public static GridRangeInfo Row(int row) { return new GridRangeInfo(GridRangeKind.Rows, row, 0, row, 0); }
        // Rows(1, 0), the body of a grid without rows, holds no row (the header row stays out).
        public static GridRangeInfo Rows(int top, int bottom) { return top > bottom ? Empty : new GridRangeInfo(GridRangeKind.Rows, top, 0, bottom, 0); }
        public static GridRangeInfo Col(int col) { return new GridRangeInfo(GridRangeKind.Cols, 0, col, 0, col); }
        internal static GridRangeInfo Cols(int left, int right) { return new GridRangeInfo(GridRangeKind.Cols, 0, left, 0, right); }
        internal static readonly GridRangeInfo Empty = new GridRangeInfo(GridRangeKind.Empty, -1, -1, -1, -1);

        public int Top { get { return top; } }
        public int Bottom { get { return bottom; } }
        public int Left { get { return left; } }
        internal int Right { get { return right; } }
        internal bool IsEmpty { get { return kind == GridRangeKind.Empty; } }
        internal bool IsRows { get { return kind == GridRangeKind.Rows; } }

        // Bounds with whole-row / whole-column ranges opened up to every column / row.
        private int EffTop { get { return (kind == GridRangeKind.Cols || kind == GridRangeKind.Table) ? 0 : top; } }
        private int EffBottom { get { return (kind == GridRangeKind.Cols || kind == GridRangeKind.Table) ? int.MaxValue : bottom; } }
        private int EffLeft { get { return (kind == GridRangeKind.Rows || kind == GridRangeKind.Table) ? 0 : left; } }
        private int EffRight { get { return (kind == GridRangeKind.Rows || kind == GridRangeKind.Table) ? int.MaxValue : right; } }

        internal bool Contains(int row, int col)
        {
            return !IsEmpty && row >= EffTop && row <= EffBottom && col >= EffLeft && col <= EffRight;
        }

        internal bool Contains(GridRangeInfo other)
        {
            return !IsEmpty && !other.IsEmpty && other.EffTop >= EffTop && other.EffBottom <= EffBottom
                && other.EffLeft >= EffLeft && other.EffRight <= EffRight;
        }

        internal bool IntersectsWith(GridRangeInfo other)
        {
            return !IsEmpty && !other.IsEmpty && other.EffTop <= EffBottom && other.EffBottom >= EffTop
                && other.EffLeft <= EffRight && other.EffRight >= EffLeft;
        }

        public GridRangeInfo IntersectRange(GridRangeInfo other)
        {
            if (!IntersectsWith(other))
            {
                return Empty;
            }
            int t = Math.Max(EffTop, other.EffTop);
            int b = Math.Min(EffBottom, other.EffBottom);
            int l = Math.Max(EffLeft, other.EffLeft);
            int r = Math.Min(EffRight, other.EffRight);
            bool allRows = t == 0 && b == int.MaxValue;
            bool allCols = l == 0 && r == int.MaxValue;
            if (allRows && allCols)
            {
                return new GridRangeInfo(GridRangeKind.Table, 0, 0, 0, 0);
            }
            if (allRows)
            {
                return Cols(l, r);
            }
            if (allCols)
            {
                return Rows(t, b);
            }
            return Cells(t, l, b, r);
        }

        public void GetFirstCell(out int row, out int col)
        {
            row = EffTop;
            col = kind == GridRangeKind.Cells ? left : 1;
        }

        public override string ToString()
        {
            return kind + "(" + top + "," + left + "," + bottom + "," + right + ")";
        }
    }

    public class GridRangeInfoList : IEnumerable
    {
        private ArrayList ranges = new ArrayList();

        public IEnumerator GetEnumerator() { return ranges.GetEnumerator(); }

        public GridRangeInfo this[int index] { get { return (GridRangeInfo)ranges[index]; } }

        internal int Count { get { return ranges.Count; } }

        // The range added last.
        public GridRangeInfo ActiveRange
        {
            get { return ranges.Count == 0 ? GridRangeInfo.Empty : (GridRangeInfo)ranges[ranges.Count - 1]; }
        }

        public bool AnyRangeIntersects(GridRangeInfo range)
        {
            foreach (GridRangeInfo r in ranges)
            {
                if (r.IntersectsWith(range))
                {
                    return true;
                }
            }
            return false;
        }

        public bool AnyRangeContains(GridRangeInfo range)
        {
            foreach (GridRangeInfo r in ranges)
            {
                if (r.Contains(range))
                {
                    return true;
                }
            }
            return false;
        }

        internal void Add(GridRangeInfo range) { ranges.Add(range); }
        internal void RemoveAt(int index) { ranges.RemoveAt(index); }
        internal void Insert(int index, GridRangeInfo range) { ranges.Insert(index, range); }
        internal void Clear() { ranges.Clear(); }
    }
}
