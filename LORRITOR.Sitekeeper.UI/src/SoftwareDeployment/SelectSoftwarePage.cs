/*
 * Wizard page that lists software titles from the session in a grid and turns the chosen row into
 * a SelectedSoftware record that the rest of the wizard reads through the page manager's
 * ShareData. On page load it picks up any shared selection, fetches the whole list in pages, fills
 * the grid for install or uninstall, and pushes the selected row back into ShareData. Selection
 * changes and related task links keep that record current. Next sends the user either to a
 * share-specification step or straight to computer selection, depending on whether the title's
 * share details are complete. The _bInstall flag chooses between the install and uninstall titles,
 * grid fill and task paths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using Syncfusion.Windows.Forms.Grid;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.UI.InventoryReporting;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	public class SelectSoftwarePage : UuiAppPage
	{
		/// <summary>
		/// Set once in the constructor; chooses the install or uninstall text, the grid fill method
		/// and the task paths navigated to.
		/// </summary>
		protected bool _bInstall;

		/// <summary>
		/// Record for the chosen title. GetSelectedSoftware fills the same instance in place and
		/// stores it under ShareData["selectedSoftware"], and RetrieveSelectedSoftware can replace
		/// it with whatever ShareData holds.
		/// </summary>
		protected SelectedSoftware _selectedSoftware;

		protected AppPageWizardPanel _pageWizardPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageComponents.SelectSoftwareControl _selectSoftwareControl;
		protected BELMEDOR.UI.Common.Controls.TaskItem _selectComputersTaskItem;

		/// <summary>
		/// Number of rows requested per Fetch call in InitializePage.
		/// </summary>
		protected int _displayRowPerPage = 50;

		public int DisplayRowPerPage 
		{
			get 
			{
				return _displayRowPerPage;
			}
			set 
			{
				_displayRowPerPage = value;
			}
		}

		//this member records the row clicked
		private int SelectedGridRow = -1;
		/// <summary>
		/// Set while OnPageLoaded repopulates the grid, so the SelectionChanged events raised
		/// meanwhile do not rewrite the shared selection; it is cleared before the one explicit
		/// UpdateSelectedSoftware call.
		/// </summary>
		private bool skipSelectionChange = false;

		public SelectSoftwarePage(bool bInstall) 
		{
			_bInstall = bInstall;
			MyInitialization();
		}

		/// <summary>
		/// Builds the wizard panel around the software grid. Back and Action start disabled, and
		/// CheckControlState later enables Action once the page manager reports all requirements
		/// complete; this page marks its own requirement complete from the start.
		/// </summary>
		private void MyInitialization()
		{
			this._pageWizardPanel = new AppPageWizardPanel();
			this._selectSoftwareControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.SelectSoftwareControl();

			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			this._selectSoftwareControl.Dock = DockStyle.Fill;

			//
			// _pageWizardPanel
			//
			this._pageWizardPanel.DrawTopPanelSeparator = false;
			this._pageWizardPanel.BackButtonEnabled = false; 
			this._pageWizardPanel.ActionButtonEnabled = false;

			this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.PI.SelectSoftware.HeaderText");
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.PI.SelectSoftware.DescriptionText");
			this._pageWizardPanel.HeaderImage = ((System.Drawing.Image)(LocalizableResources.GetObject("Image.SKApp.InstallSoftware")));
			this._pageWizardPanel.InnerPanel.Controls.Add(this._selectSoftwareControl);

			this._selectSoftwareControl.SelectSoftwareGrid.SelectionChanged +=new GridSelectionChangedEventHandler(OnSoftwareSelectionChanged);

			this._selectSoftwareControl.BringToFront();
			this.InnerPanel.Controls.Add(this._pageWizardPanel);


			if (this._bInstall == true)
			{
				this.TitleText = LocalizableResources.GetString("string.InstallSoftware");
				this._pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.InstallSoftwareAction");
			}
			else
			{
				this.TitleText = LocalizableResources.GetString("string.UninstallSoftware");
				this._pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.UninstallSoftwareAction");		
			}

			this.IsRequired = true;
			this.IsRequirementCompleted = true;

			this._pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			SubscribeToEvents();

		}

		private void SubscribeToEvents()
		{
			AppPageManagerChanged += new EventHandler(OnAppPageManagerChanged);
			PageLoaded += new EventHandler(OnPageLoaded);

			_pageWizardPanel.NextButtonClicked += new EventHandler(OnNextButtonClicked);
			_pageWizardPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);
			_pageWizardPanel.HelpButtonClicked += new System.EventHandler(_pageWizardPanel_HelpButtonClicked);

			_selectSoftwareControl.RelatedTaskItemClicked += new EventHandler(OnRelatedTaskItemClicked);
		}

		/// <summary>
		/// Reloads the whole software list by pulling the report in pages of DisplayRowPerPage
		/// until a fetch returns fewer rows, joining every page's data and then refilling the grid.
		/// With 120 titles and 50 per page the fetches return 50, 50 and 20, and the loop stops on
		/// the third; with exactly 100 titles a third fetch returning 0 ends it.
		/// </summary>
		protected void InitializePage()
		{
			System.Windows.Forms.Application.DoEvents();	//stay responsive!
			try 
			{
				if(ParentApp != null && ParentApp.Session != null)
				{
					LORRITOR.Sitekeeper.Reports.SoftwareList report = SKApp.SKSession.NewSoftwareList(true);
					int count = 0;
					bool finished = false;
					StringBuilder newRows = new StringBuilder();
					do 
					{
						count = report.Fetch(DisplayRowPerPage); 
						if(count < DisplayRowPerPage) 
						{
							finished = true;
						}
						newRows.Append(report.GetData());
					} while(finished == false);

					report.Dispose();
					SKApp.SKSession.DeleteObject( report );

					// The grid is cleared only after every page has been read, so an exception
					// while fetching leaves the previous grid content in place and is only written
					// to the console.
					_selectSoftwareControl.SelectSoftwareGrid.ClearAll();
					if (_bInstall == true)
					{
						_selectSoftwareControl.SelectSoftwareGrid.PopulateGridData(newRows.ToString());
					}
					else
					{
						_selectSoftwareControl.SelectSoftwareGrid.PopulateUninstallGridData(newRows.ToString());
					}
					// Selects the first data row after every reload, so an earlier row choice is
					// not kept.
					_selectSoftwareControl.SelectedRowId = 1;
				}
			}
			catch (System.Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}

		}


		/// <summary>
		/// Has two paths. When returning from an edit (ShareData["editedItem"] is "yes" and a row
		/// is selected), it only rewrites that row from _selectedSoftware and resets the flag to
		/// "no". Any other load re-reads the shared selection, reloads the grid, refreshes the
		/// control states and pushes the new first-row selection into ShareData.
		/// </summary>
		protected void OnPageLoaded(object sender, EventArgs e)
		{
			this.skipSelectionChange = true;
			this.Refresh();
			this.Cursor = Cursors.WaitCursor;
			int selectedRowId = _selectSoftwareControl.SelectedRowId;
			string editedItem = "";
			if(_appPageManager != null)
			{
				editedItem = (string)_appPageManager.ShareData["editedItem"];
				_appPageManager.LinkedTaskItem = this.LinkedTaskItem.ParentTaskItem;
			}
			if(editedItem != null && editedItem.Equals("yes") && selectedRowId !=-1)
			{
				_selectSoftwareControl.SelectSoftwareGrid.UpdateRow(_bInstall, selectedRowId, _selectedSoftware);
				_appPageManager.ShareData["editedItem"] ="no";
				this.Cursor = Cursors.Default;
				this.skipSelectionChange = false;
				return;
			}
			
			RetrieveSelectedSoftware();
			InitializePage();
			CheckControlState();
			this.skipSelectionChange = false;
			UpdateSelectedSoftware();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Cancel discards all wizard pages and returns to the software selection task for the
		/// current mode.
		/// </summary>
		protected void OnCancelButtonClicked(object sender, EventArgs e)
		{
			AppPageManager.ClearPages();
			if(this._bInstall)
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			else
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");

		}

		/// <summary>
		/// The delete link's enabled state is recomputed even while updates are skipped, using
		/// whatever _selectedSoftware currently holds.
		/// </summary>
		private void OnSoftwareSelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{	
			if(!skipSelectionChange)
				UpdateSelectedSoftware();
			bool deleteTaskItemEnabled = _selectedSoftware!=null && _selectedSoftware.CanDelete == true;
			_selectSoftwareControl.DeleteSoftwareTaskItem.Enabled = deleteTaskItemEnabled;
		}

		/// <summary>
		/// Stops with a message only when there is neither a shared record nor a selected grid row;
		/// otherwise the row is read into ShareData again before routing.
		/// </summary>
		protected void OnNextButtonClicked(object sender, EventArgs e)
		{
			RetrieveSelectedSoftware();
			if ( (_selectedSoftware == null) && (_selectSoftwareControl.SelectedRowId == -1) )
			{
				MessageBox.Show(LocalizableResources.GetString("string.SelectASoftwareToContinue"));
				return;
			}
			UpdateSelectedSoftware();

			if(_bInstall)
			{
				SoftwareInstallInfo appSoftwareInfo = SKApp.SKSession.NewSoftwareInstallInfo(null);
				appSoftwareInfo.SoftwareID = _selectedSoftware.ProductId;
				if(appSoftwareInfo == null)
					return;
				//if we don't have the enough information, ask them to enter them
				//-no share or install exe name; need to specify a share for this software title
				if (_selectedSoftware.SharePath == "" || _selectedSoftware.InstallExe == "" || _selectedSoftware.ShareUser == "" || _selectedSoftware.ShareDomain == "" || (bool)(base.AppPageManager.ShareData["PermsissionOK"] = appSoftwareInfo.NeedSharePermission))
				{
					// The conditions are checked left to right, so NeedSharePermission is stored
					// into ShareData["PermsissionOK"] only when share path, install exe, user and
					// domain are all non-empty, and a true value still sends the user to the share
					// step. Only empty strings count as missing here, not null.
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware.SpecifyShare");
					SKApp.SKSession.DeleteObject( appSoftwareInfo );
				}
				else
				{
					// All share details are present and no share permission is needed, so the
					// wizard goes straight to choosing computers.
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers");
					SKApp.SKSession.DeleteObject( appSoftwareInfo );
				}
			}
			else
			{
				//if we don't have the enough information, ask them to enter them
				//-no share or uninstall exe name; need to specify a share for this software title
				if(_selectedSoftware.SharePath == "" || _selectedSoftware.UninstallExe == "" || _selectedSoftware.ShareUser == "" || _selectedSoftware.ShareDomain == "") 
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware.SpecifyShare");
				else
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers");
			}
		}

		/// <summary>
		/// Refreshes the shared record, then dispatches the related task link by its Name. Share,
		/// edit and delete need a selected row (-1 means none), while manual entry of new titles
		/// does not. Unrecognized names do nothing further.
		/// </summary>
		protected void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{
			UpdateSelectedSoftware();
			RelatedTaskItem clickedTask = sender as RelatedTaskItem;
			if(clickedTask.Name.Equals("SpecifyShare"))
			{
				if(_selectSoftwareControl.SelectedRowId == -1)
					return;
				if(_bInstall)
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware.SpecifyShareDialog");
				else
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware.SpecifyShareDialog");
			}
			else if(clickedTask.Name.Equals("InputNewSoftwareTitlesManually"))
			{
				if(_bInstall)
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware.AddNewSoftware");
				else
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware.AddNewSoftware");
			}
			else if(clickedTask.Name.Equals("EditSoftware"))
			{
				if(_selectSoftwareControl.SelectedRowId == -1)
					return;
				if(_bInstall)
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware.EditSoftware");
				else
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware.EditSoftware");			
			}
			else if(clickedTask.Name.Equals("DeleteSoftware"))
			{
				if(_selectSoftwareControl.SelectedRowId == -1)
					return;
				DeleteSoftwareTitle();
			}

		}

		/// <summary>
		/// Adopts the record stored in ShareData as _selectedSoftware, or clears it when there is
		/// no page manager.
		/// </summary>
		private void RetrieveSelectedSoftware()
		{
			if(_appPageManager != null)
			{
				_selectedSoftware = (SelectedSoftware)_appPageManager.ShareData["selectedSoftware"];
			}
			else
				_selectedSoftware = null;
		}

		/// <summary>
		/// Pushes the selected grid row into ShareData. A row different from the last one pushed
		/// resets ShareData["PermsissionOK"] to false, so a permission result for an earlier title
		/// is not reused; because SelectedGridRow starts at -1, the first push always resets it.
		/// With no row selected nothing changes, and any exception is swallowed.
		/// </summary>
		private void UpdateSelectedSoftware()
		{
			try 
			{
				int row = _selectSoftwareControl.SelectedRowId;
				if(row != -1)
				{
					if(row != this.SelectedGridRow)
						this.AppPageManager.ShareData["PermsissionOK"] = false;


					this.SelectedGridRow = row;
					_appPageManager.ShareData["selectedSoftware"] = GetSelectedSoftware(row);
					
				}
			}
			catch {}
		}

		/// <summary>
		/// Loads the title's install info using the id in column 1. It then copies publisher and
		/// name from columns 2 and 3, and all other fields from the loaded info, into the single
		/// reused record. A failure shows a message box and returns the record as far as it was
		/// filled.
		/// </summary>
		private SelectedSoftware GetSelectedSoftware(int rowId)
		{
			if(_selectedSoftware == null)
				_selectedSoftware = new SelectedSoftware();

			
			try
			{
				SoftwareInstallInfo appSoftwareInfo = SKApp.SKSession.NewSoftwareInstallInfo(null);
				appSoftwareInfo.SoftwareID = Int32.Parse(_selectSoftwareControl.SelectSoftwareGrid[rowId, 1].Text);
				appSoftwareInfo.Load();
				_selectedSoftware.Publisher = _selectSoftwareControl.SelectSoftwareGrid[rowId, 2].Text;
				_selectedSoftware.ProductName = _selectSoftwareControl.SelectSoftwareGrid[rowId, 3].Text;
				_selectedSoftware.ProductId = appSoftwareInfo.SoftwareID;
				_selectedSoftware.Version  = appSoftwareInfo.VersionString;
				
				_selectedSoftware.SharePath = appSoftwareInfo.SharePath;
				_selectedSoftware.ShareDomain = appSoftwareInfo.DomainName;
				_selectedSoftware.ShareUser = appSoftwareInfo.UserName;

				_selectedSoftware.UninstallCommandLine = appSoftwareInfo.UninstallCmdLine;
				_selectedSoftware.InstallCommandLine = appSoftwareInfo.InstallCmdLine;
				_selectedSoftware.InstallExe = appSoftwareInfo.InstallEXEName;
				_selectedSoftware.UninstallExe = appSoftwareInfo.UninstallEXEName;

				_selectedSoftware.UninstallReboot = appSoftwareInfo.UninstallRebootRequired;
				_selectedSoftware.InstallReboot = appSoftwareInfo.InstallRebootRequired;

				// Column 6 holds the delete flag: only the exact text "0" forbids deletion, and
				// any other text, including an empty cell, allows it.
				if(_selectSoftwareControl.SelectSoftwareGrid[rowId, 6].Text.Equals("0"))
					_selectedSoftware.CanDelete = false;
				else
					_selectedSoftware.CanDelete = true;

				// The job name is the localized install or uninstall word, a space and the product
				// name.
				string jobName = _bInstall ? LocalizableResources.GetString("string.Install") : LocalizableResources.GetString("string.Uninstall");
				jobName += " " + _selectedSoftware.ProductName;

				if(_appPageManager != null)
				{
					_appPageManager.ShareData["JobName"] = jobName;
				}

				// Button and delete-link states are refreshed here because CanDelete has just been
				// set.
				CheckControlState();
				SKApp.SKSession.DeleteObject( appSoftwareInfo );
			} 
			catch( System.Exception appSoftwareInfoException )
			{
				MessageBox.Show("Error occured - " + appSoftwareInfoException.Message);
			}
			
			return _selectedSoftware;
		}

		/// <summary>
		/// The Action button follows the page manager's overall requirement state. The
		/// select-computers task item is looked up once, the first time a linked task item exists,
		/// then cached and enabled on each call.
		/// </summary>
		private void CheckControlState()
		{
			if(_appPageManager != null)
				_pageWizardPanel.ActionButtonEnabled = _appPageManager.AreAllRequirementsCompleted;
			if(_selectComputersTaskItem == null && LinkedTaskItem!= null)
			{
				if (_bInstall == true)
					_selectComputersTaskItem = LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.InstallSoftware.SelectComputers");
				else
					_selectComputersTaskItem = LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.UninstallSoftware.SelectComputers");
			}

			if(_selectComputersTaskItem != null)
				_selectComputersTaskItem.Enabled = true;
			
			bool deleteTaskItemEnabled = _selectedSoftware!=null && _selectedSoftware.CanDelete == true;
			_selectSoftwareControl.DeleteSoftwareTaskItem.Enabled = deleteTaskItemEnabled;			
		}

		/// <summary>
		/// The row is pushed into ShareData only when a manager is present, because
		/// UpdateSelectedSoftware writes through it.
		/// </summary>
		private void OnAppPageManagerChanged(object sender, EventArgs e)
		{
			CheckControlState();
			if(_appPageManager != null)
			{
				UpdateSelectedSoftware();
			}
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SelectSoftware"));
		}

		/// <summary>
		/// Deletes the selected title through a session object, but only when CanDelete is set,
		/// then reloads the page. Errors are shown in a message box, and the session object is
		/// freed in finally whether or not the delete worked.
		/// </summary>
		private void DeleteSoftwareTitle()
		{
			SoftwareInstallInfo appSoftwareInfo = null;
			try 
			{
				if(_selectedSoftware != null && _selectedSoftware.CanDelete )
				{
					appSoftwareInfo = SKApp.SKSession.NewSoftwareInstallInfo(null);
					appSoftwareInfo.SoftwareID = _selectedSoftware.ProductId;
					appSoftwareInfo.DeleteSoftware();
					this.RefreshPage();
				}
			}
			catch( Exception se )
			{
				System.Windows.Forms.MessageBox.Show( se.Message );
			}
			finally
			{
				if( appSoftwareInfo != null )
				{
					SKApp.SKSession.DeleteObject( appSoftwareInfo );
				}
			}
		}

		/// <summary>
		/// Clears _selectedSoftware first, so the next GetSelectedSoftware builds a fresh record
		/// instead of overwriting the one ShareData still holds for the deleted title.
		/// </summary>
		private void RefreshPage()
		{
			_selectedSoftware = null;
			InitializePage();
			CheckControlState();
			if(_appPageManager != null)
			{
				UpdateSelectedSoftware();
			}
		}
	}
}
