/*
 * Shows license compliance data in a grid inside a titled content panel, with SelectAll and
 * ClearAll task items. The host fills the grid through LoadData, which passes the XML to the grid,
 * and empties it with ClearData. Neither task item acts on the grid here: each click is forwarded
 * through RelatedTaskItemClicked with the item as sender. The host can tell the items apart by
 * their Name, "SelectAll" or "ClearAll", and must do the selecting or clearing itself.
 */
using System;
using System.ComponentModel;
using BELMEDOR.Share;
using BELMEDOR.UI.Common.Controls.DataGrids;
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Summary description for ViewLicenseComplianceControl.
	/// </summary>
	public class ViewLicenseComplianceControl : AppPageContentTaskPanel
	{
		protected ViewLicenseComplianceGrid _viewLicenseComplianceGrid;
        protected RelatedTaskItem _viewEditPropertiesTaskItem;
        protected RelatedTaskItem _selectAllTaskItem;
        protected RelatedTaskItem _clearAllTaskItem;

        /// <summary>
        /// Listeners receive the clicked RelatedTaskItem as sender and decide what the click means.
        /// </summary>
        public event EventHandler RelatedTaskItemClicked;
		public ViewLicenseComplianceGrid ViewLicenseComplianceGrid { get { return _viewLicenseComplianceGrid; } }
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Initialize
		public ViewLicenseComplianceControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
		}
		
		/// <summary>
		/// isLoadingComplete is passed through unchanged; PopulateGridData decides what it means.
		/// </summary>
		public void LoadData (string xmlData, bool isLoadingComplete)
		{
			_viewLicenseComplianceGrid.PopulateGridData (xmlData, isLoadingComplete);
		}

		public void ClearData ()
		{
			// Removes rows 1 through RowCount, leaving row 0 in place.
			_viewLicenseComplianceGrid.Rows.RemoveRange(1, _viewLicenseComplianceGrid.RowCount);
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
		/// Must run after InitializeComponent; it creates the grid, puts it in the base panel's
		/// inner panel and registers the two task items while layout is suspended.
		/// </summary>
		private void MyInitialization()
		{
			_viewLicenseComplianceGrid = new ViewLicenseComplianceGrid();

		    this.SuspendLayout();
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_viewLicenseComplianceGrid);
			_contentPanel.TitleText = LocalizableResources.GetString("string.ViewLicenseCompliance");

            _selectAllTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.SelectAll"), string.Empty);
            // This Name is what a RelatedTaskItemClicked listener can check to recognise the
            // select-all request.
            _selectAllTaskItem.Name = "SelectAll";
            _selectAllTaskItem.Click += new EventHandler(OnSelectAllTaskItemClicked);

            _clearAllTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ClearAll"), string.Empty);
            _clearAllTaskItem.Name = "ClearAll";
            _clearAllTaskItem.Click += new EventHandler(OnClearAllTaskItemClicked);

            this.ResumeLayout();
		}

        private void OnViewEditPropertiesTaskItemClicked(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        /// <summary>
        /// Only forwards the click; selecting rows is left to the event's listeners.
        /// </summary>
        private void OnSelectAllTaskItemClicked(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        /// <summary>
        /// Only forwards the click; clearing is left to the event's listeners.
        /// </summary>
        private void OnClearAllTaskItemClicked(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        /// <summary>
        /// Raises RelatedTaskItemClicked only when it has subscribers, passing sender and arguments
        /// through.
        /// </summary>
        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            if (RelatedTaskItemClicked != null) { RelatedTaskItemClicked(sender, e); }
        }
        #endregion
	}
}
