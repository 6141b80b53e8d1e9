/*
 * Lists device locations as domain, computer and count, built from report XML that may arrive over
 * several calls; only the last call merges equal cells and builds quick filters.
 */
using System.Xml;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class DeviceLocationGrid : GridControl
	{
		#region common management methods
		public DeviceLocationGrid()
		{
			MyInitializeComponent();
		}

		private void MyInitializeComponent()
		{
			// Table layout data
			this.ColCount = 4;
			this.RowCount = 0;

			this[0, 1].Text = "Id";
			this.ColWidths[1] = 0;


			this[0, 2].Text = "Domain";
			this.ColWidths[2] = 160;
			this[0, 2].Tag = new GridCustomData(true, true, true);

			this[0, 3].Text = "Computer";
			this.ColWidths[3] = 160;

			this[0, 4].Text = "Count";
			this.ColWidths[4] = 60;
			this[0, 4].Tag = new GridCustomData(true);
		}
		#endregion

		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xmlData);

			// Starting after the existing rows makes each call append; with 10 rows, the next node
			// lands in row 11.
			int rowCounter = this.RowCount + 1;

			this.Enabled = false;
			this.BeginUpdate();

			foreach(XmlNode dlNode in doc.SelectNodes("Report/DL"))
			{
				this.RowCount += 1;
				this[rowCounter, 1].Text = this.GetXmlNodeText(dlNode, "./id");
				this[rowCounter, 2].Text = this.GetXmlNodeText(dlNode, "./dn");
				this[rowCounter, 3].Text = this.GetXmlNodeText(dlNode, "./mn");
				this[rowCounter, 4].Text = this.GetXmlNodeText(dlNode, "./dc");

				rowCounter ++;
			}

			if (isLoadingComplete)
			{
				this.SetCoveringOnSelectedColumns();

				if (this.RowCount > 0)
					this.PrepareGridData();
			}
			this.EndUpdate();
			this.Enabled = true;
		}
	}
}
