/*
 * Shows the license compliance report read-only in a dialog panel. The constructor builds the
 * panel and then loads the report at once, paging it into the control 100 rows at a time, so the
 * data is in place before the page is shown. Its page, OK, cancel and related task handlers are
 * wired but do nothing; only help opens a topic.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using AppPageComponents = BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.LicenseCompliance
{
	public class ViewLicenseCompliancePage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected AppPageComponents.ViewLicenseComplianceControl _viewLicenseComplianceControl;

		public ViewLicenseCompliancePage()
		{
			MyInitialization();
			// Runs after MyInitialization because LoadData writes into the control created there.
			LoadData();
		}

		/// <summary>
		/// Fetch returns fewer than 100 rows only on the last page, which is passed to the control
		/// with bFinished true. Errors are shown as text, and the report object is still disposed
		/// and deleted afterwards.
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

			_viewLicenseComplianceControl.ClearData();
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
					_viewLicenseComplianceControl.LoadData(fetchedData, bFinished);
				}
				while(!bFinished);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			licenseCompliance.Dispose();
			SKApp.SKSession.DeleteObject(licenseCompliance);
		}
		protected void OnPageLoaded(object sender, System.EventArgs e)
		{
			
		}

		protected void OnParentChanged(object sender, System.EventArgs e)
		{
				
		}
		
		protected void OnCancelButtonClicked(object sender, System.EventArgs e)
		{

			
		}
		protected void OnOkButtonClicked(object sender, System.EventArgs e)
		{

			
		}


		#region Initializing

		/// <summary>
		/// Docks the view control in a dialog panel and wires OK, cancel, help and related task
		/// events. Adds the panel to the page while layout is suspended.
		/// </summary>
		private void MyInitialization()
		{
			_pageDialogPanel = new AppPageDialogPanel();
			_viewLicenseComplianceControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.ViewLicenseComplianceControl();
			_pageDialogPanel.SuspendLayout();
			SuspendLayout();

			AppPageComponents.ViewLicenseComplianceControl viewLicenseComplianceControl = _viewLicenseComplianceControl;
			_pageDialogPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.License");
			viewLicenseComplianceControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_viewLicenseComplianceControl.RelatedTaskItemClicked += new System.EventHandler(this.OnRelatedTaskItemClicked);

			_pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.ViewLicenseCompliance.DescriptionText");
			_pageDialogPanel.InnerPanel.Controls.Add(_viewLicenseComplianceControl);
			_pageDialogPanel.OkButtonClicked +=new EventHandler(this.OnOkButtonClicked);
			_pageDialogPanel.CancelButtonClicked +=new EventHandler(this.OnCancelButtonClicked);
			_pageDialogPanel.HelpButtonClicked+=new EventHandler(_pageDialogPanel_HelpButtonClicked);
			_viewLicenseComplianceControl.BringToFront();

			InnerPanel.Controls.Add(_pageDialogPanel);
			base.TitleText = LocalizableResources.GetString("string.ViewLicenseCompliance");
			base.PageLoaded += new System.EventHandler(OnPageLoaded);
			ParentChanged += new System.EventHandler(OnParentChanged);
			_pageDialogPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Related Task Item Handling

		private void OnRelatedTaskItemClicked(object sender,System.EventArgs e)
		{
			RelatedTaskItem item=sender as RelatedTaskItem;
			// Each of the three recognised names matches a branch that takes no action; other
			// names fall through.
			if(item.Name.Equals("ViewEditProperties"))
			{
			}
			else if(item.Name.Equals("SelectAll"))
			{
			}
			else if(item.Name.Equals("ClearAll"))
			{
			}
		}

		#endregion

		private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			// Opens the license view topic in the application help file.
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.LicenseCompliance.ViewLicense"));
		}

	}
}
