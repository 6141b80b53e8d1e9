/*
 * Collects a publisher and a software name in a dialog panel and saves them as a new SoftwareGroup
 * through the session. OK rejects blank input, saves, then clicks the parent task item and closes
 * the page; Cancel only closes, and Help opens this page's help topic.
 */
using System;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.LicenseCompliance
{
	/// <summary>
	/// Summary description for AddLicencedSoftwarePage.
	/// </summary>
	public class AddLicensedSoftwarePage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageComponents.AddLicensedSoftwareControl _addLicensedSoftwareControl;
		
		public AddLicensedSoftwarePage()
		{
			MyInitialization();
		}

		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._addLicensedSoftwareControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.AddLicensedSoftwareControl();
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// addLicensedSoftwareControl
			// 
			this._addLicensedSoftwareControl.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// pageDialogPanel
			// 
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.AddLicensedSoftware.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(this._addLicensedSoftwareControl);
			this._pageDialogPanel.HeaderImage = (System.Drawing.Image) LocalizableResources.GetObject("Image.SKApp.License");
			// Brings the input control to the front of the panel's inner area.
			this._addLicensedSoftwareControl.BringToFront();			
			this._pageDialogPanel.OkButtonClicked += new EventHandler(OnOkButtonClicked);
			this._pageDialogPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);
			this._pageDialogPanel.HelpButtonClicked += new EventHandler(this._pageDialogPanel_HelpButtonClicked);
			this.InnerPanel.Controls.Add(_pageDialogPanel);
			base.TitleText = LocalizableResources.GetString("string.AddLicensedSoftware");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		private void OnOkButtonClicked(object sender, EventArgs e)
		{
			// Save the new managed software item
			string newPublisherName = _addLicensedSoftwareControl.PublisherName;
			string newSoftwareName  = _addLicensedSoftwareControl.SoftwareName;

            // Names made only of whitespace count as missing; the page stays open after the
            // warning.
            if (newPublisherName.Trim() == "" || newSoftwareName.Trim() == "")
            {
                System.Windows.Forms.MessageBox.Show(LocalizableResources.GetString("string.MissingRequiredData"),
                    "Sitekeeper", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

			try
			{
				LORRITOR.Sitekeeper.ManagedInterface.SoftwareGroup newSoftware = SKApp.SKSession.NewSoftwareGroup(null);
				newSoftware.Publisher = newPublisherName;
				newSoftware.Name = newSoftwareName;
				newSoftware.Save();
				// The session object is released once the save has succeeded.
				SKApp.SKSession.DeleteObject(newSoftware);
			}
			catch (Exception ex)
			{
                // On failure the full exception text is shown and the page stays open with its
                // input intact.
                System.Windows.Forms.MessageBox.Show(LocalizableResources.GetString("string.SystemError") + "\n\n" + ex.ToString());
				return;
			}
            
            // Moves back to the parent task before this page closes.
            base.LinkedTaskItem.ParentTaskItem.PerformClick();

			Close();

		}
		private void OnCancelButtonClicked(object sender, EventArgs e)
		{
			Close();
		}

        private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.LicenseCompliance.AddSoftware"));
        }
	}
}
