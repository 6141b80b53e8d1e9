/*
 * Shows the product's update page inside an app page. When the host raises PageLoaded, the page
 * asks the session's license manager for an update address and hands it to the embedded
 * CheckForUpdatesControl to browse. Construction builds the dialog panel with OK and Cancel
 * hidden, then wires the page and button events.
 */
using System;
using System.Windows.Forms;
using System.Text;

using LORRITOR.Sitekeeper.ManagedInterface;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.Configure
{
	/// <summary>
	/// Summary description for CheckForUpdatesPage.
	/// </summary>
	public class CheckForUpdatesPage : UuiAppPage
	{
		protected AppPageDialogPanel _pageDialogPanel;
		protected CheckForUpdatesControl _checkForUpdatesControl;

		public CheckForUpdatesPage() 
		{
			MyInitialization();
		}
		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._checkForUpdatesControl = new CheckForUpdatesControl();
			// Layout is suspended on both containers while children and properties are set. It is
			// resumed at the end of the method without forcing an immediate layout pass.
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _checkForUpdatesControl
			// 
			this._checkForUpdatesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// _pageDialogPanel
			// 
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.Configure.CheckForUpdates.DescriptionText");
			this._pageDialogPanel.InnerPanel.Controls.Add(_checkForUpdatesControl);
			this._pageDialogPanel.OkButtonVisible = false;
			this._pageDialogPanel.CancelButtonVisible = false;
			// Bringing the fill-docked control to the front makes WinForms dock it last, so it
			// takes whatever space is left in the inner panel.
			this._checkForUpdatesControl.BringToFront();
			// 
			// InnerPanel
			// 
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			// 
			// _titleText
			// 
			this.TitleText = LocalizableResources.GetString("string.CheckForUpdates");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.SubscribeToEvents();
		}
		private void SubscribeToEvents()
		{
			this.PageLoaded += new System.EventHandler(this.OnPageLoaded);
			this._pageDialogPanel.OkButtonClicked += new System.EventHandler(this.OnOkButtonClicked);
			this._pageDialogPanel.CancelButtonClicked += new System.EventHandler(this.OnCancelButtonClicked);
			this._pageDialogPanel.HelpButtonClicked += new System.EventHandler(_pageDialogPanel_HelpButtonClicked);
		}
		private void OnPageLoaded(object sender, System.EventArgs e)
		{
			this._checkForUpdatesControl.Browse(GetUpdatesUrl());
		}
		private void OnOkButtonClicked(object sender, System.EventArgs e)
		{
			Close(false);
		}
		private void OnCancelButtonClicked(object sender, System.EventArgs e)
		{
			Close(false);
		}
		private string GetUpdatesUrl()
		{
			StringBuilder buf = new StringBuilder("");
			// With no parent app or no session, the builder stays empty and an empty address is
			// returned. Otherwise a license manager lives only long enough to read UpdateURL and
			// is then released through DeleteObject.
			if ((ParentApp!=null) && (ParentApp.Session!=null))
			{
				LicenseManager manager = SKApp.SKSession.NewLicenseManager("");
				buf.Append(manager.UpdateURL);
				SKApp.SKSession.DeleteObject(manager);
			}

			return buf.ToString();
		}
		private void _pageDialogPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Configuration.CheckUpdate"));
		}
	}
}
