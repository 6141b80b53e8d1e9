/*
 * Shows a grid of hardware entries, one row per H element under Report, with a hidden id column
 * and an integer Device Count column at the end. Each PopulateGridData call appends rows after the
 * existing ones. Only a call flagged as the final load applies covering and the base grid's
 * preparation.
 */
using System.Xml;
using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
    /// HardwareInventoryByDeviceReportGrid Class
	/// </summary>
	public class HardwareInventoryByDeviceReportGrid : GridControl
	{
		#region Constructors

		/// <summary>
		/// HardwareInventoryByDeviceReportGrid constructor
		/// </summary>
		public HardwareInventoryByDeviceReportGrid() 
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
			// allow multiple selection
			ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;

			ColCount = 6;
			RowCount = 0;

			ColWidths[0] = 0;
			this[0, 1].Text = "Id";
			ColWidths[1] = 0;
			this[0, 2].Text = "Type";
			ColWidths[2] = 160;
			this[0, 2].Tag = new GridCustomData(true, true, true);
			this[0, 3].Text = "Manufacturer";
			ColWidths[3] = 160;
			this[0, 3].Tag = new GridCustomData(true, true, true);
			this[0, 4].Text = "Friendly Name";
			ColWidths[4] = 160;
			this[0, 5].Text = "Description";
			ColWidths[5] = 160;
			this[0, 6].Text = "Device Count";
			ColWidths[6] = 100;
			this[0, 6].Tag = new GridCustomData(true);
			ColStyles[6].CellValueType = typeof(int);
		}
		#endregion

		#region Public methods
		public virtual void PopulateGridData(string reportXmlData, bool isLoadingComplete) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(reportXmlData);

			// New rows start below the last existing row, so calls for successive pages append;
			// e.g. with 40 rows already, this batch starts at row 41.
			int row = RowCount + 1;

			Enabled = false;
			BeginUpdate();

			foreach (XmlNode hw in doc.SelectNodes("Report/H")) 
			{
				RowCount++;

				// Each H element is expected to carry all six children, since these lookups read
				// InnerText directly from the SelectSingleNode result.
				this[row, 1].Text = hw.SelectSingleNode("./id").InnerText;
				this[row, 2].Text = hw.SelectSingleNode("./cl").InnerText;
				this[row, 3].Text = hw.SelectSingleNode("./ma").InnerText;
				this[row, 4].Text = hw.SelectSingleNode("./fn").InnerText;
				this[row, 5].Text = hw.SelectSingleNode("./d").InnerText;
				this[row, 6].Text = hw.SelectSingleNode("./dc").InnerText;
				row++;
			}
            if (isLoadingComplete)
            {
                // Covering runs once, on the final batch, and PrepareGridData is skipped when no
                // rows were loaded.
                SetCovering();
                if (RowCount > 0)
                {
                    PrepareGridData();
                }
            }
			EndUpdate();
			Enabled = true;
		}

		public override void SetCovering() 
		{
			SetCoveringOnSelectedColumns();
		}

		#endregion
	}
}
