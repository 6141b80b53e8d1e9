/*
 * Lists software titles with their usage counts, one row per Report/P element, and lets several
 * rows be selected at once. Rows are appended on each PopulateGridData call, and covering and
 * PrepareGridData run only on the call flagged isLoadingComplete.
 */
using System;
using Syncfusion.Windows.Forms.Grid;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class SoftwareInventoryByProgramReportGrid : GridControl
	{
		public SoftwareInventoryByProgramReportGrid() : base()
		{
			MyInitializeComponent();
		}

		private void MyInitializeComponent()
		{
            ListBoxSelectionMode		= SelectionMode.MultiExtended;
			this.ColCount				= 5;
			this.RowCount				= 0;
	
			this.ColWidths[0]			= 0;

			this[0,1].Text				= "Id";
			this.ColWidths[1]			= 0;

			this[0,2].Text				= "Publisher";
			this.ColWidths[2]			= 180;
			this[0,2].Tag    			= new GridCustomData(true, true, true);

			this[0,3].Text				= "Software Title";
			this.ColWidths[3]			= 200;
			this.ColStyles[3].CellType	= "TextBox";

			this[0,4].Text				= "Version";
			this.ColWidths[4]			= 120;

			this[0,5].Text			= "Usage Count";
			this.ColWidths[5]		= 100;
			this[0,5].Tag			= new GridCustomData(true);
            this.ColStyles[5].CellValueType = typeof(System.Int32);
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
			foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/P"))
			{
				this.RowCount++;

				this[rowCount,1].Text	= GetXmlNodeText(node, "./id");
				pb = GetXmlNodeText(node, "./pb");
				// A publisher of "zzzzz" is shown as "Unavailable".
				if (pb == "zzzzz")
				{
					pb = "Unavailable";
				}
				this[rowCount,2].Text   = pb;
				this[rowCount,3].Text   = GetXmlNodeText(node, "./fn");
				this[rowCount,4].Text   = GetXmlNodeText(node, "./v");
				// The lu text goes into the Usage Count column, whose value type is Int32.
				this[rowCount,5].Text   = GetXmlNodeText(node, "./lu");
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
