/*
 * Sets up a non-selectable permission grid with a hidden id, read-only name, exclusive type combo
 * box, username text box and masked password column.
 */
using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// PermissionGrid Class
	/// </summary>
	public class PermissionGrid : GridControl
	{
		#region Constructors

		/// <summary>
		/// PermissioGrid constructor
		/// </summary>
		public PermissionGrid() 
		{
			MyInitializeComponent();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Init standard grid settings
		/// </summary>
		private void MyInitializeComponent() 
		{
			AllowSelection = GridSelectionFlags.None;
			ListBoxSelectionMode=System.Windows.Forms.SelectionMode.None;

			ColCount = 5;
			RowCount = 0;

			ColWidths[0] = 0;
			this[0, 1].Text = "Id";
			ColWidths[1] = 0;
			this[0, 2].Text = "Name";
			ColWidths[2] = 160;
			ColStyles[2].ReadOnly = true;
			this[0,3].Text = "Type";
			ColWidths[3] = 160;
			ColStyles[3].CellType = "ComboBox";
			ColStyles[3].DropDownStyle = GridDropDownStyle.Exclusive;
			this[0,4].Text = "Username";
			ColWidths[4] = 160;
			ColStyles[4].CellType = "TextBox";
			this[0,5].Text = "Password";
			ColWidths[5] = 160;
			ColStyles[5].CellType = "OriginalTextBox";
			ColStyles[5].PasswordChar='*';
		}
		#endregion
	}
}
