using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using LORRITOR.Sitekeeper.Reports;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;

using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
    /// <summary>
    /// Dialog page that lists where one hardware item is found, loading rows from a
    /// HardwareLocation object in blocks.
    /// </summary>
    public class ViewDeviceLocationPage : UuiAppPage
    {
                                     
        #region Component Designer variables

        protected AppPageDialogPanel       _pageDialogPanel;
        protected ViewDeviceLocationControl _viewDeviceLocationControl;
                                            
        #endregion
                                            

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewDeviceLocationPage() 
        {
            MyInitialization();
        }

		/// <summary>
		/// Owns the report object it creates: it loads the rows, then disposes the object and
		/// deletes it from the session.
		/// </summary>
		public void LoadData(int hardwareId, string configName)
		{
			// hardwareId and configName are passed to the session as they are.
			HardwareLocation hardLocationReport = SKApp.SKSession.NewHardwareLocation(hardwareId, configName);
			LoadData(hardLocationReport);
			hardLocationReport.Dispose();
			// DeleteObject comes after Dispose and is called on the object that was just disposed;
			// this pair is reached only if LoadData returns, and LoadData catches its own
			// exceptions.
			SKApp.SKSession.DeleteObject(hardLocationReport);
		}

        /// <summary>
        /// Method to populate the data grid with location data for the 
        /// selected computers.
        /// </summary>
        /// <param name="hardwareLocation">The location report being viewed.</param>
        private void LoadData(HardwareLocation hardwareLocation)
        {
			// A null report leaves the grid as it was, since ClearData below is not reached.
			if (hardwareLocation == null)
			{
				return;
			}
            // Rows are fetched 100 at a time; a fetch that returns fewer than 100 rows is taken as
            // the last block.
            int rowsToFetch = 100;
            int fetchRows = 0;
            string xmlData;
			bool reachedEnd = false;


			// The grid is cleared before the first block so that rows from an earlier item do not
			// stay on screen.
			_viewDeviceLocationControl.ClearData();

            try
            {
				do
				{
					// Example: 250 rows come in as 100, 100 and then 50, and the block of 50 ends
					// the loop. With exactly 200 rows there is one more fetch that returns 0 rows,
					// and an empty block is passed with reachedEnd set to true.
					fetchRows = hardwareLocation.Fetch(rowsToFetch);
					if (fetchRows < rowsToFetch)
					{
						reachedEnd = true;
					}
					xmlData = hardwareLocation.GetData();
					// The last flag tells the control which block is the final one, and it is true
					// only on the last call.
					_viewDeviceLocationControl.LoadData(xmlData, reachedEnd);

				} while (reachedEnd == false);
            }
            catch(Exception e)
            {
                // Any failure ends the loading, and the exception text is shown in full; the rows
                // loaded before it stay in the grid.
                MessageBox.Show(e.ToString());
            }
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Handle the event when the App Page is loaded.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        protected void OnPageLoaded( object sender, EventArgs e) 
        {
        }

        /// <summary>
        /// Raises the ParentChanged event, which is called when the parent
        /// control of this control has changed.
        /// </summary>
        /// <param name="e"></param>
        protected void OnParentChanged( object sender, EventArgs e)
        { 
        }

       #endregion
        
        #region Dialog Button Event Handlers

        /// <summary>
        /// Handle the event when the user clicks the Cancel button.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        protected void OnCancelButtonClicked(object sender, System.EventArgs e)
        {
            // Close the page.
            Close();
        }

        /// <summary>
        /// Handle the event when the user clicks the Ok button.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        protected void OnOkButtonClicked(object sender, System.EventArgs e)
        {
            // Close the page.
            Close();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Contains the initialization methods generated by the designer.
        /// </summary>
        private void MyInitialization() 
        {
                                   
            // The controls must exist before their properties are set and they are added to the
            // panel, and layout stays suspended until the end.
            this._pageDialogPanel = new AppPageDialogPanel();
            this._viewDeviceLocationControl = new ViewDeviceLocationControl();
            this._pageDialogPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewDeviceLocationControl
            // 
            this._viewDeviceLocationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // The shown handler compares names and does nothing for any of them.
            this._viewDeviceLocationControl.RelatedTaskItemClicked += new System.EventHandler(this.OnRelatedTaskItemClicked);
            // 
            // pageDialogPanel
            // 
            this._pageDialogPanel.DrawTopPanelSeparator = false;
            this._pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.InventoryReporting.ViewDeviceLocation.DescriptionText");
            this._pageDialogPanel.HeaderImage = ((System.Drawing.Image)(LocalizableResources.GetObject("Image.SKApp.AddRemoveComputer")));
            this._pageDialogPanel.InnerPanel.Controls.Add(this._viewDeviceLocationControl);
            // With Ok hidden, Cancel, relabelled Close, is the only way to close the page.
            this._pageDialogPanel.OkButtonVisible = false;
            this._pageDialogPanel.CancelButtonText = "Close";
            this._pageDialogPanel.CancelButtonClicked += new System.EventHandler(this.OnCancelButtonClicked);
            this._pageDialogPanel.HelpButtonClicked += new System.EventHandler(this._pageDialogPanel_HelpButtonClicked);
            // 
            // viewDeviceLocationControl
            // 
            this._viewDeviceLocationControl.BringToFront();
            // 
            // viewDeviceLocationPath
            // 
            this.InnerPanel.Controls.Add(this._pageDialogPanel);
            // 
            // Control Properties.
            // 
            this.TitleText        = LocalizableResources.GetString("string.ViewDeviceLocation");
            // 
            // Event Handler Management.
            // 
            this.PageLoaded        += new System.EventHandler(this.OnPageLoaded);
            // Both PageLoaded and ParentChanged are wired to empty handlers.
            this.ParentChanged     += new System.EventHandler(this.OnParentChanged);
            this._pageDialogPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        
        }
     
        #endregion

        #region Task Item Event Handlers

        /// <summary>
        /// Handle the event when the user clicks on a Related Task Item.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void OnRelatedTaskItemClicked(object sender, System.EventArgs e)
        {
            // The sender is not checked for null, so a sender that is not a RelatedTaskItem throws
            // on the next line.
            RelatedTaskItem relatedTaskItem = sender as RelatedTaskItem;

            // All three task names match branches that are empty, so a click has no effect.
            if (relatedTaskItem.Name.Equals("ViewEditProperties"))
            {
            }
            else if (relatedTaskItem.Name.Equals("SelectAll"))
            {
            }
            else if (relatedTaskItem.Name.Equals("ClearAll"))
            {
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        ///  Handle the event when the user clicks the Help button.
        /// </summary>
        /// <param name="sender">A reference to the sender object</param>
        /// <param name="e">An EventArgs object that contains the event data</param>
        private void _pageDialogPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
           
            Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Inventory.HardLocation"));
        }
        #endregion 
                                           
    }
}
