using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BELMEDOR.UI.Common;
using ManageLicenseComplianceGrid = BELMEDOR.UI.Common.Controls.DataGrids.ManageLicenseComplianceGrid;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// Grid listing the available licenses.
	/// </summary>
	public partial class ViewLicenseGrid : GridControl
	{

		#region  Global declaration

		/// <summary>
		/// Holds the last string passed to PopulateGridData. The pop-up methods parse it again each
		/// time they open, so they always see the most recent data.
		/// </summary>
		protected string _xmlData = null;
		protected ViewLicenseChildGrid _childGrid = null;
		protected ChildGridForm _childGridForm = null;		

		#endregion
		
		/// <summary>
		/// Raised after the child grid form has been shown and closed.
		/// </summary>		
		public event EventHandler ChildGridOpened;

		private EventHandler _OnChildGridCancelButtonClicked = null;
		private EventHandler _OnChildGridOkButtonClicked = null;

		

		/// <summary>
		/// Initialization runs in the constructor, so the column layout and the child pop-up exist
		/// before any data is loaded.
		/// </summary>
		public ViewLicenseGrid():base()
		{
			MyInitialization();
		}

		public int SelectedRowId
		{
			get
			{
				// Returns -1 when nothing is selected. Otherwise it returns the top row of the
				// first selected range.
				if(SelectionCount <= 0)
					return -1;
				else
				{
					int rowIndex = 0;
					int columnIndex = 0;
					Selections.GetSelectedRows(true,false)[0].GetFirstCell(out rowIndex, out columnIndex);
					return rowIndex;
				}
			}
			set
			{
				// Clears any earlier selection first, so the given row becomes the only selected
				// one.
				Selections.Clear();
				Selections.Add(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Row(value));
			}
		}
		
		/// <summary>
		/// Each call builds a new pop-up form and child grid. The previous grid is detached from
		/// its panel, unhooked from the form's button events and disposed first.
		/// </summary>
		private void InitChildGrid()
		{
			//First release the old objects.
			if(_childGrid != null)
			{
				_childGridForm.GridPanel.Controls.Remove(_childGrid);
				_childGridForm.ChildGridCancelButtonClicked -= _OnChildGridCancelButtonClicked;
				_childGridForm.ChildGridOkButtonClicked -= _OnChildGridOkButtonClicked;
				_childGrid.Dispose();
				_childGrid = null;
			}

			//Create new instance
			_childGrid = new ViewLicenseChildGrid();
			_childGridForm = new ChildGridForm();
			_childGridForm.GridPanel.Controls.Add(_childGrid);			

			// OK and Cancel both just close the pop-up, so ShowDialog returns.
			_childGridForm.ChildGridCancelButtonClicked += new EventHandler(OnChildGridCancelButtonClicked);
			_childGridForm.ChildGridOkButtonClicked += new EventHandler(OnChildGridOkButtonClicked);
		}

		private void MyInitialization()
		{
			/****************************************************
			 * Intilaize the Grid
			 ***************************************************/

			this.ListBoxSelectionMode = SelectionMode.One;

			/****************************************************
			 * Grid Layout
			 ***************************************************/ 
			ColCount = 8; 
			RowCount = 0; 

			//Initial the child grid.
			InitChildGrid();

			//Event registration for child grid invocation.
			this.CellButtonClicked += new Syncfusion.Windows.Forms.Grid.GridCellButtonClickedEventHandler(OnCurrentCellShowingDropDown);

			//Setup Row Header
			this.ColWidths[0] = 0;
			
			/****************************************************
			 * Setup arrow field
			 ***************************************************/ 
			this[0, 1].Text = " "; 
			this.ColWidths[1] = 25;
			// Clicking the combo button in column 1 raises CellButtonClicked. That event opens the
			// feature pop-up.
			this.ColStyles[1].CellType = "ComboBox";
			this.ColStyles[1].Themed = true;
			// Both the data source and the choice list are null, so the combo cell serves only as
			// a button and offers no choices.
			this.ColStyles[1].DataSource = null;
			this.ColStyles[1].ChoiceList = null;

			this[0, 1].Tag = new GridCustomData(false, false);


			/****************************************************
			 * Setup license type
			 ***************************************************/ 
			this[0, 2].Text = "Type";
			ColWidths[2] = 100;
			this[0, 2].Tag = new GridCustomData(true);
			

			/****************************************************
			 * Setup "Licensee Name" Column - display Column 3
			 ***************************************************/ 
			this[0, 3].Text = "Licensee";
			ColWidths[3] = 150;
			this[0, 3].Tag = new GridCustomData(true);


			/****************************************************
			 * Setup "Licensee Count" Column - display Column 4
			 ***************************************************/ 
			this[0, 4].Text = "License Count";
			ColWidths[4] = 100;			
			this[0, 4].Tag = new GridCustomData(true);
			
			// Values in the count column are typed as int, not text.
			this.ColStyles[4].CellValueType = typeof(int);			


			/****************************************************
			 * Setup "Reseller Name" Column - display Column 5
			 ***************************************************/ 
			this[0, 5].Text = "Reseller";
			ColWidths[5] = 150;			
			this[0, 5].Tag = new GridCustomData(true);


			/****************************************************
			 * Trial Period.
			 ***************************************************/ 
			this[0, 6].Text = "Trial Period";
			ColWidths[6] = 100;						
			this[0, 6].Tag = new GridCustomData(true);


			/****************************************************
			 * Setup "Serial Number Name" Column - display Column 7
			 ***************************************************/ 
			this[0, 7].Text = "License Number";
			ColWidths[7] = 150;			
			this[0, 7].Tag = new GridCustomData(true);


			/****************************************************
			 * Setup Hide Column for License status
			 ***************************************************/

			this[0, 8].Text = "Status";
			// Width 0 hides the status column, but it still holds data.
			ColWidths[8] = 0;  
		}
		
		public void ClearAll()
		{
			// Clears rows 1 through RowCount and keeps header row 0. Call this before
			// PopulateGridData to replace the rows instead of adding to them.
			this.ClearCells(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Rows(1, RowCount), true);			
			this.RowCount = 0;
		}		

		/// <summary>
		/// Populate the grid data with the licenses found in the XML data.
		/// </summary>
		/// <param name="xmlData"></param>
		public virtual void PopulateGridData(string xmlData)
		{			
			try
			{			
				// The string is stored before parsing. If LoadXml throws, the pop-ups will still
				// try to read this string.
				this._xmlData = xmlData;

				//Create an object referecing to the source XML.
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(xmlData);

				// New rows go after the existing ones. For example, with 3 rows already present,
				// the first license lands in row 4.
				int rowId = this.RowCount + 1;

				// The grid is disabled and its repainting is suspended while rows are added one by
				// one.
				this.Enabled = false;
				this.BeginUpdate();

				foreach (XmlNode xmlNode in xmlDoc.SelectNodes("LicenseInfo_V1/AvilableLicense/License"))
				{								
					this.RowCount++ ;

                    this[rowId, 2].Text = GetLicenseType(xmlNode);
                    this[rowId, 3].Text = GetXmlNodeText(xmlNode, "./LicenseeName");
                    this[rowId, 4].Text = GetXmlNodeText(xmlNode, "./LicenseCount");
                    this[rowId, 5].Text = GetXmlNodeText(xmlNode, "./ResellerName");

					// Normal licenses have no trial period. Every other type shows the TrialPeriod
					// value converted to days.
					if(GetLicenseType(xmlNode) == "Normal")
					{
						this[rowId, 6].Text="N/A";
					}
					else
					{
						this[rowId, 6].Text = GetTrialPeriod(GetXmlNodeText(xmlNode,"./TrialPeriod"));
					}

					this[rowId, 7].Text = GetXmlNodeText(xmlNode, "./SerialNumber");					
					
					rowId++;
				}					
				this.EndUpdate();
				this.Enabled = true;
			}
			catch(Exception ex)
			{
				// Any failure in parsing or filling the grid is shown to the user as the full
				// exception text.
				MessageBox.Show(ex.ToString());
			}
		}

		private string GetLicenseType(XmlNode node)
		{
			// The flags are checked in this order and the first one that is not "0" wins. For
			// example, a license with both TrialLicense and MaintenanceLicense set is shown as
			// "Trial".
			if(!GetXmlNodeText(node, "./TrialLicense").Equals("0"))
			{
				return "Trial";
			}
			else if(!GetXmlNodeText(node, "./MaintenanceLicense").Equals("0"))
			{
				return "Maintenance";
			}
			else if(!GetXmlNodeText(node, "./ConsultantLicense").Equals("0"))
			{
				return "Consultant";
			}
            else if (!GetXmlNodeText(node, "./UsageMeteringEnabled").Equals("0"))
            {
                return "Usage Restricted";
            }
			else
			{
				return "Normal";
			}
		}

		private string GetTrialPeriod(string trialPeriod)
		{
			// Null or empty input gives an empty cell.
			if(trialPeriod == null || trialPeriod.Equals(""))
			{
				return "";
			}
			else
			{
				// The stored value is divided by 24 with integer division. "48" gives "2 days",
				// "36" gives "1 day", and anything under 24 gives "0 day". Text that is not a
				// number throws from int.Parse.
				int days = int.Parse(trialPeriod) / 24;
				if(days > 1)
					return days.ToString() + " days";
				else
					return days.ToString() + " day";
			}
		}        

		private void OnCurrentCellShowingDropDown(object sender, Syncfusion.Windows.Forms.Grid.GridCellButtonClickedEventArgs e)
        {
			//Initialize Child Grid
			InitChildGrid();

			#region Set Child Grid Properties

			//Set popup height and width same as the grid control
			_childGridForm.Size = new Size(this.Parent.Parent.Parent.Width, 10 * this.RowHeights[e.RowIndex]);

			//Getting a position where the child form should appear            
            System.Drawing.Point pt = this.ViewLayout.RowColToPoint(e.RowIndex, 1);
            
            //Add the height of the row, so that the child grid appears just below the parent grid's current row
            pt.Y += RowHeights[e.RowIndex];            

            //Set the location of the popup child grid to the right position.
			_childGridForm.Location = this.PointToScreen(pt);

			//Set the location of the popup child grid to the right position.
			ManageLicenseComplianceGrid.FitToScreen(_childGridForm);

			#endregion

			//Remove all the entries of child grid
			_childGrid.Rows.RemoveRange(1, _childGrid.RowCount);

			//Create an object referecing to the source XML.
			XmlDocument xmlDoc = new XmlDocument();
			// The rows are matched against the stored XML by serial number (column 7). If more
			// than one license has the same serial number, the first one found is used.
			xmlDoc.LoadXml(_xmlData);

			//Handle the selection grid population.			
			foreach (XmlNode xmlNode in xmlDoc.SelectNodes("LicenseInfo_V1/AvilableLicense/License"))
			{				
				//Just check if the correct serial number node is there or not.
				if(GetXmlNodeText(xmlNode, "./SerialNumber").Equals(this[e.RowIndex,7].Text))
				{		
					//Get the count of the license.
					string szLicenseCount = GetXmlNodeText(xmlNode, "./LicenseCount");

					// A trial license passes a count of "0" to the child grid instead of its
					// LicenseCount.
					string licenseType = this[CurrentCell.RowIndex, 2].Text;
					if(licenseType.Equals("Trial"))
					{
						szLicenseCount = "0";
					}

					//Featureset, xmldata, licensecount
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet0")),_xmlData,szLicenseCount);
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet1")),_xmlData,szLicenseCount);
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet2")),_xmlData,szLicenseCount);
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet3")),_xmlData,szLicenseCount);

					break;
				}
			}
			
			//Set title text
			_childGridForm.Title = LocalizableResources.GetString("String.LicenseViewChildWindowTitle");
			_childGridForm.IsEditable = false;
            // ShowDialog blocks until OK or Cancel closes the pop-up. ChildGridOpened is raised
            // only after that, with the original click sender and arguments.
            _childGridForm.ShowDialog();

            if (ChildGridOpened != null)
                ChildGridOpened(sender, e);
        }


		#region  Explicit Show Child Grid Stuff

		public void ShowLicenseGrid()
        {

			// Does nothing when there is no current row.
			if(this.CurrentCell.RowIndex < 0)
                return;

			//Initialize Child Grid
			InitChildGrid();

			//Set popup height and width same as the grid control
			_childGridForm.Size = new Size(this.Parent.Parent.Parent.Width, 10 * this.RowHeights[0]);

			//Getting a position where the child form should appear            
            System.Drawing.Point pt = this.ViewLayout.RowColToPoint(CurrentCell.RowIndex, 1);
            //Add the height of the row, so that the child grid appears just below the parent grid's current row
            pt.Y += RowHeights[CurrentCell.RowIndex];            

            //Set the location of the popup child grid to the right position.
			_childGridForm.Location = this.PointToScreen(pt);

			//Set the location of the popup child grid to the right position.
			ManageLicenseComplianceGrid.FitToScreen(_childGridForm);		

			//Remove all the entries of child grid
			_childGrid.Rows.RemoveRange(1, _childGrid.RowCount);

			//Create an object referecing to the source XML.
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(_xmlData);

			//Handle the selection grid population.			
			foreach (XmlNode xmlNode in xmlDoc.SelectNodes("LicenseInfo_V1/AvilableLicense/License"))
			{
				//Just check if the correct serial number node is there or not.
				if(GetXmlNodeText(xmlNode, "./SerialNumber").Equals(this[CurrentCell.RowIndex,7].Text))
				{		
					//Get the count of the license.
					string szLicenseCount = GetXmlNodeText(xmlNode, "./LicenseCount");

					string licenseType = this[CurrentCell.RowIndex, 2].Text;
					if(licenseType.Equals("Trial"))
					{
						szLicenseCount = "0";
					}

					//Featureset, xmldata, licensecount
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet0")),_xmlData,szLicenseCount);
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet1")),_xmlData,szLicenseCount);
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet2")),_xmlData,szLicenseCount);
					_childGrid.PopulateGridData(int.Parse(GetXmlNodeText(xmlNode, "./FeatureSet3")),_xmlData,szLicenseCount);

					break;
				}
			}
			
			//Set title text
			_childGridForm.Title = LocalizableResources.GetString("String.LicenseViewChildWindowTitle");
			_childGridForm.IsEditable = false;
			_childGridForm.ShowDialog();
		}

		#endregion
		
		private void OnChildGridOkButtonClicked(object sender, EventArgs e)
		{			
			if(_childGridForm != null)
				_childGridForm.Close();			
		}

		private void OnChildGridCancelButtonClicked(object sender, EventArgs e)
		{
			if(_childGridForm != null)
				_childGridForm.Close();			
		}
	}
}
