/*
 * Lists hardware devices per computer from report XML, with one row per H element and the domain
 * and computer name taken from its parent M. Rows are appended across calls, and the completing
 * call merges cells and builds quick filters.
 */
using System;
using System.Xml;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class HardwareInventoryByComputerReportGrid : GridControl
	{
		#region common management methods
		public HardwareInventoryByComputerReportGrid()
		{
			MyInitializeComponent();
		}
		private void MyInitializeComponent()
		{
			this.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;  // selection = single selection

			// Table layout data
			this.ColCount = 7;
			this.RowCount = 0;

			// begin hidden columns

			this.ColWidths[0] = 0;

			// end hidden columns
			// begin display columns

			this[0, 1].Text = "Domain";
			this.ColWidths[1] = 80;
			this[0, 1].Tag = new GridCustomData(true, true, true);

			this[0, 2].Text = "Computer";
			this.ColWidths[2] = 80;
			this[0, 2].Tag = new GridCustomData(true, true, true);

			this[0, 3].Text = "Type";
			this.ColWidths[3] = 100;
			this[0, 3].Tag = new GridCustomData(true);

			this[0, 4].Text = "Manufacturer";
			this.ColWidths[4] = 160;
			this[0, 4].Tag = new GridCustomData(true);

			this[0, 5].Text = "Description";
			this.ColWidths[5] = 160;

			this[0, 6].Text = "Friendly Name";
			this.ColWidths[6] = 200;

			this[0, 7].Text = "Additional Information";
			this.ColWidths[7] = 200;
		}
		#endregion
		public virtual void PopulateGridData(string reportXmlData, bool isLoadingComplete)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(reportXmlData);

			int rowCounter = this.RowCount + 1;

			this.Enabled = false;
			this.BeginUpdate();

			foreach(XmlNode devNode in doc.SelectNodes("Report/M/H"))
			{
				this.RowCount += 1;
				// Each of these child elements must exist, since InnerText is read without a null
				// check.
				this[rowCounter, 1].Text = devNode.SelectSingleNode("../dn").InnerText;
				this[rowCounter, 2].Text = devNode.SelectSingleNode("../mn").InnerText;
				this[rowCounter, 3].Text = devNode.SelectSingleNode("./cl").InnerText;
				this[rowCounter, 4].Text = devNode.SelectSingleNode("./ma").InnerText;
				this[rowCounter, 5].Text = devNode.SelectSingleNode("./d").InnerText;
				this[rowCounter, 6].Text = devNode.SelectSingleNode("./fn").InnerText;

				foreach(XmlNode hardwareInfoNode in devNode.SelectNodes("./hi/ai"))
				{
					// Every ai entry after the first adds a line break and raises the row by font
					// size + 2; with three entries at 8 points, that is two lines and 20 pixels.
					if (this[rowCounter, 7].Text != "")
					{
						this.RowHeights[rowCounter] += (int)this.RowStyles[rowCounter].Font.Size + 2;
						this[rowCounter, 7].Text +=  "\n";
					}
					this[rowCounter, 7].Text +=  hardwareInfoNode.InnerText;
				}

				rowCounter ++;
			}
			
			if (isLoadingComplete)
			{
				this.SetCovering();

				if (this.RowCount > 0)
					this.PrepareGridData();
			}
			this.EndUpdate();
			this.Enabled = true;
		}


		// set vertical covering of cells in a column
		public override void SetCovering()
		{
			this.SetCoveringOnSelectedColumns();
		}

	}
}
