/*
 * Shows license compliance per software version, one row per Report/G/P/pe element, with the
 * group's name, id, licenses used, license total and license count copied into each row. The
 * License Difference column is computed as total minus used and colored red when negative. Rows
 * are appended on every call, and covering and PrepareGridData run only on the call with
 * isLoadingComplete set.
 */
using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using System.Drawing;
using System.Xml;

    namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class ViewLicenseComplianceGrid : GridControl
	{
		public ViewLicenseComplianceGrid() : base()
		{
			MyInitializeComponent();
		}

		private void MyInitializeComponent()
		{
			this.AllowSelection				= GridSelectionFlags.None;
			this.ListBoxSelectionMode		= SelectionMode.None;
			this.ColCount					= 10;
			this.RowCount					= 0;
			
			this[0,1].Text					= "Id";
			this.ColWidths[1]				= 0;

			this[0,2].Text					= "Publisher";
			this.ColWidths[2]				= 160;
			this[0,2].Tag					= new GridCustomData(true);

			this[0,3].Text					= "Software";
			this.ColWidths[3]				= 160;

			this[0,4].Text					= "Version";
			this.ColWidths[4]				= 120;

			this[0,5].Text					= "Software Group Id";
			this.ColWidths[5]				= 0;

			this[0,6].Text					= "Software Group";
			this.ColWidths[6]				= 0;

			this[0,7].Text					= "License Difference";
			this.ColWidths[7]				= 100;
            this.ColStyles[7].CellValueType = typeof(System.Int32);

			this[0,8].Text					= "Licenses Used";
			this.ColWidths[8]				= 100;
            this.ColStyles[8].CellValueType = typeof(System.Int32);

			this[0,9].Text					= "LicensesInfo";
			this.ColWidths[9]				= 0;
 
			this[0,10].Text					= "# of Licenses";
			this.ColWidths[10]				= 100;
            this.ColStyles[10].CellValueType = typeof(System.Int32);
		}

		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete)
		{
			System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlData);

			int licenseDifference = 0;
			int rowCount = this.RowCount + 1;

			this.Enabled = false;
			this.BeginUpdate();
			string pb;
			foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/G/P/pe"))
			{
				this.RowCount++;

				this[rowCount,1].Text   = GetXmlNodeText(node, "./id");
				pb = GetXmlNodeText(node, "./pb");
				if (pb == "zzzzz")
				{
					pb = "Unavailable";
				}
				this[rowCount,2].Text   = pb;
				// The ../../ paths climb from pe past P to G, so every pe under one G repeats that
				// group's values.
				this[rowCount,3].Text   = GetXmlNodeText(node, "../../n");
				this[rowCount,4].Text   = GetXmlNodeText(node, "./v");
				this[rowCount,5].Text   = GetXmlNodeText(node, "../../id");
				this[rowCount,8].Text   = GetXmlNodeText(node, "../../lu");
				this[rowCount,9].Text   = GetXmlNodeText(node, "../../L");
				this[rowCount,10].Text  = GetXmlNodeText(node, "./../../nl");

				if(this[rowCount, 2].Text == "zzzzz")
				{
					this[rowCount, 2].Text = "";
				}
				// An empty L counts as zero licenses, so the difference becomes the negative of
				// the used count.
				if (this[rowCount, 9].Text == "")
				{
					this[rowCount, 9].Text = "0";
				}
				try
				{
					// Example: an L of 10 and an lu of 12 give -2, shown in red. If either text is
					// not an integer, the conversion throws and the cell stays empty.
					licenseDifference = System.Convert.ToInt32(this[rowCount, 9].Text) - System.Convert.ToInt32(this[rowCount, 8].Text);
					// red is used to highlight when the number of licenses being used are greater than the total number of licenses
					// available.  Thus should not be translated.
					if (licenseDifference < 0)
					{
                        this[rowCount, 7].TextColor = System.Drawing.Color.Red;
					}
					this[rowCount, 7].Text = licenseDifference.ToString();
				}
				catch
				{
				}
				rowCount++;
			}
			if (isLoadingComplete)
			{
				// Covering on column 2 is applied only when there are at least two rows.
				if (this.RowCount > 1)
				{
					SetCellCovering(2);
				}
				// Set the Page Size of the grid
				if (this.RowCount > 0)
				{
					PrepareGridData();
				}
			}
			this.EndUpdate();
			this.Enabled = true;
		}
	}
}
