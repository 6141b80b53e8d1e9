/*
 * Shows per-module license counts, adding a row for each feature bit set in nBits whose
 * FeatureInfo appears in a LicenseInfo_V1 XML string. Rows are appended after the existing ones,
 * and any error is shown in a message box rather than thrown.
 */
using System;
using Syncfusion.Windows.Forms.Grid;
using System.Xml;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	public class ViewLicenseChildGrid : GridControl
	{
		public ViewLicenseChildGrid() : base()
		{
			MyInitializeComponent();
		}

		private void MyInitializeComponent()
		{
			this.ColCount= 6;
			this.RowCount				= 0;
	
			this.ColWidths[0]			= 0;

			this[0,1].Text				= "Module";
			this.ColWidths[1]			= 150;

			this[0,2].Text				= "License Count";
			this.ColWidths[2]			= 150;
            this.ColStyles[2].CellValueType = typeof(System.Int32);

			this[0,3].Text				= "Total License Count";
			this.ColWidths[3]			= 150;
            this.ColStyles[3].CellValueType = typeof(System.Int32);

			this[0,4].Text				= "Installed";
			this.ColWidths[4]			= 150;
            this.ColStyles[4].CellValueType = typeof(System.Int32);

			this[0,5].Text				= "Available";
			this.ColWidths[5]			= 150;
            this.ColStyles[5].CellValueType = typeof(System.Int32);

			this[0,6].Text				= "Revocation";
			this.ColWidths[6]			= 150;
            this.ColStyles[6].CellValueType = typeof(System.Int32);
		}

		public virtual void PopulateGridData(int nBits, string xmlData, string licenseCount)
		{
			try
			{
				System.Xml.XmlDocument 	xmlDoc	= new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(xmlData);

				this.Enabled = false;
				this.BeginUpdate();

                int rowCount = this.RowCount + 1;

				// Bit i stands for FeatureNumber i+1. For example, nBits 5 sets bits 0 and 2, so
				// features 1 and 3 are added in that order whatever their order in the XML. Only
				// the first FeatureInfo matching a bit is used.
				for (int i = 0; i < 32; i++)
				{
					int nBitCheck = nBits & (0x01 << i);
					if (nBitCheck != 0)
					{
						int nFeatureNum;
						foreach (System.Xml.XmlNode node in xmlDoc.SelectNodes("LicenseInfo_V1/FeatureInfos/FeatureInfo"))
						{
							// Int32.Parse throws on a missing or non-numeric FeatureNumber, which
							// ends the fill and shows the exception text.
							nFeatureNum = Int32.Parse(GetXmlNodeText(node, "./FeatureNumber"));
						    if(nFeatureNum == i + 1)
							{
								this.RowCount++;
								this[rowCount,1].Text   = GetXmlNodeText(node, "./FeatureName");
                                // Every row gets the same licenseCount text that the caller passed
                                // in.
                                this[rowCount, 2].Text = licenseCount;
								this[rowCount,3].Text   = GetXmlNodeText(node, "./LicenseCount");
								this[rowCount,4].Text   = GetXmlNodeText(node, "./UsedLicenses");
								this[rowCount,5].Text   = GetXmlNodeText(node, "./AvailableLicenseCount");
								this[rowCount,6].Text   = GetXmlNodeText(node, "./RevokedLicenses");
								rowCount++;
								break;
							}
						}
					}
				}
				this.EndUpdate();
			}
			catch(Exception e)
			{
				this.EndUpdate();
				MessageBox.Show(e.ToString());
			}
			finally
			{
				this.Enabled = true;
			}
		}
	}
}
