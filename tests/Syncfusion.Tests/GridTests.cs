/*
 * Fills the console's grid controls from report XML and then drives them as a user would. Their
 * protected mouse and keyboard handlers are called through reflection, and the tests check cell
 * text, covered ranges, sorting, selection, in-place editing and column sizing. Each grid is sized
 * and placed on a Form through Shown, so that ViewLayout can map a row and column to pixel points.
 * Click uses those points to aim at the middle of a cell. The last test pages a grid through
 * SyncfusionGridPrintable onto a bitmap and checks that hidden rows shorten the printout.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BELMEDOR.UI.Base.Grid;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

namespace Syncfusion.Tests
{
	using GridControl = BELMEDOR.UI.Common.Controls.GridControl;

	/// <summary>
	/// The Syncfusion stand-in's grid, driven through the console's own grids (BELMEDOR.UI.Common) and the grid
	/// printer (BELMEDOR.UI.Base) the way the report pages drive them.
	/// </summary>
	public class GridTests
	{
		/// <summary>
		/// Three programs under two machines in one domain. The test below expects the all-z
		/// publisher to display as Unavailable, and PC-B's two programs to share one covered
		/// computer cell.
		/// </summary>
		private const string ByComputerXml =
			"<Report>" +
			"<M><dn>LAB</dn><mn>PC-B</mn>" +
			"<P><id>11</id><pb>Zeta Soft</pb><pn>Editor</pn><v>2.0</v></P>" +
			"<P><id>12</id><pb>zzzzz</pb><pn>Tool</pn><v>1.1</v></P>" +
			"</M>" +
			"<M><dn>LAB</dn><mn>PC-A</mn>" +
			"<P><id>13</id><pb>Alpha Inc</pb><pn>Viewer</pn><v>3.5</v></P>" +
			"</M>" +
			"</Report>";

		/// <summary>
		/// The usage counts 9, 100 and 10 give different orders when sorted as text (9, 100, 10
		/// descending) and as numbers (100, 10, 9 descending), so the sort test can tell which one
		/// ran.
		/// </summary>
		private const string ByProgramXml =
			"<Report>" +
			"<P><id>21</id><pb>Beta</pb><fn>Mail</fn><v>1</v><lu>9</lu></P>" +
			"<P><id>22</id><pb>Alpha</pb><fn>Paint</fn><v>2</v><lu>100</lu></P>" +
			"<P><id>23</id><pb>Gamma</pb><fn>Zip</fn><v>3</v><lu>10</lu></P>" +
			"</Report>";

		/// <summary>
		/// Walks up from the runtime type to the first class that itself declares the non-public
		/// method, because DeclaredOnly hides inherited members from GetMethod; starting at the
		/// most derived type finds any override first. If no class declares it, m stays null and
		/// the final call throws NullReferenceException.
		/// </summary>
		private static void Invoke(Control control, string method, EventArgs e)
		{
			MethodInfo m = null;
			for (Type t = control.GetType(); m == null && t != null; t = t.BaseType)
			{
				m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			}
			m.Invoke(control, new object[] { e });
		}

		// A left click in the middle of a cell, as the mouse gives it.
		private static void Click(GridControl grid, int row, int col)
		{
			// RowColToPoint gives the cell's top-left corner; adding half the column width and
			// half the row height puts the press in the middle of the cell, and the same arguments
			// serve both the down and the up event.
			Point p = grid.ViewLayout.RowColToPoint(row, col);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, p.X + grid.ColWidths[col] / 2, p.Y + grid.RowHeights[row] / 2, 0);
			Invoke(grid, "OnMouseDown", e);
			Invoke(grid, "OnMouseUp", e);
		}

		/// <summary>
		/// Undocking and a fixed 800x400 size give the grid a real client area, so layout and
		/// hit-testing see rows and columns even while the form is not shown.
		/// </summary>
		private static T Shown<T>(Form form, T grid) where T : GridControl
		{
			grid.Dock = DockStyle.None;
			grid.Size = new Size(800, 400);
			form.Controls.Add(grid);
			return grid;
		}

		/// <summary>
		/// Reads data rows 1 through RowCount and skips header row 0, which is why slot r - 1 is
		/// filled; for RowCount 3, rows 1, 2 and 3 land in slots 0, 1 and 2.
		/// </summary>
		private static string[] Column(GridControl grid, int col)
		{
			string[] texts = new string[grid.RowCount];
			for (int r = 1; r <= grid.RowCount; r++)
			{
				texts[r - 1] = grid[r, col].Text;
			}
			return texts;
		}

		[Fact]
		public void ReportGridFilledFromReportXmlHoldsItsRowsAndCoversRepeatedValues()
		{
			using (Form form = new Form())
			{
				SoftwareInventoryByComputerReportGrid grid = Shown(form, new SoftwareInventoryByComputerReportGrid());
				grid.PopulateGridData(ByComputerXml, true);

				// One row per P element, however many M groups hold them.
				Assert.Equal(3, grid.RowCount);
				Assert.Equal(new string[] { "11", "LAB", "PC-B", "Zeta Soft", "Editor", "2.0" },
					new string[] { grid[1, 1].Text, grid[1, 2].Text, grid[1, 3].Text, grid[1, 4].Text, grid[1, 5].Text, grid[1, 6].Text });
				// Column 4 is the publisher column, where the all-z value is shown as Unavailable.
				Assert.Equal(new string[] { "Zeta Soft", "Unavailable", "Alpha Inc" }, Column(grid, 4));
				// Domain repeats in every row and the first computer in two: those cells are merged.
				GridRangeInfo range;
				// The domain cell of row 3 is covered from row 1 to row 3, because all three rows
				// share LAB.
				Assert.True(grid.Model.CoveredRanges.Find(3, 2, out range));
				Assert.Equal(new int[] { 1, 3 }, new int[] { range.Top, range.Bottom });
				// PC-B's two rows share one computer cell spanning rows 1 to 2. PC-A's single row
				// (3, 3) has no covered range, and neither does the Editor program cell.
				Assert.True(grid.Model.CoveredRanges.Find(2, 3, out range));
				Assert.Equal(new int[] { 1, 2 }, new int[] { range.Top, range.Bottom });
				Assert.False(grid.Model.CoveredRanges.Find(3, 3, out range));
				Assert.False(grid.Model.CoveredRanges.Find(1, 5, out range));
			}
		}

		[Fact]
		public void ClearingTheSoftwareListWhenItIsEmptyKeepsTheColumnHeaders()
		{
			using (Form form = new Form())
			{
				// The Install Software page clears the list before filling it: Rows(1, 0) holds no row.
				SelectSoftwareGrid grid = Shown(form, new SelectSoftwareGrid());
				// ClearAll on an empty grid must not remove or blank header row 0.
				grid.ClearAll();

				Assert.Equal(0, grid.RowCount);
				Assert.Equal("Software Title", grid[0, 3].Text);
			}
		}

		[Fact]
		public void JobQueueLoadedAgainShowsOnlyTheJobsStillQueued()
		{
			using (Form form = new Form())
			{
				ReportJobQueueGrid grid = Shown(form, new ReportJobQueueGrid());
				grid.LoadReportData("queue", "<Report><J><jid>1</jid></J><J><jid>2</jid></J></Report>", true);
				Assert.Equal(2, grid.RowCount);

				// After job 1 is deleted the queue is loaded again without it.
				grid.LoadReportData("queue", "<Report><J><jid>2</jid></J></Report>", true);
				// A second load replaces the rows instead of appending to them, so only job 2
				// remains.
				Assert.Equal(new string[] { "2" }, Column(grid, 1));
			}
		}

		[Fact]
		public void HeaderClickSortsNumberColumnByValueAndTheNextClickReverses()
		{
			using (Form form = new Form())
			{
				SoftwareInventoryByProgramReportGrid grid = Shown(form, new SoftwareInventoryByProgramReportGrid());
				grid.PopulateGridData(ByProgramXml, true);

				// Usage Count is an Int32 column; its header tag starts ascending, so the first
				// click sorts descending.
				Click(grid, 0, 5);
				// The result is a numeric descending order; a text sort would give 9, 100, 10.
				Assert.Equal(new string[] { "100", "10", "9" }, Column(grid, 5));
				// Whole rows move with the sort: id 22 had 100, 23 had 10 and 21 had 9.
				Assert.Equal(new string[] { "22", "23", "21" }, Column(grid, 1));
				Click(grid, 0, 5);
				// The second click flips the header tag and sorts ascending.
				Assert.Equal(new string[] { "9", "10", "100" }, Column(grid, 5));

				// A column without a tag gets one on its first click, which also sorts descending.
				Click(grid, 0, 3);
				// Column 3, the program name, is sorted descending as text.
				Assert.Equal(new string[] { "Zip", "Paint", "Mail" }, Column(grid, 3));
				Assert.Equal(new string[] { "23", "22", "21" }, Column(grid, 1));
			}
		}

		[Fact]
		public void ClickSelectsTheRowWithoutEditingAndShiftDownExtendsIt()
		{
			using (Form form = new Form())
			{
				SoftwareInventoryByProgramReportGrid grid = Shown(form, new SoftwareInventoryByProgramReportGrid());
				grid.PopulateGridData(ByProgramXml, true);
				GridRowSelectionChangedEventArgs last = null;
				grid.GridRowSelectionChanged += delegate(object sender, GridRowSelectionChangedEventArgs e) { last = e; };

				// Software Title is a text box column, but a click in a selecting grid keeps the
				// current cell in hidden column 0 and selects the row.
				Click(grid, 2, 3);
				Assert.False(grid.CurrentCell.IsEditing);
				Assert.Equal(new int[] { 2, 0 }, new int[] { grid.CurrentCell.RowIndex, grid.CurrentCell.ColIndex });
				// The event reports the first cell text of the top selected row, here id 22 of row
				// 2.
				Assert.Equal("22", last.SelectedTopFirstCellText);
				Assert.Equal(2, last.SelectedTopRowIndex);
				Assert.Equal(1, grid.SelectionCount);

				// Shift+Down extends the selection from row 2 to row 3 and moves the current cell
				// to row 3, while the top row reported by the event stays 2.
				Invoke(grid, "OnKeyDown", new KeyEventArgs(Keys.Down | Keys.Shift));
				GridRangeInfoList rows = grid.Selections.GetSelectedRows(true, false);
				Assert.Equal(new int[] { 2, 3 }, new int[] { rows[0].Top, rows[0].Bottom });
				Assert.Equal(2, last.SelectedTopRowIndex);
				Assert.Equal(3, grid.CurrentCell.RowIndex);

				// A plain click replaces the extended range with the single row 1, whose id is 21.
				Click(grid, 1, 4);
				Assert.Equal("21", last.SelectedTopFirstCellText);
				Assert.Equal(1, grid.SelectionCount);
			}
		}

		[Fact]
		public void HeaderBorderDoubleClickFitsTheColumnUnlessItsTagForbidsResizing()
		{
			using (Form form = new Form())
			{
				SoftwareInventoryByProgramReportGrid grid = Shown(form, new SoftwareInventoryByProgramReportGrid());
				grid.PopulateGridData(ByProgramXml, true);
				// The left edge of column 4 in the header row is the right border of column 3, so
				// the double click lands on the border that sizes column 3.
				Point border = grid.ViewLayout.RowColToPoint(0, 4);
				MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, border.X, grid.RowHeights[0] / 2, 0);

				// Software Title is 200 wide; its widest text is far narrower.
				Invoke(grid, "OnMouseDoubleClick", at);
				int fitted = grid.ColWidths[3];
				// Only a range is checked, because the fitted width depends on font measurement.
				Assert.True(fitted > 20 && fitted < 200, "width " + fitted);

				// Dragging the border widens it.
				border = grid.ViewLayout.RowColToPoint(0, 4);
				at = new MouseEventArgs(MouseButtons.Left, 1, border.X, at.Y, 0);
				Invoke(grid, "OnMouseDown", at);
				Invoke(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, border.X + 40, at.Y, 0));
				Invoke(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, border.X + 40, at.Y, 0));
				// A 40-pixel drag adds exactly 40 to the fitted width.
				Assert.Equal(fitted + 40, grid.ColWidths[3]);

				// A header tag that forbids resizing stops both.
				grid[0, 3].Tag = new GridCustomData(false, false);
				border = grid.ViewLayout.RowColToPoint(0, 4);
				at = new MouseEventArgs(MouseButtons.Left, 1, border.X, at.Y, 0);
				Invoke(grid, "OnMouseDoubleClick", at);
				Invoke(grid, "OnMouseDown", at);
				Invoke(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, border.X + 40, at.Y, 0));
				// The width is still the earlier one, so neither the double click nor the drag
				// took effect.
				Assert.Equal(fitted + 40, grid.ColWidths[3]);
			}
		}

		/// <summary>
		/// Returns the first child control of the grid that is a T or a subclass of T, or null if
		/// there is none. The tests find in-place editors this way, among the grid's child
		/// controls.
		/// </summary>
		private static T Editor<T>(GridControl grid) where T : Control
		{
			foreach (Control c in grid.Controls)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		[Fact]
		public void LicenceCellsAreEditedInPlaceAndABlankLicenseeClickAddsARow()
		{
			using (Form form = new Form())
			{
				ManageLicenseComplianceChildGrid grid = Shown(form, new ManageLicenseComplianceChildGrid());
				grid.PopulateGridData("<L><le><id>7</id><sn>SN-1</sn><li>Lab</li><nl>5</nl><pd></pd><ed></ed><nt>old</nt></le></L>", true);
				form.Show();

				// This grid does not select rows, so a click on a text box cell opens its editor.
				Click(grid, 1, 8);
				Assert.True(grid.CurrentCell.IsEditing);
				TextBox editor = Editor<TextBox>(grid);
				Assert.Equal("old", editor.Text);
				editor.Text = "renewed";
				// Text typed into the editor shows through the renderer's ControlText before it is
				// saved to the cell.
				Assert.Equal("renewed", grid.CurrentCell.Renderer.ControlText);
				// Enter in the editor ends the edit and commits the text to the cell.
				Invoke(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Assert.False(grid.CurrentCell.IsEditing);
				Assert.Equal("renewed", grid[1, 8].Text);

				// The licence count passes the grid's validation when it is a number.
				Click(grid, 1, 3);
				Editor<TextBox>(grid).Text = "12";
				// EndEdit commits the value because "12" is numeric and so passes validation.
				grid.EndEdit();
				Assert.Equal("12", grid[1, 3].Text);

				// A click on the Licensee cell of a blank row adds the next blank row.
				grid.RowCount++;
				Click(grid, 2, 2);
				Assert.Equal(3, grid.RowCount);
				Editor<TextBox>(grid).Text = "Office";
				// Clicking another cell commits "Office" into row 2. Row 1 is not blank, so its
				// Licensee click adds no row and the count stays 3.
				Click(grid, 1, 2);
				Assert.Equal("Office", grid[2, 2].Text);
				Assert.Equal(3, grid.RowCount);
			}
		}

		[Fact]
		public void RenameEditsTheSoftwareTitleInPlaceAndRestoresRowSelection()
		{
			using (Form form = new Form())
			{
				BELMEDOR.UI.Common.Controls.AppPageComponents.ManageRenameControl control = new BELMEDOR.UI.Common.Controls.AppPageComponents.ManageRenameControl();
				form.Size = new Size(900, 600);
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				SoftwareInventoryByProgramReportGrid grid = control._softwareInventoryByProgramReportGrid;
				grid.PopulateGridData(ByProgramXml, true);
				form.Show();
				// Selects row 2, the Paint row, as the row to rename.
				Click(grid, 2, 2);

				// EditSoftware opens the current row's Software Title cell (column 3) and turns
				// selection off while editing.
				control.EditSoftware(null);
				Assert.True(grid.CurrentCell.IsEditing);
				Assert.Equal(new int[] { 2, 3 }, new int[] { grid.CurrentCell.RowIndex, grid.CurrentCell.ColIndex });
				Assert.Equal(GridSelectionFlags.None, grid.AllowSelection);
				Editor<TextBox>(grid).Text = "Paint Pro";

				grid.EndEdit();
				Assert.False(grid.CurrentCell.IsEditing);
				Assert.Equal("Paint Pro", grid[2, 3].Text);
				// Ending the edit restores Any selection and single-row list box mode.
				Assert.Equal(GridSelectionFlags.Any, grid.AllowSelection);
				Assert.Equal(SelectionMode.One, grid.ListBoxSelectionMode);
			}
		}

		[Fact]
		public void PermissionTypeIsChosenFromItsListAndPasswordIsMasked()
		{
			using (Form form = new Form())
			{
				PermissionGrid grid = Shown(form, new PermissionGrid());
				grid.RowCount = 1;
				System.Collections.Specialized.StringCollection types = new System.Collections.Specialized.StringCollection();
				types.AddRange(new string[] { "Domain", "Workgroup" });
				// With a choice list of two entries, column 3's editor is a drop-down list limited
				// to those entries.
				grid[1, 3].ChoiceList = types;
				grid[1, 5].Text = "secret";

				grid.CurrentCell.MoveTo(1, 3);
				grid.CurrentCell.BeginEdit();
				ComboBox combo = Editor<ComboBox>(grid);
				Assert.Equal(ComboBoxStyle.DropDownList, combo.DropDownStyle);
				Assert.Equal(2, combo.Items.Count);
				combo.SelectedIndex = 1;
				grid.EndEdit();
				Assert.Equal("Workgroup", grid[1, 3].Text);

				grid.CurrentCell.MoveTo(1, 5);
				grid.CurrentCell.BeginEdit();
				TextBox password = Editor<TextBox>(grid);
				// The password column's editor masks its text with '*'.
				Assert.Equal('*', password.PasswordChar);
				password.Text = "changed";
				// The window losing activation cancels the edit.
				Invoke(form, "OnDeactivate", EventArgs.Empty);
				Assert.False(grid.CurrentCell.IsEditing);
				Assert.Equal("secret", grid[1, 5].Text);

				// Name is read-only.
				grid.CurrentCell.MoveTo(1, 2);
				grid.CurrentCell.BeginEdit();
				// BeginEdit on the read-only Name column does not enter edit mode.
				Assert.False(grid.CurrentCell.IsEditing);
			}
		}

		[Fact]
		public void PrintablePagesAHundredRowsAndLeavesHiddenRowsOut()
		{
			using (Form form = new Form())
			using (Bitmap page = new Bitmap(850, 1100))
			using (Graphics g = Graphics.FromImage(page))
			{
				SoftwareInventoryByProgramReportGrid grid = Shown(form, new SoftwareInventoryByProgramReportGrid());
				System.Text.StringBuilder xml = new System.Text.StringBuilder("<Report>");
				for (int i = 1; i <= 100; i++)
				{
					xml.Append("<P><id>" + i + "</id><pb>Publisher " + i + "</pb><fn>Program " + i + "</fn><v>1." + i + "</v><lu>" + i + "</lu></P>");
				}
				grid.PopulateGridData(xml.Append("</Report>").ToString(), true);
				// A 750x1000 print area on an 850x1100 bitmap page.
				Rectangle printRect = new Rectangle(50, 50, 750, 1000);

				int all = PrintedPages(grid, g, printRect);
				Assert.True(all >= 3, "pages: " + all);

				// Hides the odd rows 1, 3, ... 99, which is 50 of the 100.
				for (int r = 1; r <= 100; r += 2)
				{
					grid.HideRows[r] = true;
				}
				int half = PrintedPages(grid, g, printRect);
				// Half the rows must need fewer pages, but no fewer than half as many; with 3
				// pages before, at least 1 (3 / 2 in integer division).
				Assert.True(half < all && half >= all / 2, "pages: " + half + " of " + all);
			}
		}

		// Counts the pages Print draws; they must match the count the printable announces.
		private static int PrintedPages(GridControl grid, Graphics g, Rectangle printRect)
		{
			// FitToPrint must succeed before the page count and paging are read.
			SyncfusionGridPrintable printable = new SyncfusionGridPrintable(grid);
			Assert.True(printable.FitToPrint(g, printRect));
			int announced = printable.GetPageCount(printRect);
			// Starts at 1 because the call to Print that returns false has still drawn the last
			// page; each call that returns true adds one more.
			int pages = 1;
			while (printable.Print(g, printRect))
			{
				pages++;
			}
			printable.Dispose();
			Assert.Equal(announced, pages);
			return pages;
		}
	}
}
