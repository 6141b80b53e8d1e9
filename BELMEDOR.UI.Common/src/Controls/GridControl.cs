using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

namespace BELMEDOR.UI.Common.Controls
{
	public class GridControl : Syncfusion.Windows.Forms.Grid.GridControl
	{
		#region global variables
		protected int selectionCount = 0;
		protected System.Windows.Forms.ImageList imageList;
		protected int sortColumn = 1;
		protected string strPrev = "";
		protected QuickFilter[] quickFilters;
		protected int numArrayRows = 0;
		public Array dataArray;
		#endregion

		public GridControl()
		{
			MyInitializeComponent();

			string temp = "";

			dataArray = Array.CreateInstance(temp.GetType(),0,0);
			
		}
		#region properties
		public int SelectionCount
		{
			get
			{
				return this.Selections.Count;
			}
		}

		public int SortColumn
		{
			get
			{
				return this.sortColumn;
			}
			set
			{
				this.sortColumn = value;
			}
		}
		#endregion

		#region events
		private GridRowSelectionChangedEventHandler GridRowSelectionChangedEvent;
		public event GridRowSelectionChangedEventHandler GridRowSelectionChanged
		{
			add
			{
				GridRowSelectionChangedEvent = (GridRowSelectionChangedEventHandler)System.Delegate.Combine(GridRowSelectionChangedEvent, value);
			}
			remove
			{
				GridRowSelectionChangedEvent = (GridRowSelectionChangedEventHandler)System.Delegate.Remove(GridRowSelectionChangedEvent , value);
			}
		}
		#endregion

		#region common management methods
		private void MyInitializeComponent()
		{

			this.imageList = new System.Windows.Forms.ImageList();

			this.imageList.Images.Add((Icon)UIManager.GetImage("QuickFilterImage"));

			// Standard Table Style
			Syncfusion.Windows.Forms.Grid.GridStyleInfo s = this.BaseStylesMap["Standard"].StyleInfo;

			s.AutoSize = true;  // make column width wide enough to display the content of the column
			s.BackColor = UIManager.Color.GridBackColor;
			s.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Flat, UIManager.Color.GridCellLine, Syncfusion.Windows.Forms.Grid.GridBorderWeight.Thin);
			s.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Flat, UIManager.Color.GridCellLine, Syncfusion.Windows.Forms.Grid.GridBorderWeight.Thin);
			s.CellType = "Static";
			s.ExclusiveChoiceList = true;
			s.ImageList = this.imageList;
			s.TextColor = UIManager.Color.GridCellText;
			s.TextMargins.Left = UIManager.Measurement.GridCellPaddingLeft;
			s.TextMargins.Right = UIManager.Measurement.GridCellPaddingRight;
			s.Themed = true;
			s.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			s.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			s.WrapText = false;   // wrap text in cell
			// end of Standard Table Style

			this.BaseStylesMap["Header"].StyleInfo.TextMargins.Right = this.imageList.Images[0].Width;

			this.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Any;
			this.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(1, 0, 0, 0);
			this.BackColor = UIManager.Color.GridBackColor;
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;  // no border around whole grid
			this.DefaultRowHeight = UIManager.Measurement.GridRowHeight;  // default row height
			this.Dock = DockStyle.Fill;
			this.HideCols[0] = true; // hide first column
			this.ListBoxSelectionMode = SelectionMode.MultiExtended;  // selection
			this.ThemesEnabled = true;
			this.RowHeights[0] = UIManager.Measurement.GridHeaderHeight;

