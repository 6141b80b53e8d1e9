/*
 * Lists installed software per computer, one row per Report/M/P element, with each program row
 * repeating the domain and computer name of its parent M. PopulateGridData appends rows on every
 * call and applies covering and PrepareGridData only when isLoadingComplete is set, so data can
 * arrive in chunks.
 */
using System;
using Syncfusion.Windows.Forms.Grid;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class SoftwareInventoryByComputerReportGrid : GridControl
	{
		public SoftwareInventoryByComputerReportGrid() : base()
		{
			MyInitializeComponent();
		}

		private void MyInitializeComponent()
		{
            ListBoxSelectionMode		= SelectionMode.One;
			this.ColCount				= 6;
			this.RowCount				= 0;
	
			this.ColWidths[0]			= 0;

			this[0,1].Text				= "Id";
			this.ColWidths[1]			= 0;

			this[0,2].Text				= "Domain";
			this.ColWidths[2]			= 80;
			this[0,2].Tag    			= new GridCustomData(true, true, true);

			this[0,3].Text				= "Computer";
			this.ColWidths[3]			= 80;
			this[0,3].Tag    			= new GridCustomData(true, true, true);

			this[0,4].Text				= "Publisher";
			this.ColWidths[4]			= 160;
			this[0,4].Tag				= new GridCustomData(true, true, true);

			this[0,5].Text				= "Software";
			this.ColWidths[5]			= 260;
			this.ColStyles[5].CellType	= "TextBox";

			this[0,6].Text				= "Version";
			this.ColWidths[6]			= 60;
		}

		public virtual void PopulateGridData(string reportXmlData, bool isLoadingComplete)
		{
			System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(reportXmlData);

			int rowCount = this.RowCount + 1;

			this.Enabled = false;
			this.BeginUpdate();

			string pb;
			foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/M/P"))
			{
				this.RowCount++;

				this[rowCount,1].Text	= GetXmlNodeText(node, "./id");
				// The ../ paths read the parent M, so a computer with three programs yields three
				// rows that share the same dn and mn.
				this[rowCount,2].Text   = GetXmlNodeText(node, "../dn");
				this[rowCount,3].Text   = GetXmlNodeText(node, "../mn");
				pb = GetXmlNodeText(node, "./pb");
				// A publisher of "zzzzz" is shown as "Unavailable".
				if (pb == "zzzzz")
				{
					pb = "Unavailable";
				}
				this[rowCount,4].Text   = pb;
				this[rowCount,5].Text   = GetXmlNodeText(node, "./pn");
				this[rowCount,6].Text   = GetXmlNodeText(node, "./v");
				rowCount++;
			}
			if (isLoadingComplete)
			{
				SetCovering();

				// Set the Page Size of the grid
				if (this.RowCount > 0)
				{
					PrepareGridData();
				}
			}
			this.EndUpdate();
			this.Enabled = true;
		}

		/// <summary>
		/// Covering for this grid means covering on the selected columns.
		/// </summary>
		public override void SetCovering()
		{
			SetCoveringOnSelectedColumns();
		}
	}
}
