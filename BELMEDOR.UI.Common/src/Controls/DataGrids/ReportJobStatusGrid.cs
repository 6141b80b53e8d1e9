/*
 * Shows the outcome of a report job for each computer as rows of domain, computer, status, date
 * and description, built from the M elements of a Report XML string. Both PopulateGridData
 * overloads can be called repeatedly with chunks of XML. The first writes grid cells and grows the
 * grid as it reads. The second writes into the base grid's dataArray and only sizes and refreshes
 * the grid on the call that has isLoadingComplete set. Each overload holds a monitor on
 * _statusTextLookup while filling, so two fills on the same instance do not interleave.
 */
using System;
using System.Collections;
using Syncfusion.Windows.Forms;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class ReportJobStatusGrid : GridControl
	{
		/// <summary>
		/// Maps the ec code text to a localized status. Only the keys "0" and "-1" are stored, and
		/// any ec other than "0" reads the "-1" entry.
		/// </summary>
		protected Hashtable		_statusTextLookup;

		public ReportJobStatusGrid() : base()
		{
			MyInitializeComponent();
		}

		private static object _GridUpdateLock = new object();

		private void MyInitializeComponent()
		{
			this.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this.ListBoxSelectionMode = SelectionMode.None;
			this.ColCount = 5;
			this.RowCount = 0;
			this[0,1].Text = "Domain";
			this.ColWidths[1] = 80;
			this[0,1].Tag = new GridCustomData(true, true, true);
			this[0,2].Text = "Computer";
			this.ColWidths[2] = 80;
			this[0,3].Text = "Status";
			this.ColWidths[3] = 80;
			this[0,3].Tag = new GridCustomData(true);
			this[0,4].Text = "Date";
			this.ColWidths[4] = 140;
			this[0,4].Tag = new GridCustomData(true);
			this[0,5].Text = "Description";
			this.ColWidths[5] = 200;

			_statusTextLookup				= new Hashtable();
			_statusTextLookup["0"]			= LocalizableResources.GetString("string.Success");
			_statusTextLookup["-1"]			= LocalizableResources.GetString("string.Failure");
		}

		/// <summary>
		/// Appends one row per Report/M node after the rows already present. Covering runs whenever
		/// isLoadingComplete is true, and PrepareGridData runs only if at least one row then
		/// exists.
		/// </summary>
		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete)
		{
			bool				acquired = false;

			try
			{
				this.BeginUpdate();

				System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;
		        
				xmlDoc.LoadXml(xmlData);

				// Entered after LoadXml, so malformed XML throws before the lock is taken and
				// acquired stays false.
				System.Threading.Monitor.Enter(_statusTextLookup);
				acquired = true;

				// Row 0 holds the headers, so with 3 rows already shown the first new node goes to
				// row 4.
				int rowCount = this.RowCount + 1;

				this.Enabled = false;
				
				string  sText;
		        
				foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/M"))
				{
					this.RowCount++;
					this[rowCount,1].Text = GetXmlNodeText(node, "./dn");
					this[rowCount,2].Text = GetXmlNodeText(node, "./mn");
					
					if (GetXmlNodeText(node, "./ec") == "0")
					{
						this[rowCount,3].Text = (string)_statusTextLookup["0"];
					}
					else
					{
						this[rowCount,3].Text = (string)_statusTextLookup["-1"];
					}
                    this[rowCount,4].Text = GetXmlNodeText(node, "./ut");
                    sText = GetXmlNodeText(node, "./em");
                    // Drops one trailing period but keeps a trailing double period: "Copied."
                    // becomes "Copied", while "Waiting.." stays as it is.
                    if (sText.EndsWith(".") && !sText.EndsWith(@".."))
                    {
                        sText = sText.Substring(0, sText.Length - 1);
                    }
					this[rowCount,5].Text = sText;
					rowCount++;
				}

				if (isLoadingComplete)
				{
					SetCoveringOnSelectedColumns();

					if (this.RowCount > 0)
					{
						PrepareGridData();
					}
				}
		        
				xmlDoc = null;
			}
			catch (System.Exception)
			{
			}
			finally
			{
				// Monitor.Exit may only run if Enter succeeded, which the acquired flag records.
				if (acquired)
				{
					System.Threading.Monitor.Exit(_statusTextLookup);
				}
				this.EndUpdate();
				this.Enabled = true;
			}
		}

		/// <summary>
		/// RowIndex is the zero-based array row for the first node. The parameter RowCount hides
		/// the grid property, so only this.RowCount means the grid's own count. When RowCount is
		/// zero, no node is read.
		/// </summary>
		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete, int RowIndex, int RowCount)
		{
			bool				acquired = false;

			try
			{
				System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;
		        
				xmlDoc.LoadXml(xmlData);

				System.Threading.Monitor.Enter(_statusTextLookup);
				acquired = true;

				this.Enabled = false;
                
                // Grows the backing array so that rows RowIndex to RowIndex+RowCount-1 fit. Array
                // columns 0 to 4 match grid columns 1 to 5.
                ResizeArray(RowIndex + RowCount);

                int nCurrentIndex = RowIndex;
                if (RowCount > 0)
                {
                    string sText;
                    foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("Report/M"))
                    {
                        nCurrentIndex = nCurrentIndex + 1;
                        dataArray.SetValue(GetXmlNodeText(node, "./dn"), nCurrentIndex - 1, 0);
                        dataArray.SetValue(GetXmlNodeText(node, "./mn"), nCurrentIndex - 1, 1);

                        if (GetXmlNodeText(node, "./ec") == "0")
                        {
                            dataArray.SetValue((string)_statusTextLookup["0"], nCurrentIndex - 1, 2);
                        }
                        else
                        {
                            dataArray.SetValue((string)_statusTextLookup["-1"], nCurrentIndex - 1, 2);
                        }
                        dataArray.SetValue(GetXmlNodeText(node, "./ut"), nCurrentIndex - 1, 3);
                        sText = GetXmlNodeText(node, "./em");
                        if (sText.EndsWith(".") && !sText.EndsWith(@".."))
                        {
                            sText = sText.Substring(0, sText.Length - 1);
                        }
                        dataArray.SetValue(sText, nCurrentIndex - 1, 4);
                    }
                }

				if (isLoadingComplete)
				{
					bool bIsRowAdded = false;
					this.BeginUpdate();

					// Example: RowIndex 10 with 5 nodes writes array rows 10 to 14 and leaves
					// nCurrentIndex at 15, which becomes the grid's row count. Covering and
					// PrepareGridData rerun only when that count changed.
					if (this.RowCount != nCurrentIndex)
					{
						this.RowCount = nCurrentIndex;
						bIsRowAdded = true;
					}
                    UpdateGrid();

					if (bIsRowAdded)
					{
						SetCoveringOnSelectedColumns();
						if (this.RowCount > 0)
						{
							PrepareGridData();
						}
					}
					this.EndUpdate();

				}
				xmlDoc = null;
			}
			catch (System.Exception)
			{
			}
			finally
			{
				if (acquired)
				{
					System.Threading.Monitor.Exit(_statusTextLookup);
				}
				this.Enabled = true;
			}
		}

	}
}
