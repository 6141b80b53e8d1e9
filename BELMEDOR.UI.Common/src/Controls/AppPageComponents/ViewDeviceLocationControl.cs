/*
 * Shows device location data in a grid inside a titled content panel and offers Print and
 * PrintPreview task items. The host fills the grid by passing XML to LoadData, which hands it
 * straight to the grid, and empties it with ClearData. Each print click wraps the grid in a new
 * SyncfusionGridPrintable and gives it to a new PrintManager. RelatedTaskItemClicked lets the host
 * react to task clicks, with the clicked item passed on as sender.
 */
using System;
using BELMEDOR.Share;
using System.Data;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using BELMEDOR.UI.Common.Controls.DataGrids;
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Summary description for ViewDeviceLocationControl.
	/// </summary>
	public class ViewDeviceLocationControl : AppPageContentTaskPanel
	{
		protected DeviceLocationGrid _deviceLocationGrid;
        protected RelatedTaskItem _viewEditPropertiesTaskItem;
        protected RelatedTaskItem _printTaskItem;
        protected RelatedTaskItem _printPreviewTaskItem;

        /// <summary>
        /// Raised with the original task item as sender, so listeners can tell items apart by their
        /// Name.
        /// </summary>
        public event EventHandler RelatedTaskItemClicked;
		public DeviceLocationGrid DeviceLocationGrid { get { return _deviceLocationGrid; } }
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Initialize 
		public ViewDeviceLocationControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
		}

		/// <summary>
		/// Forwards both arguments unchanged; how the XML and the isLoadingComplete flag are used
		/// is up to the grid's PopulateGridData.
		/// </summary>
		public void LoadData (string xmlData, bool isLoadingComplete)
		{
			_deviceLocationGrid.PopulateGridData (xmlData, isLoadingComplete);
		}

		public void ClearData ()
		{
			// Removes rows 1 through RowCount, keeping row 0; with 5 rows, RemoveRange(1, 5) drops
			// all five data rows.
			_deviceLocationGrid.Rows.RemoveRange(1, _deviceLocationGrid.RowCount);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
        } 
		
		/// <summary>
		/// Runs after InitializeComponent and uses _contentPanel and _relatedTaskNavigator from the
		/// base panel; layout is suspended while the grid and both task items are added.
		/// </summary>
		private void MyInitialization()
		{
			_deviceLocationGrid = new DeviceLocationGrid();

		    this.SuspendLayout();
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_deviceLocationGrid);
			_contentPanel.TitleText = LocalizableResources.GetString("string.DeviceLocation");

            _printTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"), string.Empty);
            // Names are set so a RelatedTaskItemClicked listener could identify the item from the
            // sender.
            _printTaskItem.Name = "Print";
            _printTaskItem.Click += new EventHandler(OnPrintTaskItemClicked);

            _printPreviewTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PrintPreview"), string.Empty);
            _printPreviewTaskItem.Name = "PrintPreview";
            _printPreviewTaskItem.Click += new EventHandler(OnPrintPreviewTaskItemClicked);

            this.ResumeLayout();
		}

        private void OnViewEditPropertiesTaskItemClicked(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        /// <summary>
        /// A new printable is built on each click, so it wraps the grid as it stands at that
        /// moment.
        /// </summary>
        private void OnPrintTaskItemClicked(object sender, EventArgs e)
        {
            BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable printable = new BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable(_deviceLocationGrid);
            BELMEDOR.UI.Base.Print.PrintManager printMgr = new BELMEDOR.UI.Base.Print.PrintManager(printable);
            printMgr.Print();
        }

        /// <summary>
        /// Same setup as printing, but opens a preview instead of sending to the printer.
        /// </summary>
        private void OnPrintPreviewTaskItemClicked(object sender, EventArgs e)
        {
            BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable printable = new BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable(_deviceLocationGrid);
            BELMEDOR.UI.Base.Print.PrintManager printMgr = new BELMEDOR.UI.Base.Print.PrintManager(printable);
            printMgr.PrintPreview();
        }

        /// <summary>
        /// Raises the event only when someone has subscribed, passing the sender and arguments
        /// through untouched.
        /// </summary>
        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            if (RelatedTaskItemClicked != null) { RelatedTaskItemClicked(sender, e); }
        }
        #endregion
	}
}
