/*
 * Lists where a given piece of software is installed, in a dialog with only a Close button.
 * Callers pass a software id and an optional configuration name to the public LoadData. It creates
 * a program location report, pages it into the control 100 rows at a time through the private
 * overload, and then releases the report. A wait cursor is shown for the whole load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using AppPageComponents = BELMEDOR.UI.Common.Controls.AppPageComponents;

using LORRITOR.Sitekeeper.UI.LicenseCompliance;

namespace LORRITOR.Sitekeeper.UI.LicenseCompliance
{
	public class ViewProgramLocationPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected AppPageComponents.ViewProgramLocationControl _viewProgramLocationControl;

		public ViewProgramLocationPage()
		{
			MyInitialization();
		}
		/// <summary>
		/// Any failure in creating, loading or releasing the report ends in one localized message;
		/// the cursor is reset afterwards either way.
		/// </summary>
		public void LoadData(int softwareId, string configName)
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				Reports.PrgramLocation prgramLocation = SKApp.SKSession.NewPrgramLocation(softwareId, configName);

				LoadData(prgramLocation);
				prgramLocation.Dispose();
				SKApp.SKSession.DeleteObject(prgramLocation);
			}
			catch
			{
				MessageBox.Show(LocalizableResources.GetString("string.FailToLoadData"));
			}
			this.Cursor = Cursors.Default;

		}
		/// <summary>
		/// A null report leaves the control untouched. Otherwise the control is cleared and filled
		/// page by page, and a fetch of fewer than 100 rows, including 0, ends the loop and is the
		/// one sent with bFinished true. Errors here are shown in full and do not reach the
		/// caller's catch.
		/// </summary>
		private void LoadData(Reports.PrgramLocation programLocation)
		{
			if(programLocation == null) return;

			int fetchRowCount = 100;
			int fetchedRow = 0;

			string fetchedData;
			bool bFinished = false;

			_viewProgramLocationControl.ClearData();

			try
			{
				do
				{
					fetchedRow=programLocation.Fetch(fetchRowCount);
					if(fetchedRow < fetchRowCount)
					{
						bFinished=true;
					}
					fetchedData = programLocation.GetData();
					_viewProgramLocationControl.LoadData(fetchedData, bFinished);
				}while(!bFinished);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		#region Event Handlings

		protected void OnPageLoaded(object sender, System.EventArgs e)
		{			
		}

		protected void OnParentChanged(object sender, System.EventArgs e)
		{			
		}
		/// <summary>
		/// The dialog's cancel button is labeled Close, and this handler closes the page.
		/// </summary>
		protected void OnCancelButtonClicked(object sender, System.EventArgs e)
		{
			Close();
		}



		#endregion

		#region Initializing

		/// <summary>
		/// Hides the OK button, labels cancel as Close, and wires cancel, help and related task
		/// events before adding the dialog panel to the page.
		/// </summary>
		private void MyInitialization()
		{
			_pageDialogPanel = new AppPageDialogPanel();
			_viewProgramLocationControl = new AppPageComponents.ViewProgramLocationControl();
			_pageDialogPanel.SuspendLayout();
			SuspendLayout();


			AppPageComponents.ViewProgramLocationControl viewProgramLocationControl = _viewProgramLocationControl;
			viewProgramLocationControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_viewProgramLocationControl.RelatedTaskItemClicked += new System.EventHandler(this.OnRelatedTaskItemClicked);

			_pageDialogPanel.DrawTopPanelSeparator = false;
			_pageDialogPanel.TitleText = LocalizableResources.GetString("string.LicenseCompliance.ViewProgramLocation.HeaderText");
			_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.LicenseCompliance.ViewProgramLocation.DescriptionText");
			_pageDialogPanel.InnerPanel.Controls.Add(_viewProgramLocationControl);
			_pageDialogPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.License");
			_pageDialogPanel.OkButtonVisible = false;
			_pageDialogPanel.CancelButtonText = "Close";
			_pageDialogPanel.CancelButtonClicked+=new EventHandler(this.OnCancelButtonClicked);
			_pageDialogPanel.HelpButtonClicked+=new EventHandler(_pageDialogPanel_HelpButtonClicked);
			_viewProgramLocationControl.BringToFront();

			InnerPanel.Controls.Add(_pageDialogPanel);
			base.TitleText = LocalizableResources.GetString("string.ViewProgramLocation");
			base.PageLoaded += new System.EventHandler(OnPageLoaded);
			ParentChanged += new System.EventHandler(OnParentChanged);
			_pageDialogPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Related Task Item Handling

		private void OnRelatedTaskItemClicked(object sender,System.EventArgs e)
		{
		}

		#endregion

		private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			// Uses the same help topic as the license view page.
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.LicenseCompliance.ViewLicense"));
		}




	}
}
