/*
 * Prints a Syncfusion GridControl as a paged table: a block of report details, a heading row on
 * every page, then the body rows with borders drawn in gray. Callers need FitToPrint first, which
 * measures every row's height and the heights of merged blocks; GetPageCount second, which finds
 * the grid row each page starts on; and Print repeatedly until it returns false, each call drawing
 * one page. Merged blocks come from the grid's covered ranges, recorded once at construction as
 * per-cell border flags. Those flags later decide which cell edges are drawn, which cells carry
 * text and which cells may grow a row. The state shared between calls is the row to draw next, the
 * running vertical position and the page range.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using System.Text.RegularExpressions;

using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Base.Grid
{
    /// <summary>
    /// Summary description for SyncfusionGridPrintable.
    /// </summary>
    public class SyncfusionGridPrintable : BELMEDOR.UI.Base.Print.IPrintable, IDisposable
    {
        #region Constants
        /// <summary>
        /// Added to every measured text height in FitToPrint, both when sizing an ordinary row and
        /// when testing a merged cell against its two-line threshold.
        /// </summary>
        private const int GapBetweenLines = 6; // buffer for print table
        /// <summary>
        /// The flags below are separate bits that are OR-ed into CellStyles values, and a set bit
        /// means that side of the cell is not drawn. A cell with NO_TOP_BORDER continues a merged
        /// block from above, and a cell with NO_BOTTOM_BORDER is continued below.
        /// </summary>
        private const int NO_TOP_BORDER = 0x1;
        private const int NO_LEFT_BORDER = 0x2;
        private const int NO_RIGHT_BORDER = 0x8;
        private const int NO_BOTTOM_BORDER = 0x10;
        #endregion Constants

        #region Printable Information
        // columns will be masked
        private int ColumnMask;
        // total number of rows in the printed report
        private int RowCount;
        // postion information
        private float HScaleFactor;
        /// <summary>
        /// Running Y coordinate for the next row. DrawHeadingRow adds the page top to it, DrawRows
        /// advances it row by row, and DrawRows sets it to 0 at a page break so the next heading's
        /// += starts from the page top again.
        /// </summary>
        private int BottomPosition;

        #endregion Printable Information

        #region Grid Information
        // width of each column. if column width equals 0, delete the column
        private ArrayList AdjustedColumns = null;

        // the mapping between the merged cell and the row and column that its
        // left-top corner cell is located at.
        private Hashtable mergedCellHeight;

        /// <summary>
        /// Entry k holds the grid row that page k+1 starts on, so entry 0 is always 0. GetPageCount
        /// fills it and DrawDataGrid reads it when jumping to a start page.
        /// </summary>
        private System.Collections.ArrayList PageStartRows = null;
        /// <summary>
        /// When true, rows hidden in the grid are measured, counted and drawn like visible ones.
        /// FitToPrint reads it, so it must be set before FitToPrint runs.
        /// </summary>
        private bool _printAll = false;
        #endregion Grid Information

        public SyncfusionGridPrintable(GridControl gridControl)
        {
            // The grid must be stored and CellStyles created before InitializeCellStyles runs,
            // because that method reads the grid's covered ranges into CellStyles.
            this.TheDataGrid = gridControl;

            this.CellStyles = new Hashtable();
            mergedCellHeight = new Hashtable();
            AdjustedColumns = new System.Collections.ArrayList();
            PageStartRows = new System.Collections.ArrayList();

            ColumnMask = 0;

            // init calss variale
            _DetailsFont = new Font("Arial", 11, FontStyle.Italic);
            _CompanyNameFont = new Font("Times New Roman", 13, FontStyle.Bold | FontStyle.Italic);
            _companyName = " ";
            // Runs only here, so covered ranges added to the grid after construction get no border
            // flags.
            this.InitializeCellStyles();
            RowCount = 0;
            HScaleFactor = 1.0f;
            BottomPosition = 0;
        }

        public void Dispose()
        {
            // After this, FitToPrint returns false, and GetPageCount or Print would dereference
            // the null lists, so Dispose belongs after the last page is printed.
            mergedCellHeight = null;
            AdjustedColumns = null;
            PageStartRows = null;

            _DetailsFont.Dispose();
            _CompanyNameFont.Dispose();
        }

        #region Methods
        /// <summary>
        /// Bit n of the mask hides grid column n. For example, 0x5 hides columns 0 and 2. Set the
        /// mask before FitToPrint, because column widths, the scale factor and row heights all
        /// depend on it.
        /// </summary>
        public void SetColumnHideMask(int HideMask)
        {
            ColumnMask = HideMask;
        }

        public bool IsColumnMasked(int nColumn)
        {
            bool bResult = false;
            int test = 1;
            // C# takes an int shift count modulo 32, so column 33 tests the same bit as column 1.
            test = test << nColumn;

            if ((ColumnMask & test) != 0)
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Scales the summed width of the unmasked columns to the print width. Both FitToPrint and
        /// Print call it, so the scale follows the rectangle last given.
        /// </summary>
        private void CalculateHScale()
        {
            float TableWidth = 0;
            for (int i = 0; i <= TheDataGrid.ColCount; i++)
            {
                if (!IsColumnMasked(i))
                {
                    TableWidth += TheDataGrid.ColWidths[i];
                }
            }
            // For example, a print width of 700 and a visible table of 1400 give 0.5, and every
            // column is then drawn at half width. If every column is masked, the float division by
            // zero yields infinity and does not throw.
            HScaleFactor = PrintRect.Width / TableWidth;
        }

        /// <summary>
        /// For each merged top-left cell whose text was too tall, walks down its column to the cell
        /// that ends the covered range. It adds the height still missing to every row from the top
        /// to that end row, split evenly and rounded up.
        /// </summary>
        private void ManageMergedCells()
        {
            IDictionaryEnumerator enu = mergedCellHeight.GetEnumerator();
            while (enu.MoveNext())
            {
                int height = (int)enu.Value;
                string r_c = (string)enu.Key;

                string[] rc;
                rc = Regex.Split(r_c, ",");

                int column = int.Parse(rc[1]);
                int row = int.Parse(rc[0]);

                int heightPerRow = 0;

                // Rows that have no style entry in this column, or that are hidden while _printAll
                // is false, are passed over without ending the walk.
                for (int i = row; i <= TheDataGrid.RowCount; i++)
                {
                    if (this._printAll == true || TheDataGrid.HideRows[i] != true)
                    {
                        string key = string.Format("{0},{1}", i, column);
                        if (CellStyles.Contains(key))
                        {
                            int style = (int)CellStyles[key];
                            // A cell without NO_BOTTOM_BORDER ends the covered range, so the rows
                            // from the top row down to here form the span.
                            if ((style & NO_BOTTOM_BORDER) == 0)
                            {
                                // Worked case: a merged height of 60 over rows 4 to 6, where rows
                                // 4 and 5 are 20 each. Then heightPerRow is 40, remainAdd is 20
                                // and rows is 3, so rows 4, 5 and 6 each grow by ceil(20/3) = 7.
                                int rows = i - row + 1;
                                int remainAdd = height - heightPerRow;
                                // A shortfall of 1 or less is treated as already fitting, and no
                                // row is changed.
                                if (remainAdd <= 1)
                                {
                                    break;
                                }
                                for (int atRow = 0; atRow != rows; atRow++)
                                {
                                    AdjustedColumns[row + atRow] =
                                        (int)AdjustedColumns[row + atRow] + (int)System.Math.Ceiling((double)remainAdd / rows);
                                }
                                break;
                            }
                            else
                            {
                                // A cell flagged NO_BOTTOM_BORDER continues below, so its current
                                // height counts toward the space the merged text already has.
                                heightPerRow += (int)AdjustedColumns[i];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest merged-text height recorded for any cell in the given row. It
        /// returns 0 when there is none, or when the row is hidden and _printAll is false. DrawRows
        /// and GetPageCount use it to see whether a block's top row needs more room than its own
        /// height.
        /// </summary>
        private int GetHeightMergedAt(int RowCount)
        {
            int MergedHeight = 0;

            if (this._printAll == false && TheDataGrid.HideRows[RowCount] == true)
            {
                return MergedHeight;
            }

            string RC;
            for (int i = 0; i <= TheDataGrid.ColCount; i++)
            {
                RC = string.Format("{0},{1}", RowCount, i);
                if (mergedCellHeight.ContainsKey(RC))
                {
                    int currentHeight = (int)mergedCellHeight[RC];
                    if (MergedHeight < currentHeight)
                    {
                        MergedHeight = currentHeight;
                    }
                }
            }
            return MergedHeight;
        }
        /// <summary>
        /// Simulates the layout row by row to find each page's first row, then estimates the page
        /// count from the total height plus the overflow at breaks plus a repeated heading per
        /// extra page. FitToPrint must have filled AdjustedColumns before this runs.
        /// </summary>
        public int GetPageCount(Rectangle printRect)
        {
            float tableHeight = _detailsHeight;
            float bottomPosition = _detailsHeight;

            float ExtraHeight = 0;
            // default number of pages
            int nCount = 1;
            // Before FitToPrint, or with an empty grid, there are no heights, so one page is
            // reported and PageStartRows is left as it was.
            if (AdjustedColumns.Count == 0)
            {
                return nCount;
            }
            PrintRect = printRect;
            int nRowCount = -1;
            PageStartRows.Clear();
            PageStartRows.Add(0);
            foreach (int nPreferedHeight in AdjustedColumns)
            {
                nRowCount++;

                bottomPosition += nPreferedHeight;
                tableHeight += nPreferedHeight;

                // A row that starts a tall merged block is tested with the block's full height, so
                // the whole block moves to the next page rather than being split at its top.
                int nMergedHeight = GetHeightMergedAt(nRowCount);
                float allHeight = bottomPosition;
                if (nMergedHeight > nPreferedHeight)
                {
                    allHeight = (bottomPosition - nPreferedHeight + nMergedHeight);
                }
                // The breaking row starts the new page. The next page's position restarts at the
                // heading height plus this row, and the overshoot is added to ExtraHeight.
                if ((allHeight >= printRect.Height))
                {
                    PageStartRows.Add(nRowCount);
                    ExtraHeight += bottomPosition - printRect.Height;
                    bottomPosition = (int)AdjustedColumns[0];
                    bottomPosition += nPreferedHeight;
                }
            }
            tableHeight += ExtraHeight;
            // Worked example: a page height of 1000 and a total of 2300 give 3 pages. Adding a
            // 30-high heading for pages 2 and 3 makes 2360, which still gives 3 pages.
            nCount = (int)System.Math.Ceiling((double)(tableHeight / printRect.Height));
            // add the space for header;

            tableHeight += ((System.Int32)AdjustedColumns[0] * (nCount - 1));
            nCount = (int)System.Math.Ceiling((double)(tableHeight / printRect.Height));
            return nCount;
        }

        /// <summary>
        /// Measures every row of the grid for the given rectangle and fills AdjustedColumns and
        /// mergedCellHeight, which are cleared first so it can be run again. It also estimates the
        /// details block height used by GetPageCount, and it returns false only after Dispose.
        /// </summary>
        public bool FitToPrint(Graphics g, Rectangle printRect)
        {
            if (AdjustedColumns == null)
            {
                return false;
            }
            AdjustedColumns.Clear();
            this.mergedCellHeight.Clear();

            this.PrintRect = printRect;
            CalculateHScale();
            int theWidth = 0;
            int theHeight = 0;

            int htDetails = this._DetailsFont.Height;
            int htCompany = this._CompanyNameFont.Height;

            // The company name and date lines are always present. Each non-empty report type,
            // description or author adds a line, and 2 more lines leave spacing below. With all
            // three set, the count is 7 detail-font lines plus one company-font line.
            int nDetailLines = 2;
            if ("" != _reportType && null != _reportType)
            {
                nDetailLines++;
            }
            if ("" != _description && null != _description)
            {
                nDetailLines++;
            }
            if ("" != _authorName && null != _authorName)
            {
                nDetailLines++;
            }

            nDetailLines += 2;

            //***added for adding details as header in the RA reports
            _detailsHeight = (nDetailLines * htDetails) + htCompany;
            //***added  for adding details as header in the RA reports

            int nMargin = 0;
            // the first row is the heading;
            AdjustedColumns.Add(TheDataGrid.RowHeights[0]);
            // AdjustedColumns holds one print height per grid row, indexed by the row number, with
            // row 0 being the heading height. Hidden rows stay at 0 unless _printAll is set, and
            // DrawRows skips rows at 0.
            for (int i = 1; i <= TheDataGrid.RowCount; i++)
            {
                AdjustedColumns.Add(0);
                // get the prefered height of all rows except heading(row 0)
                if ((this._printAll == true) || (TheDataGrid.HideRows[i] != true))
                {
                    // Each visible row is at least one grid-font line high, even when every cell
                    // is empty.
                    AdjustedColumns[i] = TheDataGrid.Font.Height;
                    // column by column
                    for (int j = 0; j <= TheDataGrid.ColCount; j++)
                    {
                        // if not invisible
                        if (!IsColumnMasked(j))
                        {
                            // The width is rounded up here but rounded to the nearest value when
                            // drawing, so measured wrapping is never narrower than the drawn cell.
                            theWidth = (int)System.Math.Ceiling((double)(TheDataGrid.ColWidths[j] * HScaleFactor));
                            if (theWidth != 0)
                            {
                                string cell_RC = string.Format("{0},{1}", i, j);
                                if (this.CellStyles.Contains(cell_RC))
                                {
                                    int style = (int)this.CellStyles[cell_RC];
                                    // Within a covered range, only its top cell, which lacks
                                    // NO_TOP_BORDER, is measured. The other cells of the range
                                    // neither record a height nor grow their row.
                                    if ((style & NO_TOP_BORDER) == 0)
                                    {
                                        SizeF theSize = g.MeasureString(TheDataGrid[i, j].Text, TheDataGrid.Font, theWidth);
                                        // The measured width is used only to skip empty text. The
                                        // wrapped height comes from theSize.Height below.
                                        theHeight = (int)theSize.Width;
                                        if (0 != theHeight)
                                        {
                                            nMargin = (int)theSize.Height + GapBetweenLines;
                                            // Only merged text needing more than about two lines
                                            // is recorded. For example, with a 13-pixel font the
                                            // threshold is 13*2+6 = 32, so a measured height of 30
                                            // (36 with the gap) is recorded.
                                            if (nMargin > TheDataGrid.Font.Height * 2 + GapBetweenLines)
                                            {
                                                mergedCellHeight.Add(cell_RC, nMargin);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An ordinary cell raises its row to its wrapped text height
                                    // plus the gap, so the tallest cell in the row sets the row's
                                    // height.
                                    SizeF theSize = g.MeasureString(TheDataGrid[i, j].Text, TheDataGrid.Font, theWidth);
                                    theHeight = (int)theSize.Width;
                                    if (0 != theHeight)
                                    {
                                        nMargin = (int)theSize.Height + GapBetweenLines;
                                        if ((int)AdjustedColumns[i] < nMargin)
                                        {
                                            AdjustedColumns[i] = nMargin;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Must follow the loop, because spreading merged heights reads the final heights of
            // every row in the span.
            ManageMergedCells();
            return true;
        }

        /// <summary>
        /// Draws one page per call and returns true while rows remain for another page. When it
        /// returns false, it resets the row and position counters so the next print starts at the
        /// top.
        /// </summary>
        public bool Print(Graphics g, Rectangle printRect)
        {
            if (TheDataGrid == null)
            {
                return false;
            }
            if (TheDataGrid.RowCount == 0)
            {
                return false;
            }
            this.PrintRect = printRect;

            InitBeforePrinting();
            bool Result = DrawDataGrid(g);
            if (!Result)
            {
                // A false result means the last page is done or drawing failed, so the counters go
                // back to row 0 for a later print run.
                ResetAfterPrinting();
            }
            return Result;
        }

        /// <summary>
        /// The page number is 1-based and advances after each drawn page. A value of 0 leaves the
        /// page range unused.
        /// </summary>
        public void SetPrintStartPage(int startPage)
        {
            StartPage = startPage;
        }

        public void SetPrintEndPage(int endPage)
        {
            EndPage = endPage;
        }

        private void InitBeforePrinting()
        {
            CalculateHScale();
        }
        private void ResetAfterPrinting()
        {
            RowCount = 0;
            BottomPosition = 0;
        }

        /// <summary>
        /// Draws the details on the first page, then the heading and as many rows as fit.
        /// Exceptions are shown in a message box and end the print run with false.
        /// </summary>
        private bool DrawDataGrid(Graphics g)
        {
            try
            {
                // A start page beyond the pages found by GetPageCount ends the run. Without
                // GetPageCount the list is empty, so any start page of 1 or more ends it at once.
                if (StartPage > PageStartRows.Count)
                {
                    return false;
                }

                if (1 < StartPage)
                {
                    // From page 2 on, drawing restarts at the row GetPageCount chose for this
                    // page, replacing the row DrawRows stopped at.
                    RowCount = (int)PageStartRows[StartPage - 1];
                }

                //Draw the details 
                if (0 == RowCount)
                {
                    DrawDetails(g);
                }
                DrawHeadingRow(g);

                bool Result = DrawRows(g);

                // Reaching the end page forces false even if rows remain, which stops the run
                // there.
                if ((0 != StartPage) && (StartPage == EndPage))
                {
                    Result = false;
                }
                if (0 != StartPage)
                {
                    StartPage++;
                }
                return Result;
            }
            catch (System.Exception excp)
            {
                MessageBox.Show(excp.Message.ToString());
                return false;
            }
        }

        //***DRAW DETAILS
        private void DrawDetails(Graphics g)
        {
            // Recomputes _detailsHeight from the lines actually drawn, replacing FitToPrint's
            // estimate. DrawHeadingRow, which runs next, places the heading below this height.
            this._detailsHeight = 0;
            // Draw the details of the report which consists of the date etc.. as a 
            // hearder for the report which will be available on the top of the report
            string strReportType = string.Format(": {0} ", _reportType);
            string strDescription = string.Format(": {0} ", _description);
            string strPreparedBy = string.Format(": {0}", _authorName);
            string strDate;
            DateTime report_date = DateTime.Now;
            report_date = report_date.Date;
            // Today's date is printed month first, for example 03/07/2024.
            strDate = string.Format(": {0}", report_date.ToString(@"MM/dd/yyyy"));

            int nLineHeight = 0;
            //Get the dimensions for drawing lines
            RectangleF bound = new RectangleF(PrintRect.Left, PrintRect.Top, PrintRect.Width, PrintRect.Height);
            nLineHeight = (int)System.Math.Ceiling(g.MeasureString(this._companyName, this._CompanyNameFont, PrintRect.Width).Height);
            //Draw the Company Name in Large Font
            g.DrawString(this._companyName, this._CompanyNameFont, Brushes.Black, bound);

            this._detailsHeight += nLineHeight;

            // Labels start at the left margin and their values start 150 units to the right, so
            // labels wider than that overlap their values.
            int nStringLength = 150;
            //Increment the bottom position of the rectangle so that the next string gets drawn below the 
            //Company Line
            bound.Y += nLineHeight;

            if ("" != _reportType && null != _reportType)
            {
                nLineHeight = (int)System.Math.Ceiling(g.MeasureString(strReportType, this._DetailsFont, PrintRect.Width).Height);
                //Draw the String
                g.DrawString("Report Type", this._DetailsFont, Brushes.Black, bound);
                bound.X += nStringLength;
                g.DrawString(strReportType, this._DetailsFont, Brushes.Black, bound);
                bound.X -= nStringLength;

                this._detailsHeight += nLineHeight;
                bound.Y += nLineHeight;
            }

            if ("" != _description && null != _description)
            {
                nLineHeight = (int)System.Math.Ceiling(g.MeasureString(strDescription, this._DetailsFont, PrintRect.Width).Height);
                //Draw the String
                g.DrawString("Description", this._DetailsFont, Brushes.Black, bound);
                bound.X += nStringLength;
                g.DrawString(strDescription, this._DetailsFont, Brushes.Black, bound);
                bound.X -= nStringLength;

                this._detailsHeight += nLineHeight;
                bound.Y += nLineHeight;
            }

            if ("" != _authorName && null != _authorName)
            {
                nLineHeight = (int)System.Math.Ceiling(g.MeasureString(strPreparedBy, this._DetailsFont, PrintRect.Width).Height);
                //Draw the String
                g.DrawString("Prepared By", this._DetailsFont, Brushes.Black, bound);
                bound.X += nStringLength;
                g.DrawString(strPreparedBy, this._DetailsFont, Brushes.Black, bound);
                bound.X -= nStringLength;

                this._detailsHeight += nLineHeight;
                bound.Y += nLineHeight;
            }

            nLineHeight = (int)System.Math.Ceiling(g.MeasureString(strDate, this._DetailsFont, PrintRect.Width).Height);
            //Draw the String
            g.DrawString("Date", this._DetailsFont, Brushes.Black, bound);
            bound.X += nStringLength;
            g.DrawString(strDate, this._DetailsFont, Brushes.Black, bound);

            this._detailsHeight += nLineHeight;

            // The date line's height is added a second time to leave a blank line between the
            // details and the table.
            this._detailsHeight += nLineHeight;
        }
        //***DRAW DETAILS END

        private void DrawHeadingRow(Graphics g)
        {
            // brush to fill cell background
            SolidBrush CellBrush = new SolidBrush(TheDataGrid[0, 1].BackColor);
            // brush to draw text
            SolidBrush TextBrush = new SolidBrush(TheDataGrid[0, 1].TextColor);
            // Solid borders for cells
            Pen gridPen = new Pen(TheDataGrid[0, 1].Borders.Bottom.Color, (float)TheDataGrid[0, 1].Borders.Bottom.Width);

            // Heading text stays on one line and is cut with an ellipsis when too wide, so the
            // heading row never grows.
            StringFormat strFormat = new StringFormat();
            strFormat.Trimming = StringTrimming.EllipsisCharacter;
            strFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
            int startRow = this.RowCount;
            // the postion of the left margin of the current cell
            float CellLeft = PrintRect.Left;

            // init a empty rect
            RectangleF theRect = new RectangleF(0, 0, 0, 0);

            // On the first page, the heading sits below the details block. On later pages, it sits
            // at the top of the print rectangle.
            if (0 == startRow)
            {
                BottomPosition += PrintRect.Top + this._detailsHeight;
            }
            else
            {
                BottomPosition += PrintRect.Top;


            }
            // set the row rectangle 
            theRect.X = PrintRect.Left;
            theRect.Y = BottomPosition;
            theRect.Height = (int)TheDataGrid.RowHeights[0];
            theRect.Width = PrintRect.Width;

            // fill row with background color
            g.FillRectangle(CellBrush, theRect);

            float theWidth = 0;

            // draw each column across the page
            for (int i = 0; i <= TheDataGrid.ColCount; i++)
            {
                // if not masked
                if (!IsColumnMasked(i))
                {
                    // Columns whose scaled width rounds below 1 are left out, and the next column
                    // starts where this one would have.
                    theWidth = (float)System.Math.Round(TheDataGrid.ColWidths[i] * HScaleFactor);

                    // draw width of 1 at least
                    if (theWidth >= 1)
                    {
                        // get column name
                        string theText = TheDataGrid[0, i].Text;

                        // get the rectangle with size
                        RectangleF cellRect0 = new RectangleF(CellLeft,
                            BottomPosition, theWidth, TheDataGrid.RowHeights[0]);

                        // draw borders
                        CellBorder theBorder = new CellBorder(cellRect0);
                        theBorder.Draw(g);

                        g.DrawString(theText, ((Font)TheDataGrid[0, i].Font.GdipFont),
                            TextBrush, cellRect0, strFormat);

                        // move the draw position to next cell
                        CellLeft += theWidth;
                    }
                }
            } //end for

            // move the vertical draw postion 
            BottomPosition += TheDataGrid.RowHeights[0];
            // After the first page's heading, drawing continues at grid row 1, because row 0 is
            // the heading itself.
            if (RowCount == 0)
            {
                RowCount++;
            }
            // dispose objects to release resources
            CellBrush.Dispose();
            TextBrush.Dispose();
            gridPen.Dispose();

        }

        /// <summary>
        /// Draws body rows from RowCount until one no longer fits above the page bottom, and then
        /// returns true so the next call continues at that row. It returns false once every row is
        /// drawn. nRow and RowCount advance together, so both name the current row.
        /// </summary>
        private bool DrawRows(Graphics g)
        {
            SolidBrush TextBrush = new SolidBrush(TheDataGrid.ForeColor);
            SolidBrush CellBrush = new SolidBrush(TheDataGrid.BackColor);
            // Solid borders for cells
            Pen gridPen = new Pen(TheDataGrid[1, 1].Borders.Bottom.Color, (float)TheDataGrid[1, 1].Borders.Bottom.Width);
            try
            {
                StringFormat strFormat = new StringFormat();
                strFormat.Trimming = StringTrimming.EllipsisCharacter;

                float CellLeft = 0;
                int theWidth = 0;
                int startRow = RowCount;

                bool bMergeText = true;

                for (int nRow = startRow; nRow <= TheDataGrid.RowCount; nRow++)
                {
                    // Hidden rows have a height of 0 and are stepped over without drawing.
                    if (this._printAll == false && (int)AdjustedColumns[RowCount] == 0)
                    {
                        RowCount++;
                        continue;
                    }

                    // get row height
                    CellLeft = PrintRect.Left;
                    // A row starting a tall merged block is tested with the block height, so the
                    // block is not begun at the foot of a page.
                    int rowHeight = GetHeightMergedAt(RowCount);
                    if (rowHeight == 0)
                    {
                        rowHeight = (int)AdjustedColumns[RowCount];
                    }
                    if (BottomPosition + rowHeight > PrintRect.Bottom)
                    {
                        if (RowCount <= TheDataGrid.RowCount)
                        {
                            g.DrawLine(gridPen,
                                PrintRect.Left, BottomPosition,
                                PrintRect.X + PrintRect.Width, BottomPosition);
                            // The bottom line closes the page's table. The row is not advanced, so
                            // it is drawn first on the next page.
                            BottomPosition = 0;
                            return true;
                        }
                    }

                    RectangleF cellRect;
                    // draw each cell across the row
                    for (int nCol = 0; nCol <= TheDataGrid.ColCount; nCol++)
                    {
                        // if column is not hiden
                        if (!IsColumnMasked(nCol))
                        {
                            theWidth = (int)System.Math.Round(TheDataGrid.ColWidths[nCol] * HScaleFactor);

                            // The cell rectangle uses the row's own height, not the merged block
                            // height, so each row of a block gets its own borders.
                            cellRect = new RectangleF((int)CellLeft,
                                BottomPosition, theWidth, (int)AdjustedColumns[RowCount]);

                            if (theWidth >= 1)
                            {
                                CellBorder borders = new CellBorder(cellRect);
                                this.SetBorders(nCol, nRow, borders);
                                // draw borders
                                borders.Draw(g);
                                // Text is drawn only in cells that start a block or have no flags,
                                // so merged text appears once. On the first row of each page every
                                // cell draws its text, which repeats a block's text when the block
                                // continues from the previous page.
                                if (borders.bDrawTop ||
                                    bMergeText == true)
                                {
                                    // Stretching the text rectangle to the page bottom lets a
                                    // merged cell's wrapped text run down over the rows below it,
                                    // which suppress their top borders and draw no text of their
                                    // own.
                                    if (cellRect.Height < PrintRect.Bottom - cellRect.Top)
                                    {
                                        cellRect.Height = PrintRect.Bottom - cellRect.Top;
                                    }
                                    g.DrawString(TheDataGrid[nRow, nCol].Text,
                                        ((Font)TheDataGrid.Font), TextBrush,
                                        cellRect, strFormat);
                                }

                                CellLeft = (int)(CellLeft + theWidth);
                            } // end if
                        }
                    } // end for each column

                    bMergeText = false;

                    // The position advances by the row's own height. A merged block's extra room
                    // was already spread over its rows by ManageMergedCells.
                    BottomPosition += (int)AdjustedColumns[RowCount];
                    RowCount++;
                } // end for each row

                return false;
            }
            catch (System.Exception excp)
            {
                MessageBox.Show(excp.Message.ToString());
                return false;
            }
            finally
            {
                CellBrush.Dispose();
                TextBrush.Dispose();
                gridPen.Dispose();
            }
        }

        /// <summary>
        /// Looks up the cell's flags by "row,col" and turns off the matching sides. A cell with no
        /// entry keeps all four sides.
        /// </summary>
        private void SetBorders(int nCol, int nRow, CellBorder theBorder)
        {
            int theStyle = 0;
            string key = string.Format("{0},{1}", nRow, nCol);

            if (this.CellStyles.Contains(key))
            {
                theStyle = (int)this.CellStyles[key];
            }

            if ((theStyle & NO_TOP_BORDER) != 0)
            {
                theBorder.bDrawTop = false;
            }
            if ((theStyle & NO_LEFT_BORDER) != 0)
            {
                theBorder.bDrawLeft = false;
            }
            if ((theStyle & NO_RIGHT_BORDER) != 0)
            {
                theBorder.bDrawRight = false;
            }
            if ((theStyle & NO_BOTTOM_BORDER) != 0)
            {
                theBorder.bDrawBottom = false;
            }
        }

        /// <summary>
        /// Records border flags for the left column of every covered range, keyed "row,col". The
        /// top row loses its bottom edge, the bottom row loses its top edge, and middle rows lose
        /// both, so a range prints as one block. A range of a single row gets only
        /// NO_BOTTOM_BORDER.
        /// </summary>
        private void InitializeCellStyles()
        {
            GridRangeInfo info;
            int icol, irow;
            string key;
            int values;

            foreach (object range in TheDataGrid.Model.CoveredRanges)
            {
                info = (GridRangeInfo)range;
                for (irow = info.Top; irow <= info.Bottom; irow++)
                {
                    values = 0;
                    key = string.Format("{0},{1}", irow, info.Left);

                    if (irow == info.Top)
                    {
                        values |= NO_BOTTOM_BORDER;
                    }
                    else if (irow == info.Bottom)
                    {
                        values |= NO_TOP_BORDER;
                    }
                    else
                    {
                        values |= NO_BOTTOM_BORDER;
                        values |= NO_TOP_BORDER;
                    }
                    // Only the first range to reach a cell stores its flags, and a later range
                    // covering the same cell leaves the stored value as it was.
                    if (!CellStyles.Contains(key))
                    {
                        CellStyles.Add(key, values);
                    }
                    else
                    {
                        int old_value = (int)CellStyles[key];
                        old_value |= values;
                    }
                }
            }
        }


        #endregion Methods

        #region Properties
        public string CompanyName
        {
            get
            {
                return this._companyName;
            }

            set
            {
                this._companyName = value;
            }
        }

        /// <summary>
        /// A null or empty ReportType, Description or AuthorName leaves its line out of both the
        /// height estimate in FitToPrint and the drawing in DrawDetails.
        /// </summary>
        public string ReportType
        {
            get
            {
                return this._reportType;
            }

            set
            {
                this._reportType = value;
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
            }
        }

        public string AuthorName
        {
            get
            {
                return this._authorName;
            }

            set
            {
                this._authorName = value;
            }
        }

        /// <summary>
        /// Read during FitToPrint, GetPageCount and drawing, so changing it between those calls
        /// makes the page breaks disagree with what is drawn.
        /// </summary>
        public bool PrintAll
        {
            get
            {
                return this._printAll;
            }

            set
            {
                this._printAll = value;
            }
        }
        #endregion Properties

        #region Members
        private string _companyName = null;
        private string _reportType = null;
        private string _description = null;
        private string _authorName = null;

        private System.Drawing.Font _DetailsFont = null;
        private System.Drawing.Font _CompanyNameFont = null;

        /// <summary>
        /// Starts as FitToPrint's estimate for paging and is replaced by DrawDetails with the
        /// measured height before the heading is placed.
        /// </summary>
        private int _detailsHeight = 0;

        /// <summary>
        /// StartPage of 0 turns off page jumping and the end-page stop. Otherwise it is the next
        /// page to draw, and DrawDataGrid increments it after each page.
        /// </summary>
        private int StartPage;
        private int EndPage;

        // *** accessed for drawing Details***
        private System.Drawing.Rectangle PrintRect;
        // *** accessed for drawing Details***

        private GridControl TheDataGrid;
        /// <summary>
        /// Keys are "row,col" strings and values are the OR-ed border flags set up in
        /// InitializeCellStyles.
        /// </summary>
        private Hashtable CellStyles;
        #endregion Members
    }

    /// <summary>
    /// Draws up to four edges of one cell rectangle with a gray 1-unit pen by default, each edge
    /// switched on or off by its own flag. Every edge starts enabled, and SetBorders turns edges
    /// off.
    /// </summary>
    public class CellBorder
    {
        #region Members
        private RectangleF m_Pos;
        private float m_PenWidth;
        private Color m_PenColor;
        private bool m_bDrawBottom;
        private bool m_bDrawLeft;
        private bool m_bDrawRight;
        private bool m_bDrawTop;
        #endregion Members

        #region Methods
        public CellBorder(RectangleF Position)
        {
            m_Pos = Position;
            m_PenColor = Color.Gray;
            m_PenWidth = 1.0f;
            m_bDrawBottom = true;
            m_bDrawLeft = true;
            m_bDrawRight = true;
            m_bDrawTop = true;
        }

        public void Draw(Graphics g)
        {
            Pen pen = new Pen(m_PenColor, m_PenWidth);
            // Coordinates are rounded to whole units, so adjacent cells share exact edge lines.
            Rectangle theRect = new Rectangle((int)Math.Round(m_Pos.X),
                (int)Math.Round(m_Pos.Y),
                (int)Math.Round(m_Pos.Width),
                (int)Math.Round(m_Pos.Height));

            // The edges are drawn clockwise from the top, and each call creates and disposes its
            // own pen.
            if (m_bDrawTop)
            {
                g.DrawLine(pen,
                    theRect.Left, theRect.Top,
                    theRect.Right, theRect.Top);
            }
            if (m_bDrawRight)
            {
                g.DrawLine(pen,
                    theRect.Right, theRect.Top,
                    theRect.Right, theRect.Bottom);
            }
            if (m_bDrawBottom)
            {
                g.DrawLine(pen,
                    theRect.Right, theRect.Bottom,
                    theRect.Left, theRect.Bottom);
            }

            if (m_bDrawLeft)
            {
                g.DrawLine(pen,
                    theRect.Left, theRect.Bottom,
                    theRect.Left, theRect.Top);
            }

            pen.Dispose();
        }
        #endregion Methods

        #region Properties
        public RectangleF BorderPos
        {
            get
            {
                return m_Pos;
            }
            set
            {
                m_Pos = value;
            }
        }

        public float penWidth
        {
            get
            {
                return m_PenWidth;
            }
            set
            {
                m_PenWidth = value;
            }
        }

        public Color PenColor
        {
            get
            {
                return m_PenColor;
            }
            set
            {
                m_PenColor = value;
            }
        }


        public bool bDrawBottom
        {
            get
            {
                return m_bDrawBottom;
            }
            set
            {
                m_bDrawBottom = value;
            }
        }

        public bool bDrawLeft
        {
            get
            {
                return m_bDrawLeft;
            }
            set
            {
                m_bDrawLeft = value;
            }
        }

        public bool bDrawRight
        {
            get
            {
                return m_bDrawRight;
            }
            set
            {
                m_bDrawRight = value;
            }
        }

        public bool bDrawTop
        {
            get
            {
                return m_bDrawTop;
            }
            set
            {
                m_bDrawTop = value;
            }
        }
        #endregion Properties
    }
}
