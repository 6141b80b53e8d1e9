/*
 * Event data for a change in grid row selection: the text of the first cell of the topmost
 * selected row, that row's index and the number of selected rows. The values are set once in the
 * constructor and exposed through getters only.
 */
using System;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	public class GridRowSelectionChangedEventArgs : EventArgs
	{
		#region protected members

		protected string _selectedTopFirstCellText;
		protected int _selectedTopRowIndex;
		protected int _selectedRowCount;
			
		#endregion

		/// <summary>
		/// Values are stored as given, with no range checks.
		/// </summary>
		public GridRowSelectionChangedEventArgs(string selectedTopFirstCellText, int selectedTopRowIndex, int selectedRowCount)
		{
			_selectedTopFirstCellText = selectedTopFirstCellText;
			_selectedTopRowIndex = selectedTopRowIndex;
			_selectedRowCount = selectedRowCount;
		}

		#region public properties

		public string SelectedTopFirstCellText
		{
			get
			{
				return _selectedTopFirstCellText;
			}
		}

		public int SelectedTopRowIndex
		{
			get
			{
				return _selectedTopRowIndex;
			}
		}

		public int SelectedRowCount
		{
			get
			{
				return _selectedRowCount;
			}
		}

		#endregion
	}
}
