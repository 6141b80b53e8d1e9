using System;
using System.Drawing;
using System.Windows.Forms;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace LORRITOR.Sitekeeper.UI.Configure
{
	/// <summary>
	/// The About task of the Configure app: the product name and its version. The task navigator
	/// opens it for the task whose text is string.AboutSitekeeper.
	/// </summary>
	public class AboutSitekeeperPage : UuiAppPage
	{
		protected AppPageDialogPanel	_pageDialogPanel;

		public AboutSitekeeperPage()
		{
			MyInitialization();
		}

		private void MyInitialization()
		{
			this._pageDialogPanel = new AppPageDialogPanel();
			this._pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pageDialogPanel
			// 
			this._pageDialogPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.Sitekeeper");
			this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("SKApp.appName") + Environment.NewLine
				+ SKDefs.Version.VersionString;
			this._pageDialogPanel.OkButtonVisible = false;
			this._pageDialogPanel.CancelButtonVisible = false;
			// 
			// InnerPanel
			// 
			this.InnerPanel.Controls.Add(this._pageDialogPanel);
			this.TitleText = LocalizableResources.GetString("string.AboutSitekeeper");
			this._pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
