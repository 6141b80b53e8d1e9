/*
 * Editable child grid listing the licenses of one software group. PopulateGridData appends a row
 * per L/le element. A click on the Licensee cell of a blank row adds another row. Validation on
 * leaving a cell requires a licensee and a numeric license count, and it checks the two date
 * columns. Column 5 (license type) is hidden and is not filled from the XML.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// Summary description for ManageLicenseComplianceChildGrid.
	/// </summary>
	public class ManageLicenseComplianceChildGrid : GridControl
	{
		protected int _lastCurrentCellRowIndex = 1;
		protected int _lastCurrentCellColIndex = 1;

		#region Constructors

		/// <summary>
		/// ManageLicenseComplianceChildGrid constructor
		/// </summary>
		public ManageLicenseComplianceChildGrid() 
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

			ColCount = 8;
			RowCount = 0;

			this.CellClick +=new GridCellClickEventHandler(OnCellClick);
			this.CurrentCellValidating +=new System.ComponentModel.CancelEventHandler(OnCurrentCellEditingComplete);

			this[0, 1].Text = "Id";
			ColWidths[1] = 0;
			this[0, 4].Text = "Serial Number";
			ColWidths[4] = 240;
			ColStyles[4].CellType = "TextBox";
			this[0, 2].Text = "Licensee";
			ColWidths[2] = 120;
			ColStyles[2].CellType = "TextBox";
			this[0, 3].Text = "# of Licenses";
			ColWidths[3] = 100;
			ColStyles[3].CellType = "TextBox";
			ColStyles[3].CellValueType = typeof(int);
			this[0, 5].Text = "License Type";
			ColWidths[5] = 0;
			ColStyles[5].CellType = "ComboBox";
			this[0, 7].Text = "Expire Date";
			ColWidths[7] = 120;
			ColStyles[7].CellType = "TextBox";
			this[0, 8].Text = "Notes";
			ColWidths[8] = 200;
			ColStyles[8].CellType = "TextBox";
			this[0, 6].Text = "Purchase Date"; 
			ColWidths[6] = 120;
			ColStyles[6].CellType = "TextBox";
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The overriding function to populate a Syncfusion grid with data from the XML string passed from the server
		/// </summary>
		/// <param name="xmlData">the output data from inventory report API</param>
		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete) 
		{
			if (RowCount==0)
			{
				// On an empty grid the view is scrolled to the first data cell before loading.
				ScrollCellInView(1,1);
			}
			// Null or empty input returns before the grid is disabled or put into update mode, so
			// nothing changes.
			if (xmlData == null || xmlData == "")
			{
				return;
			}

			XmlDocument doc = new XmlDocument();
			
			// Any parse or lookup failure is swallowed. Rows added before the failure stay, and
			// the code after the catch still runs and re-enables the grid.
			try
			{
				doc.LoadXml(xmlData); // the report data
			
				int row = RowCount + 1;
				Enabled = false;
				BeginUpdate();

				// Each le element under an L root becomes one row; the parent grid wraps its
				// stored XML in an L element so this path matches.
				foreach (XmlNode lce in doc.SelectNodes("L/le")) // each license 
				{					
					// Add new rows to the grid
					RowCount++;

					// assign values to different columns of each new row
					this[row, 1].Text = GetXmlNodeText(lce,"./id");
					this[row, 4].Text = GetXmlNodeText(lce,"./sn");
					this[row, 2].Text = GetXmlNodeText(lce,"./li");
					this[row, 3].Text = GetXmlNodeText(lce,"./nl");
					this[row, 6].Text = GetXmlNodeText(lce,"./pd"); 
					this[row, 7].Text = GetXmlNodeText(lce,"./ed");
					this[row, 8].Text = GetXmlNodeText(lce,"./nt");

					row++;
				}				
			}
			catch 
			{
			}

			if (isLoadingComplete)
			{
				if (RowCount > 0)
				{
					PrepareGridData();
				}
			}
			EndUpdate();
			Enabled = true;
		}

		

	#endregion

		private void OnCellClick(object sender, GridCellClickEventArgs e)
		{
			// A click in the Licensee column of a row with no id and no licensee appends one more
			// blank row, so entry can continue below the trailing empty row.
			if ( this[e.RowIndex,1].Text == "" && e.ColIndex == 2 && this[e.RowIndex, 2].Text == "")
			{
				RowCount++;
			}			
		}
		private void OnCurrentCellEditingComplete(object sender, System.ComponentModel.CancelEventArgs e)
		{		
			// Validating runs when the current cell is about to lose focus; setting e.Cancel keeps
			// the user in the cell.
			if (this.CurrentCell.ColIndex == 2 && this.CurrentCell.Renderer.ControlText == "")
			{
				MessageBox.Show(LocalizableResources.GetString("string.MissingRequiredData"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The license count must be non-empty and parse as an int; e.g. "5" passes, while "5a"
			// or "" is rejected and focus stays in the cell.
			if (this.CurrentCell.ColIndex == 3 )
			{
				if (this.CurrentCell.Renderer.ControlText == "")
				{
					MessageBox.Show(LocalizableResources.GetString("string.MissingRequiredData"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					return;
				}
				try
				{
					int.Parse(this.CurrentCell.Renderer.ControlText);	
				}
				catch
				{
					MessageBox.Show(LocalizableResources.GetString("string.InvalidIntegerFormat"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					return;
				}
			}
			else if (this.CurrentCell.ColIndex == 7 && this.CurrentCell.Renderer.ControlText != "")
			{
				// Dates are optional, but a non-empty expire or purchase date must pass
				// DateTime.Parse under the current culture.
				try
				{
					System.DateTime.Parse(this.CurrentCell.Renderer.ControlText);
				}
				catch
				{
					string message = string.Format(LocalizableResources.GetString("string.InvalidDateFormat"), DateFormat);
					MessageBox.Show(message);
					e.Cancel = true;
					return;
				}
			}
			else if (this.CurrentCell.ColIndex == 6 && this.CurrentCell.Renderer.ControlText != "")
			{
				try
				{
					System.DateTime.Parse(this.CurrentCell.Renderer.ControlText);
				}
				catch
				{
					string message = string.Format(LocalizableResources.GetString("string.InvalidDateFormat"), DateFormat);
					MessageBox.Show(message);
					e.Cancel = true;
					return;
				}
			}			

		}
		/// <summary>
		/// Used only as text in the invalid-date message, not as the pattern given to parsing.
		/// </summary>
		private const string DateFormat = "MM/DD/YYYY";
	}
}
