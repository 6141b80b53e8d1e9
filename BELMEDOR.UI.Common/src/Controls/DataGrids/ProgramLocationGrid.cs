/*
 * Fills a grid of domain, computer and count rows from report XML, one row per "Report/DL"
 * element, with the id kept in a zero-width column.
 */
using System.Xml;
using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// ProgramLocationGrid Class
	/// </summary>
	public class ProgramLocationGrid : GridControl
	{
		#region Constructors

		/// <summary>
		/// ProgramLocationGrid constructor
		/// </summary>
		public ProgramLocationGrid() 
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
			ColCount = 4;
			RowCount = 0;

			this[0, 1].Text = "Id";
			ColWidths[1] = 0;
			this[0, 2].Text = "Domain";
			ColWidths[2] = 200;
			this[0, 2].Tag = new GridCustomData(true, true, true);
			this[0, 3].Text = "Computer";
			ColWidths[3] = 200;
			this[0, 4].Text = "Count";
			ColWidths[4] = 60;
			this[0, 4].Tag = new GridCustomData(true);
		}
		#endregion

		#region Public methods
		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete) {
			XmlDocument doc = new XmlDocument();
			// Malformed XML throws here, before the grid is disabled, so the grid is left as it
			// was.
			doc.LoadXml(xmlData);

			// Rows append after existing ones, so pages accumulate across calls.
			int row = RowCount + 1;

			Enabled = false;
			BeginUpdate();

			foreach (XmlNode rep in doc.SelectNodes("Report/DL")) 
			{
				// Growing RowCount first makes the target row exist; with 5 rows already present,
				// row is 6 and RowCount becomes 6.
				RowCount++;

				this[row, 1].Text = GetXmlNodeText(rep, "./id");
				this[row, 2].Text = GetXmlNodeText(rep, "./dn");
				this[row, 3].Text = GetXmlNodeText(rep, "./mn");
				this[row, 4].Text = GetXmlNodeText(rep, "./sc");
				row++;
			}
            if (isLoadingComplete)
            {
                // Covering and preparation run once, after the final page.
                SetCoveringOnSelectedColumns();
                // A report that gave no rows skips PrepareGridData.
                if (RowCount > 0)
                {
                    PrepareGridData();
                }
            }
			EndUpdate();
			Enabled = true;
		}
		#endregion
	}
}
