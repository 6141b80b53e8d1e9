/*
 * Builds a context menu for one grid column whose value items hide or show the grid rows that hold
 * each value. The menu starts with three fixed items (clear, set and a separator), followed by one
 * value item per distinct text passed to AddItem, kept in sorted order. A checked value item means
 * its rows are shown; an unchecked one hides them. Hidden values are recorded per grid in the
 * static FilterList as "column=text" keys, so filters on different columns of one grid combine.
 * Show refreshes which items are enabled and opens the menu under the header row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Every menu item in a QuickFilter must be of this type, separator included, because the loops
	/// below cast each entry of MenuItems to it.
	/// </summary>
	public class QuickFilterItem : MenuItem
	{
		public QuickFilterItem( string itemText) : base(itemText)
		{
		}
	}

	public class QuickFilter : System.Windows.Forms.ContextMenu
	{
		#region variables
		/// <summary>
		/// The count of fixed items at the head of the menu; each loop skips this many before
		/// treating items as column values.
		/// </summary>
		protected const int numOfStandardMenuItems = 3;
		protected QuickFilterItem setThisFilterItem;
		protected QuickFilterItem setAllFiltersItem;
		protected QuickFilterItem clearThisFilterItem;
		/// <summary>
		/// Shared by every QuickFilter in the process: one filter list per grid, whose keys are
		/// "column=text", e.g. "2=Offline".
		/// </summary>
		public static Hashtable FilterList = null;
		#endregion

		#region public properties

		protected GridControl parentGrid;
		public GridControl ParentGrid
		{
			get
			{
				return this.parentGrid;
			}
			set
			{
				this.parentGrid = value;
			}
		}

		/// <summary>
		/// The grid column whose cells this menu filters; Show does nothing when it is zero or
		/// negative.
		/// </summary>
		protected int relatedGridColumn = 0;

		public int RelatedGridColumn
		{
			get
			{
				return this.relatedGridColumn;
			}
			set
			{
				this.relatedGridColumn = value;
			}
		}
		#endregion

		public QuickFilter()
			: this(null, 0)
		{
		}

		public QuickFilter(GridControl parentGrid, int relatedGridColumn)
		{
			this.parentGrid = parentGrid;
			this.relatedGridColumn = relatedGridColumn;
			
			clearThisFilterItem = new QuickFilterItem(LocalizableResources.GetString("string.ClearThisFilter"));
			setThisFilterItem = new QuickFilterItem(LocalizableResources.GetString("string.SetThisFilter"));

			if (QuickFilter.FilterList == null)
			{
				QuickFilter.FilterList = new Hashtable();
			}

			// The order matters: UpdateItems enables index 0 as the clear item and index 1 as the
			// set item, and value items start at index 3.
			this.MenuItems.Add(clearThisFilterItem);
			this.MenuItems.Add(setThisFilterItem);
			this.MenuItems.Add(new QuickFilterItem("-"));

			clearThisFilterItem.Click += new EventHandler(clearThisFilterItem_Click);
			setThisFilterItem.Click += new EventHandler(setThisFilterItem_Click);

		}
		
		/// <summary>
		/// Inserts a value item, already checked, in ascending order by string comparison. It does
		/// nothing for blank text or text that is already present. For example, with value items
		/// "A" and "C", adding "B" skips the three fixed items (index 3), passes "A" (index 4) and
		/// stops at "C", so "B" is inserted at index 4. The scan relies on the value items already
		/// being sorted.
		/// </summary>
		public void AddItem(string newItemText)
		{
			bool foundExistingItem = false;
			int insertPositionIndex = 0;

			if(newItemText.Trim() == "")
			{
				return;
			}

			foreach(QuickFilterItem aItem in this.MenuItems)
			{
				if(insertPositionIndex < numOfStandardMenuItems)
				{
					insertPositionIndex ++;
					continue;
				}

				if(aItem.Text.CompareTo(newItemText) > 0)
				{
					// put new item one position ahead of this one
					break;
				}
				else
				{
					if(aItem.Text == newItemText)
					{
						foundExistingItem = true;
						break;
					}
					insertPositionIndex ++;
				}
			}

			if(!foundExistingItem)
			{
				QuickFilterItem newitem = new QuickFilterItem(newItemText);
				newitem.Checked = true;
				newitem.Click += new EventHandler(dataItem_Click);
				this.MenuItems.Add(insertPositionIndex, newitem);
			}
		}

		public void Show()
		{
			int clickX = 0;
			int colHeight = 0;

			if(this.parentGrid == null || this.relatedGridColumn <= 0)
			{
				return;
			}

			// Row 0 is the header row, so its height places the menu just below the column
			// headers, 20 pixels to the left of the pointer.
			colHeight = this.parentGrid.RowHeights[0];

			UpdateItems();

			clickX = parentGrid.PointToClient(Control.MousePosition).X - 20;

			this.Show(this.parentGrid, new Point(clickX, colHeight));
		}

		#region event handler
		public event EventHandler SetAllFiltersClicked;

		protected virtual void OnClearThisFilterClicked(object sender, EventArgs e)
		{
			ClearThisFilter();
		}

		protected virtual void OnSetThisFilterClicked(object sender, EventArgs e)
		{
			this.SetFilter();
		}

		protected virtual void OnSetAllFiltersClicked(object sender, EventArgs e)
		{
			if(SetAllFiltersClicked != null)
			{
				SetAllFiltersClicked(sender, e);
			}
		}
		#endregion

		/// <summary>
		/// First records the item's state in this grid's filter list, then shows or hides each data
		/// row (rows 1 to RowCount) whose cell in this column equals the item's text. An unchecked
		/// item adds a key such as "2=Offline" and hides those rows; a duplicate Add throws, and
		/// the empty catch ignores it. A checked item removes its key, but a matching row reappears
		/// only if none of its cells in columns 1 to ColCount still matches a recorded key. For
		/// example, a row that also holds "Linux" in column 3 stays hidden while "3=Linux" is
		/// recorded.
		/// </summary>
		public void FilterGrid(QuickFilterItem selectedItem)
		{

			string thisText;
			int rowCount = this.parentGrid.RowCount;
			int colCount = this.parentGrid.ColCount;

			try
			{
				if(selectedItem.Checked)
				{
					GridFilterList().Remove(this.relatedGridColumn.ToString() + "=" + selectedItem.Text);
				}
				else
				{
					GridFilterList().Add(this.relatedGridColumn.ToString() + "=" + selectedItem.Text, "");
				}
			}
			catch
			{
			}

			try
			{
				for(int rowIndex=1; rowIndex <= rowCount; rowIndex ++)
				{
					thisText = this.parentGrid[rowIndex, this.relatedGridColumn].Text;

					if(thisText == selectedItem.Text)
					{
						if(selectedItem.Checked)
						{
							// check if this row's text in other columns has been filtered
							// if so, keep the row hidden
							bool HasOtherColumnFiltered = false;

							for(int colIndex = 1; colIndex <= colCount; colIndex ++)
							{
								string filterListKey = colIndex.ToString() + "=" + parentGrid[rowIndex, colIndex].Text;

								if(GridFilterList().Contains(filterListKey))
								{
									HasOtherColumnFiltered = true;
									break;
								}
							}
							if(!HasOtherColumnFiltered)
							{
								this.parentGrid.HideRows[rowIndex] = false;
							}
						}
						else
						{
							this.parentGrid.HideRows[rowIndex] = true;
						}
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Checks every enabled, unchecked value item through SetColumnFilter, so rows hidden by
		/// this column's filter can reappear, then repaints the grid.
		/// </summary>
		public void SetFilter()
		{
			this.parentGrid.BeginUpdate();
			this.SetColumnFilter(this);
			this.parentGrid.EndUpdate();
			this.parentGrid.Refresh();
		}

		protected virtual void SetColumnFilter(QuickFilter quickFilter)
		{
			int index = 0;

			this.parentGrid.BeginUpdate();

			foreach (QuickFilterItem aItem in quickFilter.MenuItems)
			{
				if(index < numOfStandardMenuItems)
				{
					index ++;
					continue;
				}

				// Disabled items are left alone; UpdateItems disables a value only when it has no
				// recorded key and no visible row.
				if(!aItem.Enabled)
				{
					continue;
				}

				if(aItem.Checked)
				{
					continue;
				}

				aItem.Checked = true;
				quickFilter.FilterGrid(aItem);
			}
			this.parentGrid.EndUpdate();
		}

		/// <summary>
		/// Unchecks every enabled, checked value item, which hides the rows holding those values,
		/// then repaints the grid.
		/// </summary>
		protected virtual void ClearThisFilter()
		{
			int index = 0;
			this.parentGrid.BeginUpdate();
			foreach (QuickFilterItem aItem in this.MenuItems)
			{
				if(index < numOfStandardMenuItems)
				{
					index ++;
					continue;
				}

				if(!aItem.Enabled)
				{
					continue;
				}

				if(!aItem.Checked)
				{
					continue;
				}

				aItem.Checked = false;
				FilterGrid(aItem);
			}
			this.parentGrid.EndUpdate();
			this.parentGrid.Refresh();
		}

		/// <summary>
		/// Toggles the clicked value, applies it to the grid and repaints. It then reopens the menu
		/// at the pointer so several values can be toggled in turn. Exceptions from EndUpdate are
		/// swallowed.
		/// </summary>
		protected virtual void OnDataItemClicked(object sender, EventArgs e)
		{
			QuickFilterItem selectedItem = sender as QuickFilterItem;

			if(selectedItem == null)
			{
				return;
			}

			selectedItem.Checked = !selectedItem.Checked;

			this.parentGrid.BeginUpdate();
			FilterGrid(selectedItem);
			try
			{
				this.parentGrid.EndUpdate();
			}
			catch(Exception)
			{
			}
			this.parentGrid.Refresh();
			Show();
		}

		/// <summary>
		/// Recomputes each value item's Enabled flag. Items with a recorded key stay enabled so
		/// they can be checked again; other items are enabled only if a visible row holds their
		/// text. The checked and unchecked flags that enable the first two menu items are read from
		/// each item's Enabled value before this pass changes it.
		/// </summary>
		protected virtual void UpdateItems()
		{
			bool uncheckedItemFound = false;
			bool checkedItemFound = false;
			int itemCount = this.MenuItems.Count;

			bool found;
			string colText;
			int index = 0;
			int rowIndex;

			foreach(QuickFilterItem aItem in this.MenuItems)
			{
				if(index < numOfStandardMenuItems)
				{
					index ++;
					continue;
				}

				if(aItem.Enabled)
				{
					if(aItem.Checked)
					{
						checkedItemFound = true;
					}
					else
					{
						uncheckedItemFound = true;
					}
				}

				string filterListKey = this.relatedGridColumn.ToString() + "=" + aItem.Text;

				if(GridFilterList().Contains(filterListKey))
				{
					aItem.Enabled = true;
					continue;
				}

				found = false;
				for(rowIndex = 1; rowIndex <= this.parentGrid.RowCount; rowIndex ++)
				{
					colText = this.parentGrid[rowIndex, this.relatedGridColumn].Text;

					if(aItem.Text == colText && this.parentGrid.HideRows[rowIndex] == false)
					{
						found = true;
						break;
					}
				}

				aItem.Enabled = found;
				index ++;
			}
			this.MenuItems[0].Enabled = checkedItemFound;
			this.MenuItems[1].Enabled = uncheckedItemFound;

		}

		/// <summary>
		/// Returns this grid's key table from the shared FilterList. On first use it creates the
		/// table and hooks the grid's Disposed event, so the handler is added only once per grid.
		/// </summary>
		private Hashtable GridFilterList()
		{
			Hashtable list = (Hashtable)QuickFilter.FilterList[this.parentGrid];
			if(list == null)
			{
				list = new Hashtable();
				QuickFilter.FilterList[this.parentGrid] = list;
				// The list goes with its grid, so a closed grid is not kept alive.
				this.parentGrid.Disposed += new EventHandler(parentGrid_Disposed);
			}
			return list;
		}

		/// <summary>
		/// Because the handler is static, the grid's event keeps no QuickFilter instance reachable.
		/// </summary>
		private static void parentGrid_Disposed(object sender, EventArgs e)
		{
			QuickFilter.FilterList.Remove(sender);
		}

		/// <summary>
		/// The private click handlers forward to the protected virtual On methods, which subclasses
		/// can override.
		/// </summary>
		private void setThisFilterItem_Click(object sender, EventArgs e)
		{
			this.OnSetThisFilterClicked(sender, e);
		}

		private void setAllFiltersItem_Click(object sender, EventArgs e)
		{
			this.OnSetAllFiltersClicked(sender, e);
		}

		private void dataItem_Click(object sender, EventArgs e)
		{
			this.OnDataItemClicked(sender, e);
		}

		private void clearThisFilterItem_Click(object sender, EventArgs e)
		{
			this.OnClearThisFilterClicked(sender, e);
		}
	}
}
