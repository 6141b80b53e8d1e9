using System;
using System.Xml;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// HistoryGrid Class
	/// </summary>
	public class HistoryGrid : GridControl 
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public HistoryGrid() 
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
            ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;

			ColCount = 5;
			RowCount = 0;

			ColWidths[0] = 0;
			this[0, 1].Text = "History Id";
			ColWidths[1] = 0;
			this[0, 2].Text = "Del Allowed";
			ColWidths[2] = 0;
			this[0, 3].Text = "Data Name";
			ColWidths[3] = 240;
			this[0, 4].Text = "Last Update Time";
			ColWidths[4] = 160;
			this[0, 5].Text = "% of Success";
			ColWidths[5] = 180;
			this[0, 5].Tag = new GridCustomData(true);
			ColStyles[5].CellValueType = typeof(float);
		}
		#endregion


		#region Public methods
		/// <summary>
		/// The overriding function to populate a Syncfusion grid with data from the XML string passed from the server
		/// </summary>
		/// <param name="xmlData">the output data from inventory report API</param>
		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlData); // the report data

			// Rows are appended after any existing ones, so successive pages accumulate.
			int row = RowCount + 1;

			BeginUpdate();
            System.DateTime lastUpdateTime;
			foreach (XmlNode rep in doc.SelectNodes("Report/H"))
			{
                // Entries whose date cannot be parsed, or falls before 1970, are skipped entirely
                // and consume no grid row.
                try
                {
                    lastUpdateTime = System.DateTime.Parse(GetXmlNodeText(rep, "./dt"));
                    if (lastUpdateTime.Year < 1970)
                    {
                        continue;
                    }
                }
                catch 
                {
                    continue;
                }
				// RowCount grows only for accepted entries, keeping row in step with the rows
				// actually added.
				RowCount++;				

				this[row, 1].Text = GetXmlNodeText(rep, "./id");
				this[row, 2].Text = GetXmlNodeText(rep, "./rc");
				this[row, 3].Text = GetXmlNodeText(rep, "./hn");
				this[row, 4].Text = GetXmlNodeText(rep, "./dt");
				this[row, 5].Text = GetXmlNodeText(rep, "./ss");
								
				row++;
			}
			EndUpdate();
		}

		#endregion
	}
}