			this.CellClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(GridControl_CellClick);
			this.CurrentCellActivating += new Syncfusion.Windows.Forms.Grid.GridCurrentCellActivatingEventHandler(GridControl_CurrentCellActivating);
			this.CurrentCellKeyDown += new KeyEventHandler(GridControl_CurrentCellKeyDown);
			this.CurrentCellMoving += new Syncfusion.Windows.Forms.Grid.GridCurrentCellMovingEventHandler(GridControl_CurrentCellMoving);
			this.SizeChanged += new System.EventHandler(this.GridControl_SizeChanged);
			this.SelectionChanged +=new GridSelectionChangedEventHandler(GridControl_SelectionChanged);
			this.PrepareViewStyleInfo += new GridPrepareViewStyleInfoEventHandler(GridControl_PrepareViewStyleInfo);
			this.ResizingColumns += new GridResizingColumnsEventHandler(GridControl_ResizingColumns);

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try 
			{
				base.OnPaint(e);
			}
			catch (Exception ex)
			{
				ex=ex;
			}
		}

		public void UpdateGrid()
		{
			GC.Collect();
			// Pushes dataArray into body cells 1..numArrayRows by 1..ColCount; call ResizeArray
			// first so numArrayRows matches the rows filled in the array.
			this.Model.PopulateValues(GridRangeInfo.Cells(1, 1, numArrayRows, ColCount), dataArray);
		}

		/// <summary>
		/// Resizes dataArray to nRows by ColCount and keeps existing values in row-major order; a
		/// negative count is ignored and an unchanged total size returns early.
		/// </summary>
		public void ResizeArray(int nRows)
		{
			if (nRows < 0) return;

			
			int numCols = ColCount;
			numArrayRows = nRows;
			// The early return checks only the total length, so a 2x6 array counts as equal to a
			// 3x4 one and keeps its old shape.
			if (dataArray.Length == (nRows*numCols)) return;
			
			Type t = dataArray.GetType();

			Array newArray = Array.CreateInstance(t.GetElementType(), nRows, numCols);
			// Array.Copy works on the flattened order, so when ColCount has changed, old values
			// move into different columns instead of staying in theirs.
			Array.Copy(dataArray, 0, newArray, 0, Math.Min(dataArray.Length, (nRows * numCols)));

			dataArray = newArray;

		}

		public virtual void PrepareGridData()
		{
			InitializeQuickFilters();

			return;
		}

		public virtual void SetCovering()
		{

		}

		/// <summary>
		/// Merges repeated values only in visible columns whose header Tag is a GridCustomData with
		/// SetCellCovering set.
		/// </summary>
		public virtual void SetCoveringOnSelectedColumns()
		{
			for (int col = 1; col <= this.ColCount; col++)
				if (this.ColWidths[col] != 0)
				{
					GridCustomData cd = this[0, col].Tag as GridCustomData;
					if (cd != null && cd.SetCellCovering)
						SetCellCovering(col);
				}
		}

		// set vertical covering of cells in a column
		public virtual void SetCellCovering(int col)
		{
			// With at most one body row there is nothing to merge.
			if (RowCount <= 1) return;

			// Clears the old covered ranges of this column first; without this, ranges left from
			// before a sort would overlap the new runs.
			CoveredRanges.Remove(GridRangeInfo.Col(col));

			int xi;

			int nRows = this.RowCount;
			int nCols = this.ColCount;

			// Once the grid has more cells than dataArray holds, it falls back to reading cell
			// text so indexing never leaves the array.
			if (dataArray.Length < (nRows * nCols))
			{
				SetCellCoveringOld(col);
				return;
			}

			int lastrow = 1;
			string pval = (string)dataArray.GetValue(lastrow-1, col-1);

			// The loop runs one row past a run before closing it, so a run of rows 1..3 with row 4
			// different covers rows 1..3; a run of length 1 adds no range.
			for (xi = lastrow; xi <= nRows; xi++)
			{
				if ((string)dataArray.GetValue(xi-1, col-1) != pval)
				{
					if (xi - lastrow > 1)
					{
						this.Model.CoveredRanges.Add(GridRangeInfo.Cells(lastrow, col, xi - 1, col));
						// Top alignment keeps the merged text on the first row of the run rather
						// than centred across it.
						this[lastrow, col].VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Top;
					}
					lastrow = xi;
					pval = (string)dataArray.GetValue(lastrow-1, col-1);
				}
			}
			// The final run is closed after the loop, when xi is nRows+1; a single trailing row
			// leaves lastrow equal to nRows and adds nothing.
			if (lastrow != xi-1)
			{
				this.Model.CoveredRanges.Add(GridRangeInfo.Cells(lastrow, col, xi - 1, col));
				this[lastrow, col].VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Top;
			}

		}

		private void SetCellCoveringOld(int col)
		{
			if (RowCount <= 1) return;

			CoveredRanges.Remove(GridRangeInfo.Col(col));

			int xi;

			int nRows = this.RowCount;

			int lastrow = 1;

			for (xi = lastrow; xi <= nRows; xi++)
			{

				if (this[xi, col].Text != this[lastrow, col].Text)
				{
					if (xi - lastrow > 1)
					{
						this.Model.CoveredRanges.Add(GridRangeInfo.Cells(lastrow, col, xi - 1, col));
						this[lastrow, col].VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Top;
					}
					lastrow = xi;
				}
			}
			if (lastrow != xi-1)
			{
				this.Model.CoveredRanges.Add(GridRangeInfo.Cells(lastrow, col, xi - 1, col));
				this[lastrow, col].VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Top;
			}
		}

		protected virtual void InitializeQuickFilters()
		{
			// create arrays for the quick filter
			int nRows = this.RowCount;
			int nCols = this.ColCount;

			// Same rule as covering: fall back to cell text when dataArray is smaller than the
			// grid.
			if (dataArray.Length < (nRows * nCols))
			{
				InitializeQuickFiltersOld();
				return;
			}

			this.quickFilters = new QuickFilter[this.ColCount];
			for (int y = 1; y <= this.ColCount; y++)
			{
				quickFilters[y-1] = new QuickFilter(this, y);
				quickFilters[y-1].SetAllFiltersClicked += new EventHandler(GridControl_SetAllFiltersClicked);

				string newValue = "";
				strPrev = "";

				for (int x = 1; x <= this.RowCount; x++)
				{
					newValue = (string)dataArray.GetValue(x-1, y-1);
					
					// strPrev starts empty for each column, so only a value equal to the one just
					// before is skipped here; AddItem skips any other repeat.
					if (strPrev != newValue)
					{
						quickFilters[y-1].AddItem(newValue);
						strPrev = newValue;
					}
				}
			}
		}

		protected virtual void InitializeQuickFiltersOld()
		{
			this.quickFilters = new QuickFilter[this.ColCount];
			for (int y = 1; y <= this.ColCount; y++)
			{
				quickFilters[y-1] = new QuickFilter(this, y);
				quickFilters[y-1].SetAllFiltersClicked += new EventHandler(GridControl_SetAllFiltersClicked);

				for (int x = 1; x <= this.RowCount; x++)
				{
					// Adds every cell text, repeats included, in row order.
					quickFilters[y-1].AddItem(this[x, y].Text);
				}
			}
		}

		/// <summary>
		/// col is 1-based and must be within 1..ColCount, since quickFilters is indexed by col-1;
		/// quickFilters must already be set by PrepareGridData.
		/// </summary>
		protected virtual void ShowQuickFilter(int col)
		{
			if (this.quickFilters[col-1] != null)
				this.quickFilters[col-1].Show();
		}

		#endregion

		#region overrides
		protected override void OnDrawCell(GridDrawCellEventArgs e)
		{
			// Header cells are drawn by hand: background, the quick filter icon at the right edge,
			// then the sort arrow, then the text in the width left over.
			if (e.RowIndex == 0)
			{
				Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
				UIManager.DrawBackground((Control)this, e.Graphics, UIManager.PartType.GridHeader, UIManager.StateType.None, rect);

				GridCustomData cd = this[e.RowIndex, e.ColIndex].Tag as GridCustomData;
				if (cd != null && cd.UseQuickFilter)
				{
					Image img = imageList.Images[0];
					e.Graphics.DrawImageUnscaled(img, rect.X + rect.Width - img.Width - 2, rect.Y + (rect.Height-img.Height)/2);

					// Cuts the text area so the label does not overlap the filter icon.
					rect.Width -= (img.Width-2);
				}

				if (this.sortColumn == e.ColIndex)
				{
					if (cd != null)
					{
						UIManager.DrawArrow(e.Graphics, cd.SortType, new Rectangle(rect.Right - UIManager.Measurement.GridHeaderSortArrowWidth * 3, rect.Y, UIManager.Measurement.GridHeaderSortArrowWidth, rect.Height));
						rect.Width -= UIManager.Measurement.GridHeaderSortArrowWidth;
					}
				}
				UIManager.DrawText(e.Graphics, UIManager.PartType.GridHeader, UIManager.StateType.None, this[e.RowIndex, e.ColIndex].Text, UIManager.Font.GridHeader, RowStyles[e.RowIndex].TextColor, ContentAlignment.MiddleLeft, rect);

				// Cancel stops the base grid from painting over the custom header.
				e.Cancel = true;

				return;
			}

			base.OnDrawCell(e);
		}
		#endregion

		#region event handlers
		protected void GridControl_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{
			// Reports the first cell of the top selected row, its row index and the number of
			// selection ranges.
			if (this.AllowSelection == GridSelectionFlags.None) return;

			if (this.GridRowSelectionChangedEvent != null)
				this.GridRowSelectionChangedEvent(sender, new GridRowSelectionChangedEventArgs(this[e.Range.Top, 1].Text, e.Range.Top, this.Selections.Count));
		}

		// Handles coloring for "covered" cells by testing if any selections intersect the range of those cells.
		// Also handles the highlighting of individual cell selections.
		// GetSelectedRows(true, false) -- true means only return full rows, false means not restricted to body of table rows only (exclude header rows)
		// AnyRangeIntersects() -- test if a range intersects any selections
		private void GridControl_PrepareViewStyleInfo(object sender, Syncfusion.Windows.Forms.Grid.GridPrepareViewStyleInfoEventArgs e)
		{
			if (this.AllowSelection == GridSelectionFlags.None) return;

			// don't process row and column headers
			if (e.RowIndex > 0 && e.ColIndex > 0)
			{
				Syncfusion.Windows.Forms.Grid.GridRangeInfo rg;
				// test if cell is "covered", if so return containing range info
				bool covered = this.Model.CoveredRanges.Find(e.RowIndex, e.ColIndex, out rg);
				// A merged cell is fully highlighted only when the selection holds its whole
				// range; a partial overlap gets the secondary highlight.
				if (covered)
				{
					// are any range selections intersecting with the cell range?
					if (this.Selections.GetSelectedRows(true, false).AnyRangeIntersects(rg))
					{
						// are any range selections containing the entire cell range?
						if (this.Selections.GetSelectedRows(true, false).AnyRangeContains(rg))
						{
							e.Style.BackColor = UIManager.Color.GridCellHighlight;
							e.Style.TextColor = UIManager.Color.GridCellHighlightText;
						}
						else
						{
							e.Style.BackColor = UIManager.Color.GridCellHighlight2;
						}
					}
				}
				else
				{
					try
					{
						// are any range selections intersecting with the cell range?
						if (this.Selections.GetSelectedRows(true, false).AnyRangeIntersects(GridRangeInfo.Cell(e.RowIndex, e.ColIndex)))
						{
							e.Style.BackColor = UIManager.Color.GridCellHighlight;
							e.Style.TextColor = UIManager.Color.GridCellHighlightText;
						}
					}
					catch(Exception)
					{ }
				}
			}
		}

		// handles left mouse click: on a column header it either pops up the quick filter (click outside the header text)
		// or sorts the column; on a body cell it selects the covered range containing the cell
		private void GridControl_CellClick(object sender, Syncfusion.Windows.Forms.Grid.GridCellClickEventArgs e)
		{
			if (e.MouseEventArgs.Button == MouseButtons.Left &&
				e.ColIndex > 0
				)
			{
				if (e.RowIndex == 0)
				{
					GridCustomData cd = this[0, e.ColIndex].Tag as GridCustomData;
					if (cd == null)
					{
						this[0, e.ColIndex].Tag = new GridCustomData();
						cd = this[0, e.ColIndex].Tag as GridCustomData;
					}

					Point pt = new Point(e.MouseEventArgs.X, e.MouseEventArgs.Y);
					
					// Get the GridStyleInfo object that represents the pressed cell.
					GridStyleInfo cellInfo = this.Model[e.RowIndex, e.ColIndex];

					// Get the cell renderer based on the cell's CellType.
					GridCellRendererBase cellRender = this.CellRenderers[cellInfo.CellType];

					// Get the cell layout object that stores size and position information about
					// basic parts of the cell (whole client area of the cell, whole text area within this cell,
					// text area where cell text is currently displayed).
					GridCellLayout layout = cellRender.GetCellLayout(e.RowIndex, e.ColIndex, cellInfo);

					// A hit counts only inside the cell but outside its text, which is where the
					// filter icon sits because the header style's right margin equals the icon
					// width.
					bool hitTest = !layout.TextRectangle.Contains(pt) && layout.ClientRectangle.Contains(pt);

					if (cd.UseQuickFilter)
					{
						if (hitTest)
						{
							this.ShowQuickFilter(e.ColIndex);
							return;
						}
					}

					this.BeginUpdate();
					this.SortCol(e.ColIndex);
					this.EndUpdate();
					this.CopyGridToDataArray();
					// Sorting reorders rows, so merged ranges are rebuilt afterwards.
					this.SetCoveringOnSelectedColumns();
					this.Refresh();

					return;
				}
				else
				{
					this.BeginUpdate();

					this.CheckCellSelection(e.RowIndex, e.ColIndex);

					this.EndUpdate();
					this.Refresh();
				}
			}
		}

		// copies the body cell text back into dataArray so it follows the grid row order
		private void CopyGridToDataArray()
		{
			int nRows = Math.Min(this.RowCount, dataArray.GetLength(0));
			int nCols = Math.Min(this.ColCount, dataArray.GetLength(1));
			for (int r = 1; r <= nRows; r++)
				for (int c = 1; c <= nCols; c++)
					dataArray.SetValue(this[r, c].Text, r-1, c-1);
		}

		// used by derived classes to override cell selection
		protected virtual void CheckCellSelection(int row, int col)
		{
			if (this.AllowSelection == GridSelectionFlags.None) return;

			// if this is a covered range, then select entire covered range and not just the cell that is clicked
			Syncfusion.Windows.Forms.Grid.GridRangeInfo rg;
			if (this.Model.CoveredRanges.Find(row, col, out rg))
			{
				// Selects whole rows spanning the merged range so every row behind a merged cell
				// is highlighted.
				this.Selections.Add(GridRangeInfo.Rows(rg.Top, rg.Bottom));
			}
		}

		// stop current cell editing and perform base OnDeactivated(e)
		protected override void OnDeactivated(EventArgs e)
		{
			if (this.CurrentCell != null && this.CurrentCell.IsEditing)
				this.CurrentCell.CancelEdit();

			base.OnDeactivated (e);
		}

		// SortCol(int col) -- handle the sortcol event, if user clicked on a col header then call sortCol to sort in ascending order.  If user clicked on the
		// same col header, they resort in descending order
		public void SortCol(int col)
		{
			// Finishes an edit first so the value being typed is part of the sort.
			if (this.CurrentCell.IsEditing)
				this.CurrentCell.EndEdit();

			ListSortDirection sortOn = ListSortDirection.Ascending;
			this.sortColumn = col;
			// Without a header Tag the column always sorts ascending; with one the stored
			// direction flips on each click.
			if(this[0, col].HasTag)
			{
				if (((GridCustomData)this[0, col].Tag).SortType == ListSortDirection.Ascending)
					sortOn = ListSortDirection.Descending;
				else
					sortOn = ListSortDirection.Ascending;
				((GridCustomData)this[0, col].Tag).SortType = sortOn;
			}
			
			// resort in ascending or descending order depending on the sortOn variable value.  
			this.Data.SortByColumn(col, sortOn);

			this.Refresh();
		}

		// used to parse XML data and extract "text" from an xpath to inner text of an element
		protected string GetXmlNodeText(XmlNode node, string xPath)
		{
			string result = "";

			try
			{
				XmlNode resultNode = node.SelectSingleNode(xPath);
				if (resultNode != null)
				{
					result = resultNode.InnerText;
				}
			}
			catch{}

			// Returns an empty string when the node is missing or the XPath throws; the result is
			// trimmed.
			return result.Trim();
		}

		// used to parse XML data and extract "xml" from an xpath to innerxml of an element
		protected string GetXmlNodeInnerXml(XmlNode node, string xPath)
		{
			string result = "";

			try
			{
				XmlNode resultNode = node.SelectSingleNode(xPath);
				if (resultNode != null)
				{
					result = resultNode.InnerXml;
				}
			}
			catch{}

			return result;
		}

		protected string GetXMLAttributeValue(XmlNode node, string xPath, string xattib)
		{
			string result = "";
			try
			{
				XmlNode resultNode = node.SelectSingleNode(xPath);
				if (resultNode != null)
				{
					// A missing attribute throws inside the try and gives an empty string.
					result = resultNode.Attributes[xattib].Value;
				}
			}
			catch{}

			return result;
		}

		private int GetColumnRightLocation(int col)
		{
			int actualCol = col;
			int colLocation = 0;

			if (actualCol <= 1)
			{
				return 0;
			}

			if (actualCol > ColCount)
			{
				return Width - HScrollBar.Value;
			}

			for (int counter=1; counter<=actualCol; counter++)
			{
				colLocation = colLocation + ColWidths[counter];
			}
			return colLocation -  HScrollBar.Value;
		}

		// adjusts the last column width to the gridcontrol client window width
		private void GridControl_SizeChanged(object sender, System.EventArgs e)
		{
			// A hidden last column (width 0) is left alone.
			if (ColWidths[ColCount] == 0) return;

			// Despite the name this is the total width of all columns; only the shortfall against
			// the client width goes to the last column, so it grows and never shrinks.
			int lastColWidth = ColWidths.GetTotal(1, ColCount);
			if (lastColWidth < ClientSize.Width)
				ColWidths[ColCount] += ClientSize.Width - lastColWidth;
		}

		private void GridControl_CurrentCellMoving(object sender, GridCurrentCellMovingEventArgs e)
		{
			if (this.AllowSelection == GridSelectionFlags.None) return;

			// Keeps the current cell in hidden column 0, so clicks select rows instead of
			// activating editable cells.
			e.ColIndex = 0;
		}

		private void GridControl_CurrentCellActivating(object sender, GridCurrentCellActivatingEventArgs e)
		{
			if (this.AllowSelection == GridSelectionFlags.None) return;

			e.ColIndex = 0;
			this.RefreshRange(GridRangeInfo.Col(this.sortColumn));
		}

		private void GridControl_SetAllFiltersClicked(object sender, EventArgs e)
		{
			for (int col = 1; col <= ColCount; col++)
			{
				quickFilters[col-1].SetFilter();
			}
		}

		private void GridControl_CurrentCellKeyDown(object sender, KeyEventArgs e)
		{
			// Blocks Delete on cells that are not text boxes, so read-only cells cannot be
			// cleared.
			if (this[this.CurrentCell.RowIndex, this.CurrentCell.ColIndex].CellType != "TextBox" && e.KeyCode == Keys.Delete)
				e.Handled = true;
		}

		// event handler used to block resizing of columns that don't allow it and to auto fit columns on double click
		private void GridControl_ResizingColumns(object sender, GridResizingColumnsEventArgs e)
		{
			GridCustomData cd = this[0, e.Columns.Left].Tag as GridCustomData;
			if (cd != null)
			{
				if (!cd.AllowColumnResize)
				{
					e.Cancel = true;
					return;
				}
			}

			if (e.Reason == Syncfusion.Windows.Forms.Grid.GridResizeCellsReason.ByDoubleClick)
			{
				// handle auto column width
				this.ColWidths.ResizeToFit(this.ViewLayout.VisibleCellsRange.IntersectRange(e.Columns),
										Syncfusion.Windows.Forms.Grid.GridResizeToFitOptions.IncludeHeaders | Syncfusion.Windows.Forms.Grid.GridResizeToFitOptions.ResizeCoveredCells);
				// Cancels the built-in double-click resize because ResizeToFit has already set the
				// widths.
				e.Cancel = true;
			}
		}
		#endregion
	}
}
