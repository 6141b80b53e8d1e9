/*
 * Shows a license compliance grid with one row per software title in each software group, and
 * opens a modal child form to edit a group's licenses. PopulateGridData reads Report/G groups and
 * stores each group's L element as XML text in hidden column 9. CreateNewRow fills a row and
 * computes licenses minus used. A button click in column 3, or ShowLicenseGrid, rebuilds the child
 * form through InitChildGrid, places it under the chosen row, loads column 9's XML into the child
 * grid and shows the dialog. The child form's OK and Cancel clicks are re-raised as this grid's
 * own events.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

namespace BELMEDOR.UI.Common.Controls.DataGrids
{
	/// <summary>
	/// ManageLicenseComplianceGrid Class
	/// </summary>
	public class ManageLicenseComplianceGrid : GridControl
	{
		/// <summary>
		/// Raised only from the cell-button path, after the child grid is loaded and before the
		/// dialog is shown; ShowLicenseGrid does not raise it.
		/// </summary>
		public event GridCellButtonClickedEventHandler ChildGridOpened;
		public event System.EventHandler ChildGridClosed;
		public event System.EventHandler ChildGridOkButtonClicked;
		public event System.EventHandler ChildGridCancelButtonClicked;

		/// <summary>
		/// Both are replaced on every open, so they refer to the most recently shown child form and
		/// grid, or are null before the first one.
		/// </summary>
		protected ManageLicenseComplianceChildGrid _childGrid = null;
		protected ChildGridForm _childGridForm = null;

		public ManageLicenseComplianceChildGrid ChildGrid
		{
			get
			{
				return _childGrid;
			}
		}

		public ChildGridForm ChildGridForm
		{
			get
			{
				return _childGridForm;
			}
		}

		/// <summary>
		/// The delegate instances are kept so InitChildGrid can unsubscribe exactly these handlers
		/// from the old form before disposing it.
		/// </summary>
		private System.EventHandler _OnChildGridCancelButtonClicked = null;
		private System.EventHandler _OnChildGridOkButtonClicked = null;
		#region Constructors

		/// <summary>
		/// ManageLicenseComplianceGrid constructor
		/// </summary>
		public ManageLicenseComplianceGrid()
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
			// Multiple selection
			ListBoxSelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;

			ColCount = 10;
			RowCount = 0;
			
			CellButtonClicked +=new GridCellButtonClickedEventHandler(OnCellButtonClicked);
			CurrentCellStartEditing +=new System.ComponentModel.CancelEventHandler(OnCurrentCellStartEditing);


			this[0, 1].Text = "Id";
			ColWidths[1] = 0;
			this[0, 2].Text = "Publisher";
			ColWidths[2] = 160;
			this[0, 2].Tag = new GridCustomData(true, true, true);
			ColWidths[3] = 23;
			ColStyles[3].CellType = "ComboBox";
			ColStyles[3].Themed = true;
			ColStyles[3].DataSource = null;
			ColStyles[3].ChoiceList = null;
			this[0, 3].Tag = new GridCustomData(false, false);
			this[0, 4].Text = "Software";
			ColWidths[4] = 160;
			this[0, 5].Text = "Version";
			ColWidths[5] = 120;		
			this[0, 6].Text = "Software Group Id";
			ColWidths[6] = 0;
			this[0, 7].Text = "License Difference";
			ColWidths[7] = 100;
			this[0, 7].Tag = new GridCustomData(true);
			ColStyles[7].CellValueType = typeof(int);
			this[0, 8].Text = "Licenses Used";
			ColWidths[8] = 100;
			this[0, 8].Tag = new GridCustomData(true);
			ColStyles[8].CellValueType = typeof(int);
			this[0, 9].Text = "LicensesInfo";
			ColWidths[9] = 0;

			this[0, 10].Text = "# of Licenses";
			ColWidths[10] = 100;
			this[0, 10].Tag = new GridCustomData(true);
			ColStyles[10].CellValueType = typeof(int);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The overriding function to populate a Syncfusion grid with data from the XML string passed from the server
		/// </summary>
		/// <param name="xmlData">the output data from inventory report API</param>
		public virtual void PopulateGridData(string xmlData, bool isLoadingComplete) 
		{
			// Null or empty input leaves the grid unchanged, before it is disabled or put into
			// update mode.
			if (xmlData == null || xmlData == "")
			{
				return;
			}

			XmlDocument doc = new XmlDocument();
			
			// Any exception ends the load silently, and rows created so far remain.
			try
			{
				doc.LoadXml(xmlData); // the report data

				string publisher = null;
				string software = null;
				string softwareId = null;
				string softwareGroupId = null;
				string licensesUsed = null;
				string licensesInfo = null;
				string numOfLicenses = null;
				string version = null;
				string defReports = null;

				int row = RowCount + 1;
				Enabled = false;
				BeginUpdate();

				foreach (XmlNode grp in doc.SelectNodes("Report/G")) // each software group
				{					
					// Parse each software group
					publisher = GetXmlNodeText(grp, "./pb");
					// The display name comes from the first pe element's fn; a blank one falls
					// back to the group's n element.
					software = GetXmlNodeText(grp, "./P/pe/fn");
					software = software.Trim();
					if (software == "")
					{
						software = GetXmlNodeText(grp, "./n");
					}

					softwareGroupId = GetXmlNodeText(grp, "./id");
					licensesUsed = GetXmlNodeText(grp, "./lu");
					numOfLicenses = GetXmlNodeText(grp, "./nl");
					// The es value is read from the first pe only, so this single group-level
					// value decides below whether all of the group's rows are hidden.
					defReports = GetXmlNodeText(grp, "./P/pe/es");

					// The whole L subtree is kept as text so the child grid can parse it later,
					// and the wrapper restores the L root its L/le query expects.
					licensesInfo = "<L>" + GetXmlNodeInnerXml(grp,"./L") + "</L>";

					// The sentinel publisher is shown as Unavailable; CreateNewRow also blanks the
					// same sentinel if it still reaches a cell.
					if (publisher == "zzzzz") 
					{
						publisher =  "Unavailable";
					}
					
					// Parse each software
					XmlNodeList softwareNodes = grp.SelectNodes("P/pe");
					// A group with no pe entries still gets one row, with no software id and no
					// version.
					if (softwareNodes.Count <= 0) 
					{
						CreateNewRow(row, null, null, publisher, software, softwareGroupId, licensesUsed,
							numOfLicenses, licensesInfo);
						row++;
					} 
					else 
					{
						foreach (XmlNode soft in softwareNodes) 
						{
							softwareId = GetXmlNodeText(soft, "./id");
							version = GetXmlNodeText(soft, "./v");

							// Add new rows to the grid
							CreateNewRow(row, softwareId, version, publisher, software, softwareGroupId, licensesUsed,
								numOfLicenses, licensesInfo);

							// When es is H, every row of the group is still added but hidden.
							if (defReports == "H")
							{
								base.HideRows[row] = true;
							}
							row++;
						}
					}
				}				
			}
			catch 
			{
			}
			
			if (isLoadingComplete)
			{
                // Covering and preparation run once, after the last batch is in.
                SetCoveringOnSelectedColumns();
				if (RowCount > 0)
				{
					PrepareGridData();
				}
			}
			EndUpdate();
			Enabled = true;
		}

		private void CreateNewRow(int row, string softwareId, string version, string publisher, string software,
			string softwareGroupId, string licensesUsed, string numOfLicenses, string licensesInfo) 
		{
			int licenseDifference=0;

			RowCount++;

			// assign values to different columns of each new row
			this[row, 1].Text = softwareId;
			this[row, 5].Text = version;
			this[row, 2].Text = publisher;
			this[row, 4].Text = software;
			this[row, 6].Text = softwareGroupId;
			this[row, 8].Text = licensesUsed;
			this[row, 10].Text = numOfLicenses;
			try
			{
				this[row, 9].Text = licensesInfo;
			}
			catch
			{
			}
			if (this[row,2].Text == "zzzzz")
			{
				this[row,2].Text = "";
			}
			// An empty license count is treated as 0 so the difference still computes; e.g. a
			// blank count with 3 used gives -3, shown in red.
			if (this[row,10].Text=="")
			{
				this[row,10].Text="0";
			}
			// A non-numeric value in either count column makes Convert throw, and the catch leaves
			// the difference cell unset.
			try
			{
				licenseDifference = System.Convert.ToInt32(this[row, 10].Text)-System.Convert.ToInt32(this[row, 8].Text);
				if (licenseDifference<0)
				{
					this[row, 7].TextColor=System.Drawing.Color.Red;
				}
				this[row, 7].Text = licenseDifference.ToString();
				
			}
			catch
			{
			}
		}
		#endregion

		private void OnChildGridOkButtonClicked(object sender, System.EventArgs e)
		{
			if (this.ChildGridOkButtonClicked != null)
			{
				this.ChildGridOkButtonClicked(sender, e);
			}
		}

		private void OnChildGridCancelButtonClicked(object sender, System.EventArgs e)
		{
			if (this.ChildGridCancelButtonClicked != null)
			{
				this.ChildGridCancelButtonClicked(sender, e);
			}
		}

		private void InitChildGrid()
		{
			// The previous form is torn down first: the grid is removed from its panel, the stored
			// handlers are unsubscribed and the form is disposed, so only the new form's events
			// reach this grid.
			if (_childGrid != null)
			{
				_childGridForm.GridPanel.Controls.Remove(_childGrid);
				_childGridForm.ChildGridCancelButtonClicked -= _OnChildGridCancelButtonClicked;
				_childGridForm.ChildGridOkButtonClicked -= _OnChildGridOkButtonClicked;
				_childGridForm.Dispose();
				_childGridForm = null;
			}

			_childGridForm = new ChildGridForm();
			_childGrid = new ManageLicenseComplianceChildGrid();
			

			_childGridForm.GridPanel.Controls.Add(_childGrid);
			_OnChildGridCancelButtonClicked = new System.EventHandler(this.OnChildGridCancelButtonClicked);
			_OnChildGridOkButtonClicked = new System.EventHandler(this.OnChildGridOkButtonClicked);
			_childGridForm.ChildGridCancelButtonClicked += _OnChildGridCancelButtonClicked;
			_childGridForm.ChildGridOkButtonClicked += _OnChildGridOkButtonClicked;
			
		}

		private void OnCellButtonClicked(object sender, GridCellButtonClickedEventArgs e)
		{
			// Moves the current cell to the clicked button cell so CurrentCell points at the row
			// being edited.
			this.CurrentCell.Activate(e.RowIndex, e.ColIndex);
			this.CurrentCell.MoveTo(e.RowIndex, e.ColIndex);

			InitChildGrid();
			// The form is as wide as the third ancestor control and ten row heights tall; e.g. a
			// 20-pixel row gives a 200-pixel form. Three levels of Parent must exist.
			_childGridForm.Size = new System.Drawing.Size(Parent.Parent.Parent.Width, this.RowHeights[e.RowIndex]*10);
			// Anchors the form at the left of column 1 just below the row, in screen coordinates;
			// FitToScreen then pulls it back if it overflows.
			System.Drawing.Point location = this.ViewLayout.RowColToPoint(e.RowIndex, 1);
			location.Y += this.RowHeights[e.RowIndex];
			_childGridForm.Location = PointToScreen(location);
			FitToScreen(_childGridForm);
			LoadChildGridData(e.RowIndex);

			if (this.ChildGridOpened != null)
			{
				this.ChildGridOpened(sender, e);
			}

			_childGridForm.Title = LocalizableResources.GetString("String.LicenseEditChildWindowTitle") + " for ";
            _childGridForm.Title += this[e.RowIndex, 4].Text;
			_childGridForm.IsEditable = true;

			_childGridForm.ShowDialog();
		}

		public void ShowLicenseGrid()
		{
			// Nothing opens when there is no current row.
			if (this.CurrentCell.RowIndex < 0)
			{
				return;
			}

			InitChildGrid();
			// Height here is based on the header row's height, not the current row's.
			_childGridForm.Size = new System.Drawing.Size(Parent.Parent.Parent.Width, this.RowHeights[0]*10);		
			System.Drawing.Point location = this.ViewLayout.RowColToPoint(this.CurrentCell.RowIndex, 1);
			location.Y += this.RowHeights[this.CurrentCell.RowIndex];
			_childGridForm.Location = PointToScreen(location);
			FitToScreen(_childGridForm);
			LoadChildGridData(this.CurrentCell.RowIndex);

			_childGridForm.Title = LocalizableResources.GetString("String.LicenseEditChildWindowTitle") + " for ";
            _childGridForm.Title += this[this.CurrentCell.RowIndex, 4].Text;
			_childGridForm.IsEditable = true;

			_childGridForm.ShowDialog();

		}

		private void OnCurrentCellStartEditing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Column 3 only carries the button, so editing it is always cancelled.
			if (this.CurrentCell.ColIndex == 3) 
			{
				e.Cancel = true;
			}
		}

		private void LoadChildGridData(int rowIndex)
		{
			// Clears all child rows, loads the group's XML, then adds one blank row for entering a
			// new license.
			_childGrid.Rows.RemoveRange(1, _childGrid.RowCount);
			string xmlDocInGroupGridCell = this[ rowIndex, 9].Text;
			_childGrid.PopulateGridData(xmlDocInGroupGridCell, true);
			_childGrid.RowCount++;

		}

		/// <summary>
		/// Only the first entry of Screen.AllScreens is checked. A form fully inside its bounds is
		/// left alone; otherwise it is moved left and/or up by the overflow, e.g. a right edge at
		/// 2000 on a monitor ending at 1920 moves 80 pixels left. It never moves the form right or
		/// down and always returns true.
		/// </summary>
		public static bool FitToScreen(Form myForm)
		{
			
			bool ret = true;
		
			Screen[] screens = Screen.AllScreens;
			Rectangle firstMonitor = screens[0].Bounds;
			//if win is inside monitor#1, then use this

			if (firstMonitor.Contains(myForm.Bounds))
			{
				return ret;
			}

			Point newLocation = new Point(myForm.Location.X, myForm.Location.Y);
			if (myForm.Bounds.Right > firstMonitor.Right)
			{
				newLocation.X = newLocation.X - (myForm.Bounds.Right - firstMonitor.Right);
			}
			if (myForm.Bounds.Bottom > firstMonitor.Bottom)
			{
				newLocation.Y = newLocation.Y - (myForm.Bounds.Bottom - firstMonitor.Bottom);
			}
			myForm.Location = newLocation;

			return ret;
		}
	}
}
