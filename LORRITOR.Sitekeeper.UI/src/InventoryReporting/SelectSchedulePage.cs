using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.SKAPI;

using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// Wizard step that sets the schedule of a new report; it only sets page text and routes the
	/// wizard buttons, with its layout coming from the base class.
	/// </summary>
	public class SelectSchedulePage : BELMEDOR.UI.Common.AppPages.SelectSchedulePage
	{
		#region Page Event Handling

		/// <summary>
		/// Raises the ParentChanged event, which is called when the App has been set
		/// in this UuiAppPage object. Initial presentation properties are set here.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnParentChanged( EventArgs e ) 
		{
			// ParentApp is null until the page is attached to an app, so the strings and image can
			// only be read from it after that point.
			if ( ParentApp != null ) 
			{
                base.TitleText = ParentApp.GetString("string.CreateReport");
                _pageWizardPanel.ActionButtonText = ParentApp.GetString("string.CreateReport.ButtonText");
                _pageWizardPanel.HeaderImage = (Image)ParentApp.GetObject("Image.SKApp.SelectReportType");
            }
		}

        /// <summary>
        /// Raises the BackButtonClicked event.
        /// Handle the event when the user clicks the Back button.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>        
        protected override void OnBackButtonClicked(EventArgs e)
        {
            // Back goes to the options step, the step before this one in the wizard.
            PerformTaskItemClick("InventoryReporting.CreateReport.SelectOptions");
        }

        /// <summary>
        /// Raises the HelpButtonClicked event.
        /// Handle the event when the user clicks the Help button.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>        
        protected override void OnHelpButtonClicked(EventArgs e)
        {
            // The help topic key is read from LocalizableResources, not from ParentApp, so help
            // works even before the page has a parent.
            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.SIFI"));
        }

        /// <summary>
        /// Raises the ActionButtonClicked event.
        /// Handle the event when the user clicks the Action button.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>      
        protected override void OnActionButtonClicked(EventArgs e)
        {
            // Without a page manager there is no report to create, so the click is ignored rather
            // than failing on the cast.
            if ( _appPageManager == null )
            {
                return;
            }
            
            ((AppPageManager)_appPageManager).PerformCreateReport();
        }

        /// <summary>
        /// Raises the CancelButtonClicked event.
        /// Handle the event when the user clicks a Cancel (X) button.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>        
        protected override void OnCancelButtonClicked(EventArgs e)
        {
            // Close the Pages and return to the Select Report type
            this.AppPageManager.ClearPages();
            // ClearPages runs first so that the wizard restarts at report type selection with none
            // of the pages filled in so far.
            PerformTaskItemClick("InventoryReporting.CreateReport.SelectReportType");
        }
       #endregion

	}
}
