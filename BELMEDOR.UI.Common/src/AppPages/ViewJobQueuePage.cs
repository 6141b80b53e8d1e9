/*
 * Shows the report job queue for one feature number inside a wizard panel with all its navigation
 * buttons hidden, so the page carries only the queue control, a header image, a description and a
 * title.
 */
using System.Drawing;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for ViewJobQueuePage.
	/// </summary>
	public class ViewJobQueuePage : UuiAppPage
	{
		protected AppPageWizardPanel _pageWizardPanel;
		protected ViewReportJobQueueControl _viewReportJobQueueControl;
		
		/// <summary>
		/// Passed to ViewReportJobQueueControl at construction; the constructor sets it before
		/// MyInitialization, which reads it.
		/// </summary>
		protected int _featureNumber;

		public ViewJobQueuePage(int featureNumber)
		{
			_featureNumber = featureNumber;
			MyInitialization();
		}

		private void MyInitialization()
		{
			this._pageWizardPanel = new AppPageWizardPanel();
			this._viewReportJobQueueControl = new ViewReportJobQueueControl(_featureNumber);
			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _viewReportJobQueueControl
			//
			this._viewReportJobQueueControl.Dock = System.Windows.Forms.DockStyle.Fill;
			//
			// _pageWizardPanel
			//
			this._pageWizardPanel.DrawTopPanelSeparator = false;
			// Next, Back, Action and Cancel are all hidden, so no button events are handled on
			// this page.
			this._pageWizardPanel.NextButtonVisible = false;
			this._pageWizardPanel.BackButtonVisible = false;
			this._pageWizardPanel.ActionButtonVisible = false;
			this._pageWizardPanel.CancelButtonVisible = false;
			this._pageWizardPanel.HeaderTextVisible = true;
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SelectSoftware.DescriptionText");
			this._pageWizardPanel.InnerPanel.Controls.Add(this._viewReportJobQueueControl);
			this._pageWizardPanel.HeaderImage = (Image)LocalizableResources.GetObject("Image.SKApp.JobQueue");
			this._viewReportJobQueueControl.BringToFront();
			//
			// ViewJobQueuePage
			//
			this.InnerPanel.Controls.Add(this._pageWizardPanel);
			this.TitleText = LocalizableResources.GetString("string.ViewReportJobQueue");
			this._pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
														  
	}
}
