/*
 * Lists installed software in a grid so the user can hide programs or restore hidden ones.
 * UpdateRenameView fetches a software-by-program report in batches and streams each batch into the
 * control's grid. Related-task clicks switch between the normal and hidden lists or mark the
 * selected rows. ShowHideSelectedSoftware saves the new hidden flag for each software ID and hides
 * each processed grid row at once, so the grid reflects the change without a reload. The page
 * opens on the hidden list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.Configure
{
	/// <summary>
	/// Software Control Software - Hide Rename Delete
	/// </summary>
	public class ManageDeletedPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected ManageDeletedControl _manageDeletedControl;
		protected int _featureNumber ;

		public event EventHandler RelatedTaskItemClicked;

		public ManageDeletedPage() 
		{
			MyInitialization();
		}

		/// <summary>
		/// The Cancel button starts hidden. Callers can show it and relabel it through these two
		/// methods, and a click on it closes the page.
		/// </summary>
		public void MakeCancelButtonVisible(bool bVisble) 
		{
			this._pageDialogPanel.CancelButtonVisible = bVisble;
		}

		public void ChangeCancelButtonText(string cancelButtonText) 
		{
			this._pageDialogPanel.CancelButtonText = cancelButtonText;
		}

		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._manageDeletedControl = new ManageDeletedControl();
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _manageDeletedControl
			// 
			this._manageDeletedControl.Dock = DockStyle.Fill;
			// 
			// _pageDialogPanel
			// 
			this._pageDialogPanel.OkButtonVisible = false;
			this._pageDialogPanel.CancelButtonVisible = false;
			this._pageDialogPanel.DrawTopPanelSeparator = false;
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.Configure.DeletedItems.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(_manageDeletedControl);
			this._pageDialogPanel.HeaderImage = LocalizableResources.GetImage("Image.SKApp.DeletedItems");
			this._manageDeletedControl.BringToFront();
			// 
			// InnerPanel
			// 
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			// 
			// _titleText
			// 
			this.TitleText = LocalizableResources.GetString("string.ManageDeletedItems");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.SubscribeToEvents();
		}
		private void SubscribeToEvents()
		{
			this.PageLoaded += new System.EventHandler(this.OnPageLoaded);
			_manageDeletedControl.RelatedTaskItemClicked += new EventHandler(OnRelatedTaskItemClicked);
			this._pageDialogPanel.HelpButtonClicked += new System.EventHandler(this._pageDialogPanel_HelpButtonClicked);
			this._pageDialogPanel.CancelButtonClicked += new System.EventHandler(this._pageDialogPanel_CancelButtonClicked);
		}

		private void UpdateRenameView(bool bNormal)
		{
			try
			{
				// Clearing the rows first means each refresh replaces the grid content instead of
				// appending to it.
				_manageDeletedControl._softwareInventoryByProgramReportGrid.RowCount = 0;
				int nShow = 0;
				if (bNormal)
				{
					nShow = 1;
				}
				else
				{
					nShow = 2;
				}
				// 1 for normal, 2 for hidden
				SKSessionBase session = SKApp.SKSession as SKSessionBase;
				LORRITOR.Sitekeeper.Reports.SoftwareByProgram noRelationshipCollection = session.NewSoftwareByProgram(0, null, nShow, null);
				string stData;
				bool bLast = false;
				int nCount = 0;
				do
				{
					// Batches of 50 are fetched until one comes back short. For 120 rows the
					// counts 50, 50, 20 give three passes, and only the third passes bLast as
					// true. With exactly 100 rows, a third fetch returning 0 still calls
					// PopulateGridData, with bLast true.
					nCount = noRelationshipCollection.Fetch(50);
					if (nCount < 50)
					{
						bLast = true;
					}
					stData = noRelationshipCollection.GetData();
					_manageDeletedControl._softwareInventoryByProgramReportGrid.PopulateGridData(stData, bLast);
				} while (!bLast);
				stData = noRelationshipCollection.GetData();
				// The report object is disposed and then released through the session, in that
				// order.
				noRelationshipCollection.Dispose();
				session.DeleteObject(noRelationshipCollection);
			}
			catch (Exception ex)
			{
				MessageBox.Show(" Error Occured -" + ex.Message);

			}
		}

		private void OnPageLoaded(object sender, System.EventArgs e)
		{
			this.Refresh();
			this.UpdateRenameView(false);
		}
		private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
		{
			RelatedTaskItem rti = sender as RelatedTaskItem;
			// Names are compared with exact, case-sensitive equality; a name matching none of the
			// four branches does nothing.
			if (rti.Name.Equals("ResetSoftware"))
			{
				this.ShowHideSelectedSoftware(false);
			}
			else if(rti.Name.Equals("ShowNormal"))
			{
				this.UpdateRenameView(true);
			}
			else if(rti.Name.Equals("ShowHidden"))
			{
				this.UpdateRenameView(false);
			}
			else if(rti.Name.Equals("HideSoftware"))
			{
				this.ShowHideSelectedSoftware(true);
			}
		}
		private void ShowHideSelectedSoftware(bool bHide)
		{
			try
			{
				foreach (Syncfusion.Windows.Forms.Grid.GridRangeInfo rangeInfo in _manageDeletedControl._softwareInventoryByProgramReportGrid.Selections.GetSelectedRows(true, false))
				{
					// Top and Bottom are inclusive, so a range covering rows 3 to 5 saves three
					// records. Column 1 must hold the numeric software ID. If int.Parse fails, the
					// catch shows the message; rows already saved and hidden stay that way, and
					// the selection is not cleared.
					for(int i = rangeInfo.Top; i<= rangeInfo.Bottom; i++)
					{
						SoftwareInstallInfo siiApplication = SKApp.SKSession.NewSoftwareInstallInfo(null);
                        siiApplication.SoftwareID = int.Parse(_manageDeletedControl._softwareInventoryByProgramReportGrid[i, 1].Text);
                        siiApplication.Hide = bHide;
						siiApplication.Save();
						this._manageDeletedControl._softwareInventoryByProgramReportGrid.HideRows[i] = true;
						SKApp.SKSession.DeleteObject(siiApplication);
					}
				}
				// Only the task item just used is disabled, since the selection it acted on is now
				// empty.
				this._manageDeletedControl._softwareInventoryByProgramReportGrid.Selections.Clear();
				if (bHide)
				{
					this.
						_manageDeletedControl._hideSelectedTaskItem.Enabled = false;
				}
				else
					_manageDeletedControl._resetSelectedTaskItem.Enabled = false;
			}
			catch(Exception ex)
			{
				MessageBox.Show(" Error Occured -" + ex.Message);
			}
		}

		private void _pageDialogPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Configuration.HideSoftware"));
		}
	}
}
