/*
 * Shows software items from the session's software-by-program report in a grid, and lets the user
 * give one item a new display name or restore the original names of the selected rows. The
 * constructor builds a dialog panel that holds the rename control, then wires the page and panel
 * events. On page load, and on the "ShowNormal" and "ShowRenamed" task items, UpdateRenameView
 * empties the grid and refills it in batches of 50. "RenameSoftware" hands this page to the
 * control's EditSoftware, and SoftwareEdited saves the new name for the item ID held in the
 * control's _selectedDataId.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.Reports;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.AppPages;
namespace LORRITOR.Sitekeeper.UI.Configure
{
	/// <summary>
	/// Used to manage the renamed software items
	/// </summary>
	public class ManageRenamePage : UuiAppPage
	{
		/// <summary>
		/// Panel that holds the description, header image and buttons; the rename control is docked
		/// inside its InnerPanel.
		/// </summary>
		protected AppPageDialogPanel _pageDialogPanel;
		protected ManageRenameControl _manageRenameControl;
		protected int _featureNumber;
		#region Constructor

		/// <summary>
		/// Public constructor
		/// </summary>
		/// <remarks>
		/// Used by the Visual Designer
		/// </remarks>
		
		public ManageRenamePage()
		{
			MyInitialization();
		}
		#endregion
	
		/// <summary>
		/// Lets callers show the Cancel button again after MyInitialization hides it; clicking it
		/// closes the page.
		/// </summary>
		public void MakeCancelButtonVisible(bool bVisble)
		{
			_pageDialogPanel.CancelButtonVisible = bVisble;
		}

		public void ChangeCancelButtonText(string cancelButtonText)
		{
			_pageDialogPanel.CancelButtonText = cancelButtonText;
		}

		#region My Initialization for manageRenamePage
		private void MyInitialization()
		{
			#region Instantiation

			_pageDialogPanel = new AppPageDialogPanel();
			_manageRenameControl = new ManageRenameControl();

			// Layout is suspended on the panel and the page while children are added, and resumed
			// further down without forcing a layout pass.
			_pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			#endregion

			#region Mapping Instantiated Controls to the Client Area
			_manageRenameControl.Dock = DockStyle.Fill;
			_pageDialogPanel.OkButtonVisible = false; 
			_pageDialogPanel.CancelButtonVisible = false; 
			_pageDialogPanel.DrawTopPanelSeparator = false;
			_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.Configure.RenamedItems.DescriptionText");
			_pageDialogPanel.InnerPanel.Controls.Add(_manageRenameControl);
			_pageDialogPanel.HeaderImage = LocalizableResources.GetImage("Image.SKApp.RenamedItems");
			_manageRenameControl.BringToFront();
			this.InnerPanel.Controls.Add( _pageDialogPanel );
			#endregion

			this.TitleText = LocalizableResources.GetString("string.ManageRenamedItems");
			
			_pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			// Events are wired only after both child controls exist, because the handlers reach
			// into them.
			SubscribeToEvents();
		}
		/// <summary>
		/// Wire up page event handlers
		/// </summary>
		private void SubscribeToEvents()
		{
			// Wire up Default events
		
			//Page Events
			PageLoaded += new EventHandler(OnPageLoaded);
			_manageRenameControl.RelatedTaskItemClicked+=new EventHandler(OnRelatedTaskItemClicked);
			_pageDialogPanel.HelpButtonClicked+=new EventHandler(_pageDialogPanel_HelpButtonClicked);
			_pageDialogPanel.CancelButtonClicked+=new EventHandler(_pageDialogPanel_CancelButtonClicked);
		}
		#endregion

		/// <summary>
		/// A true argument asks the report for view type 1 and false asks for 32; page load and
		/// "ShowRenamed" pass false.
		/// </summary>
		private void UpdateRenameView(bool bNormal)
		{
			
			try
			{
				// Setting RowCount to zero drops the rows of the previous view before the new data
				// arrives.
				_manageRenameControl._softwareInventoryByProgramReportGrid.RowCount = 0;
				int typeOfView = 0;
				if(bNormal)
					typeOfView = 1;
				else
					typeOfView = 32;

				SoftwareByProgram softwareInventoryByProgram = SKApp.SKSession.NewSoftwareByProgram ( 0, null, typeOfView, null );

				//Populating Reports
		
				bool dataExhausted = false;
				string reportData ;
				int fetchedCount=0;
				// A batch shorter than 50 rows ends the loop: with 120 rows the fetches return 50,
				// 50 and 20, and the third sets dataExhausted. With exactly 100 rows a third fetch
				// returns 0 and is still handed to the grid with the end flag set.
				do 
				{
					fetchedCount = softwareInventoryByProgram.Fetch ( 50 );
					
					if ( fetchedCount < 50 )
					{
						dataExhausted = true;
					}
																								
					reportData = softwareInventoryByProgram.GetData();
					
					// Each batch goes to the grid together with a flag that says whether it is the
					// last one.
					_manageRenameControl._softwareInventoryByProgramReportGrid.PopulateGridData ( reportData, dataExhausted);
			
				}while ( dataExhausted == false );

				reportData = softwareInventoryByProgram.GetData();
	
				//dispose and delete the Report that has got forwarded
				softwareInventoryByProgram.Dispose();
				SKApp.SKSession.DeleteObject ( softwareInventoryByProgram );
			}
			catch (Exception ex)
			{
				// On failure the grid keeps the rows that were already loaded.
				MessageBox.Show(" Error Occured -" + ex.Message);
			}
		}
		/// <summary>
		/// Occurs when the page is loading
		/// </summary>
		private void OnPageLoaded(object sender, EventArgs e)
		{
			// Repaints the page before the report load, which may take a while.
			this.Refresh();
			UpdateRenameView(false);
		}

		/// <summary>
		/// Saves editedName as the display name of the item whose ID the control holds in
		/// _selectedDataId, then deletes the session object.
		/// </summary>
		public override void SoftwareEdited( string editedName)
		{
			try
			{
				SoftwareInstallInfo softwareInfo = SKApp.SKSession.NewSoftwareInstallInfo ( null );
				softwareInfo.SoftwareID = _manageRenameControl._selectedDataId;
				softwareInfo.DisplayName = editedName;
				softwareInfo.Save();
				
				SKApp.SKSession.DeleteObject ( softwareInfo );			
			}
			catch (Exception ex)
			{
				MessageBox.Show(" Error Occured -" + ex.Message);
			}
		}

		private void OnRelatedTaskItemClicked(object sender, EventArgs e)
		{	
			RelatedTaskItem relatedTaskItem = sender as RelatedTaskItem;
			if(relatedTaskItem.Name.Equals("ResetSoftware"))
			{
				try
				{
					// Each returned range can cover several rows, so the inner loop walks from Top
					// to Bottom inclusive.
					GridRangeInfoList tableRangeList= _manageRenameControl._softwareInventoryByProgramReportGrid.Selections.GetSelectedRows(true,false);
						
					foreach(GridRangeInfo tableRange in tableRangeList)
					{
						for(int i=tableRange.Top;i<=tableRange.Bottom;i++)
						{

							SoftwareInstallInfo softwareInfo = SKApp.SKSession.NewSoftwareInstallInfo ( null );
							// Column 1 holds the software ID as text. If it does not parse, the
							// catch below stops the loop, and rows already restored stay restored.
							softwareInfo.SoftwareID = Int32.Parse(_manageRenameControl._softwareInventoryByProgramReportGrid[i,1].Text); 
							softwareInfo.RestoreProductName();
							softwareInfo.Save();
							// Restored rows are hidden rather than removed, so the row indexes of
							// the remaining ranges stay valid.
							_manageRenameControl._softwareInventoryByProgramReportGrid.HideRows[i]=true;
							SKApp.SKSession.DeleteObject ( softwareInfo );
						}
						
					}
					_manageRenameControl._softwareInventoryByProgramReportGrid.Selections.Clear();
					// The selection is now empty, so the reset task is disabled until rows are
					// selected again.
					_manageRenameControl._resetSelectedTaskItem.Enabled=false;
				}

				catch (Exception ex)
				{
					MessageBox.Show(" Error Occured -" + ex.Message);
				}

			}
			else if(relatedTaskItem.Name.Equals("ShowNormal"))
			{
				UpdateRenameView(true);
			}
			else if(relatedTaskItem.Name.Equals("ShowRenamed"))
			{
				UpdateRenameView(false);
			}
			else if(relatedTaskItem.Name.Equals("RenameSoftware"))
			{
				// Hands this page to the control's EditSoftware.
				_manageRenameControl.EditSoftware(this);
			}

		}
		/// <summary>
		/// Executed when Cancel button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _pageDialogPanel_CancelButtonClicked(object sender, EventArgs e)
		{
			this.Close();
		}
		#region Help button clicked event handler

		/// <summary>
		/// Called when the Help button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Object that sent the event.
		/// </param>
		/// <param name="e">
		/// Arguments for the event.
		/// </param>
		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp( this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Configuration.RenameSoftware") );
				
		}
		#endregion
	}
}
