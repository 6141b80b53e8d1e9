/*
 * Shows the license compliance report in a grid and lets the user add licenses, hide installed
 * software and open related pages. When the page loads, it first checks that at least two scan
 * history entries exist and sends the user to report creation if not. Otherwise it pages the
 * report into the grid 100 rows at a time. Selecting a row in the grid stores a software group id
 * in _selectedSoftwareGroupId, which the program location link and license saving both read.
 * Licenses are edited in a child grid whose OK button saves every filled row through one reused
 * license manager and then reloads the report.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using LORRITOR.Sitekeeper.UI.LicenseCompliance;
using AppPageComponents = BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.LicenseCompliance
{
	public class ManageLicenseCompliancePage : UuiAppPage
	{
		protected AppPageWizardPanel _pageWizardPanel;
		protected AppPageComponents.ManageLicenseComplianceControl _manageLicenseComplianceControl;

		/// <summary>
		/// Created on the first save and reused for every row and every later save, so a property
		/// not assigned for a row keeps the value from the row before.
		/// </summary>
		protected ManagedInterface.LicenseManager _licenseManager = null;

		/// <summary>
		/// Set from column 1 of the selected main grid row, or from column 6 of the current row
		/// during a save; keeps its last value when the cell does not parse.
		/// </summary>
		protected int _selectedSoftwareGroupId = 0;

		public ManageLicenseCompliancePage()
		{
			MyInitialization();
		}

		/// <summary>
		/// Clears the control and streams the report into it in pages: Fetch asks for 100 rows, and
		/// a shorter return marks the last page. With 250 rows the fetches return 100, 100 and 50,
		/// so the control gets three LoadData calls and only the third has bFinished true. With
		/// exactly 200 rows a third fetch returns 0 and still makes a final call with bFinished
		/// true.
		/// </summary>
		private void LoadData()
		{
			Reports.LicenseCompliance licenseCompliance = SKApp.SKSession.NewLicenseCompliance(0, null, null);
			if (licenseCompliance == null)
			{
				return;
			}
			int fetchRowCount = 100;
			int fetchedRow=0;

			string fetchedData;
			bool bFinished = false;

			// Lets pending window messages run, such as the repaint requested by OnPageLoaded,
			// before the loop blocks the UI thread.
			Application.DoEvents();

			_manageLicenseComplianceControl.ClearData();
			try
			{
				do
				{
					fetchedRow=licenseCompliance.Fetch(fetchRowCount);
					if(fetchedRow < fetchRowCount)
					{
						bFinished=true;
					}
					fetchedData = licenseCompliance.GetData();
					_manageLicenseComplianceControl.LoadData(fetchedData, bFinished);

				}
				while(!bFinished);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			// Placed after the catch, so the report object is released even when a fetch error was
			// shown.
			licenseCompliance.Dispose();
			SKApp.SKSession.DeleteObject(licenseCompliance);
		}

		/// <summary>
		/// The scan history is checked only when the page is hosted by a parent app; without a
		/// parent the report loads directly.
		/// </summary>
		protected void OnPageLoaded(object sender, System.EventArgs e)
		{
			if(base.ParentApp != null)
			{
				// With fewer than two scans the flag is raised and the user is sent to report type
				// selection instead of loading the report.
				if(!isScanDataExist())
				{
					SKApp.bNoScanSwitch = true;
					PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
					return;
				}
			}
			// Repaints before the wait cursor is set and the blocking load starts.
			Refresh();
			this.Cursor = Cursors.WaitCursor;
			this.LoadData();
			_manageLicenseComplianceControl.ManageLicenseComplianceGrid.Refresh();
			this.Cursor = Cursors.Default;

		}

		protected void OnParentChanged(object sender, System.EventArgs e)
		{
				
		}

		#region Initializing

		/// <summary>
		/// Builds the wizard panel with all navigation buttons hidden and docks the compliance
		/// control inside it. Wires the grid, child grid, help and page events while layout is
		/// suspended.
		/// </summary>
		private void MyInitialization()
		{
			_pageWizardPanel = new AppPageWizardPanel();
			_manageLicenseComplianceControl = new AppPageComponents.ManageLicenseComplianceControl();
			_pageWizardPanel.SuspendLayout();
			SuspendLayout();


			AppPageComponents.ManageLicenseComplianceControl manageLicenseComplianceControl = _manageLicenseComplianceControl;
			_pageWizardPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.License");
			manageLicenseComplianceControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_manageLicenseComplianceControl.RelatedTaskItemClicked += new System.EventHandler(this.OnRelatedTaskItemClicked);
			_manageLicenseComplianceControl.ManageLicenseComplianceGrid.GridRowSelectionChanged+=new BELMEDOR.UI.Common.Controls.GridRowSelectionChangedEventHandler(this.OnGridRowSelectionChanged);
			_manageLicenseComplianceControl.ManageLicenseComplianceGrid.ChildGridOpened += new Syncfusion.Windows.Forms.Grid.GridCellButtonClickedEventHandler(this.OnChildGridOpened);
			_manageLicenseComplianceControl.ManageLicenseComplianceGrid.ChildGridOkButtonClicked +=new EventHandler(this.OnChildGridOkButtonClicked);
			_manageLicenseComplianceControl.ManageLicenseComplianceGrid.ChildGridCancelButtonClicked +=new EventHandler(this.OnChildGridCancelButtonClicked);

			_pageWizardPanel.DrawTopPanelSeparator = false;
			_pageWizardPanel.NextButtonVisible = false;
			_pageWizardPanel.BackButtonVisible = false;
			_pageWizardPanel.ActionButtonVisible = false;
			_pageWizardPanel.CancelButtonVisible = false;
			_pageWizardPanel.HeaderTextVisible = true;
			_pageWizardPanel.HeaderText = LocalizableResources.GetString("string.ManageLicenseCompliance.HeadText");
			_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.ManageLicenseCompliance.DescriptionText");
			_pageWizardPanel.InnerPanel.Controls.Add(_manageLicenseComplianceControl);
			_pageWizardPanel.HelpButtonClicked+=new EventHandler(_pageWizardPanel_HelpButtonClicked);
			_manageLicenseComplianceControl.BringToFront();

			InnerPanel.Controls.Add(_pageWizardPanel);
			base.TitleText = LocalizableResources.GetString("string.ManageLicenseCompliance");
			base.PageLoaded += new System.EventHandler(OnPageLoaded);
			ParentChanged += new System.EventHandler(OnParentChanged);
			_pageWizardPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Related Task Item Handling

		/// <summary>
		/// Dispatches on the clicked item's Name; names not listed are ignored.
		/// </summary>
		private void OnRelatedTaskItemClicked(object sender,System.EventArgs e)
		{
			RelatedTaskItem item=sender as RelatedTaskItem;
			if(item.Name.Equals("AddLicensedSoftware"))
			{
				this.PerformTaskItemClick("LicenseCompliance.ManageLicenseCompliance.AddLicensedSoftware");
			}
			else if(item.Name=="ViewProgramLocation")
			{
				// The navigated task item's linked page is given the stored software group id and
				// no configuration name.
				TaskItem ti=PerformTaskItemClick("LicenseCompliance.ManageLicenseCompliance.ViewProgramLocation");
				ViewProgramLocationPage page=ti.LinkedObject as ViewProgramLocationPage;
				page.LoadData(_selectedSoftwareGroupId, null);
			}
			else if(item.Name=="AddLicense")
			{
				_manageLicenseComplianceControl.ManageLicenseComplianceGrid.ShowLicenseGrid();
			}
			else if(item.Name=="RemoveSelected")
			{
				try
				{
					GridControl grid=_manageLicenseComplianceControl.ManageLicenseComplianceGrid;
					// Each selected range may cover several rows, and column 1 of each row holds
					// the software id that is saved with Hide set. A parse or save failure stops
					// the remaining rows and skips HideSelected, while rows already saved stay
					// hidden.
					foreach(Syncfusion.Windows.Forms.Grid.GridRangeInfo gri in grid.Selections.GetSelectedRows(true, false))
					{
						for(int rowIndex=gri.Top; rowIndex<=gri.Bottom; rowIndex++)
						{
							ManagedInterface.SoftwareInstallInfo instInfo=SKApp.SKSession.NewSoftwareInstallInfo(null);
							instInfo.SoftwareID=Int32.Parse(grid[rowIndex, 1].Text);
							instInfo.Hide=true;
							instInfo.Save();
							SKApp.SKSession.DeleteObject(instInfo);
						}
					}
					_manageLicenseComplianceControl.HideSelected();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			else if(item.Name=="ViewRemoved")
			{
				TaskItem ti=PerformTaskItemClick("LicenseCompliance.ManageLicenseCompliance.ManageHiddenItems");
				Configure.ManageDeletedPage page=ti.LinkedObject as Configure.ManageDeletedPage;
				// The hidden items page is opened as a viewer here, so its cancel button is
				// relabeled Close and made visible.
				page.ChangeCancelButtonText("Close");
				page.MakeCancelButtonVisible(true);
			}
		}

		private void OnChildGridClosed(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Walks child grid rows 1 to RowCount, where column 1 is the license id, 2 the licensee, 3
		/// the license count, 4 the serial, 6 the purchase date, 7 the expiry date and 8 the notes.
		/// A row with only one of licensee and count filled moves the cursor to the empty cell and
		/// returns false at once, before any reload. Rows with both empty are skipped. Returns true
		/// only when every row passed without an exception.
		/// </summary>
		private bool SaveLicenseData()
		{
			BELMEDOR.UI.Common.Controls.DataGrids.ManageLicenseComplianceChildGrid grid = _manageLicenseComplianceControl.ManageLicenseComplianceGrid.ChildGrid;
			bool bSucceeded = false;
			try
			{
				if(_licenseManager == null)
				{
					_licenseManager = SKApp.SKSession.NewLicenseManager(null);
				}
				for(int rowIndex=1; rowIndex<=grid.RowCount; rowIndex++)
				{
					if(grid[rowIndex, 2].Text=="" && grid[rowIndex, 3].Text != "")
					{
						grid.CurrentCell.MoveTo(rowIndex,2);
						return bSucceeded;
					}
					else if(grid[rowIndex, 3].Text=="" && grid[rowIndex, 2].Text != "")
					{
						grid.CurrentCell.MoveTo(rowIndex,3);
						return bSucceeded;
					}
					else if(grid[rowIndex, 2].Text != "" && grid[rowIndex, 3].Text != "")
					{
						// An empty id cell means a new license, passed as -1.
						if(grid[rowIndex, 1].Text=="")
						{
							_licenseManager.LicenseId = -1;
						}
						else
						{
							_licenseManager.LicenseId = Int32.Parse(grid[rowIndex, 1].Text);
						}
						_licenseManager.SerialNumber = grid[rowIndex, 4].Text;
						_licenseManager.Licensee = grid[rowIndex, 2].Text;
						_licenseManager.NumberOfLicenses = Int32.Parse(grid[rowIndex, 3].Text);
						// Dates are assigned only when their cells hold text; an empty cell leaves
						// the manager's earlier value in place.
						if(grid[rowIndex, 7].Text != "")
						{
							_licenseManager.ExpireDate = DateTime.Parse(grid[rowIndex, 7].Text);
						}
						if(grid[rowIndex, 6].Text != "")
						{
							_licenseManager.PurchaseDate = DateTime.Parse(grid[rowIndex, 6].Text);
						}

						_licenseManager.Notes = grid[rowIndex, 8].Text;

						GridControl parentGrid = _manageLicenseComplianceControl.ManageLicenseComplianceGrid;

						try
						{
							// Reads column 6 of the main grid's current row; a failed parse is
							// swallowed and the id from the last row selection is used.
							_selectedSoftwareGroupId = Int32.Parse(parentGrid[parentGrid.CurrentCell.RowIndex,6].Text);
						}
						catch
						{
						}
						_licenseManager.SoftwareGroupId = _selectedSoftwareGroupId;

						// Rows hidden in the child grid are deleted; all other filled rows are
						// saved.
						if(grid.HideRows[rowIndex])
						{
							_licenseManager.Delete();
						}
						else
						{
							_licenseManager.Save();
						}
					}
				}
				bSucceeded = true;
			}
			catch(Exception ex)
			{
				ex = ex;
				MessageBox.Show(LocalizableResources.GetString("string.FailToSaveLicenseInfo"));
			}
			// Reached after a full pass or a caught exception, so the report shows whatever was
			// saved before any failure.
			LoadData();

			return bSucceeded;
		}

		#endregion

		#region Child Grid Event Handlings

		private void OnChildGridOkButtonClicked(object sender, EventArgs e)
		{
			// A false result, from a half-filled row or a save error, keeps the child form open
			// with a warning; only success closes it.
			if(!SaveLicenseData())
			{
				MessageBox.Show(LocalizableResources.GetString("string.MissingRequiredData"), "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			CloseChildGridForm();
		}

		private void OnChildGridCancelButtonClicked(object sender, EventArgs e)
		{
			CloseChildGridForm();
		}

		private void CloseChildGridForm()
		{
			_manageLicenseComplianceControl.ManageLicenseComplianceGrid.ChildGridForm.Close();
		}


		#endregion

		private void OnChildGridOpened(object sender, Syncfusion.Windows.Forms.Grid.GridCellButtonClickedEventArgs e)
		{
		}

		private void OnGridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
		{
			GridControl grid = _manageLicenseComplianceControl.ManageLicenseComplianceGrid;
			try
			{
				// Uses column 1 of the main grid's current row; when it does not parse, the
				// previous id is kept.
				_selectedSoftwareGroupId = Int32.Parse(grid[grid.CurrentCell.RowIndex, 1].Text);
			}
			catch
			{
			}
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.LicenseCompliance.ViewReport"));
		}

		/// <summary>
		/// Asks the history list for at most 2 rows and needs both, so a single scan returns 1 and
		/// yields false. Any exception is shown and also yields false.
		/// </summary>
		private bool isScanDataExist()
		{
			try
			{
				Reports.HistoryList historyList = SKApp.SKSession.NewHistoryList();
				int fetchCount = historyList.Fetch(2);
				SKApp.SKSession.DeleteObject(historyList);
				return (fetchCount >= 2)? true : false;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}
	}
}
