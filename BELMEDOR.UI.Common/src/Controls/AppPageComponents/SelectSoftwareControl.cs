/*
 * Hosts a software selection grid inside the inherited content panel and adds four related task
 * links next to it. Every link click is turned into the single public RelatedTaskItemClicked
 * event. The constructor builds the grid and the links. Each link's Click handler forwards its
 * sender and arguments unchanged, so a subscriber tells the links apart by the sender's Name.
 * SelectedRowId reads and writes the grid selection as one row number, with -1 meaning nothing is
 * selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Summary description for SelectSoftwareControl.
	/// </summary>
	public class SelectSoftwareControl : AppPageContentTaskPanel
	{
		/// <summary>
		/// Created in MyInitialization and added to the content panel's inner panel, so it is only
		/// set once the constructor has run.
		/// </summary>
		protected SelectSoftwareGrid _selectSoftwareGrid;

		/// <summary>
		/// Each task item comes from the navigator's AddTaskItem and gets a Name that
		/// RelatedTaskItemClicked subscribers can match against the sender.
		/// </summary>
		protected RelatedTaskItem _inputNewSoftwareTitlesManuallyTaskItem;
		protected RelatedTaskItem _specifyShareTaskItem;
        protected RelatedTaskItem _deleteSoftwareTaskItem;
        protected RelatedTaskItem _editSoftwareTaskItem;

        /// <summary>
        /// This event is raised when a related task item is clicked/hit.
        /// </summary>
        public event EventHandler RelatedTaskItemClicked;

        public SelectSoftwareGrid SelectSoftwareGrid
        {
            get { return _selectSoftwareGrid; }
        }
        
        /// <summary>
        /// Row index of the grid's current selection, or -1 when SelectionCount is zero or less.
        /// </summary>
        public int SelectedRowId
        {
            // When the active range spans several rows, only its topmost row is reported.
            get { return _selectSoftwareGrid.SelectionCount <= 0 ? -1 :
                    _selectSoftwareGrid.Selections.Ranges.ActiveRange.Top; }
            set
            {
                // Clearing first makes the given row the only selection: setting 5 selects the
                // whole of row 5 and drops any earlier ranges.
                _selectSoftwareGrid.Selections.Clear();
                _selectSoftwareGrid.Selections.Add(GridRangeInfo.Row(value));
            }
        }

        public RelatedTaskItem DeleteSoftwareTaskItem
        {
            get { return _deleteSoftwareTaskItem; }
        }

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectSoftwareControl()
		{
			// InitializeComponent runs first to create the components container that Dispose later
			// releases.
			InitializeComponent();

			MyInitialization();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only when disposing is true, and the base class
			// is disposed in either case.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
        #endregion

        private void MyInitialization()
        {
            _selectSoftwareGrid = new SelectSoftwareGrid();

            // Layout is suspended while the grid and task links are added, then resumed once at
            // the end rather than after each addition.
            this.SuspendLayout();

            this._contentPanel.Font = UIManager.Font.AppPageContentTitle;

            _contentPanel.InnerPanel.Controls.Add(_selectSoftwareGrid);

            _contentPanel.TitleText = LocalizableResources.GetString("string.SelectSoftware");

            _inputNewSoftwareTitlesManuallyTaskItem = _relatedTaskNavigator.AddTaskItem(
                LocalizableResources.GetString("string.InputNewSoftwareTitlesManually"), "");
            _inputNewSoftwareTitlesManuallyTaskItem.Name = "InputNewSoftwareTitlesManually";
            _inputNewSoftwareTitlesManuallyTaskItem.Click += new System.EventHandler(OnInputNewSoftwareTitlesManually);

            _editSoftwareTaskItem = _relatedTaskNavigator.AddTaskItem(
                LocalizableResources.GetString("string.EditSoftware"), "");
            _editSoftwareTaskItem.Name = "EditSoftware";
            _editSoftwareTaskItem.Click += new System.EventHandler(OnEditSoftware);

            _deleteSoftwareTaskItem = _relatedTaskNavigator.AddTaskItem(
                LocalizableResources.GetString("string.DeleteSoftware"), "");
            _deleteSoftwareTaskItem.Name = "DeleteSoftware";
            _deleteSoftwareTaskItem.Click += new System.EventHandler(OnDeleteSoftware);

            // A separator line sets Specify Share apart from the three software editing links
            // added above it.
            _relatedTaskNavigator.AddLine();            
            
            _specifyShareTaskItem = _relatedTaskNavigator.AddTaskItem(
                LocalizableResources.GetString("string.SpecifyShare"), "");
            _specifyShareTaskItem.Name = "SpecifyShare";
            _specifyShareTaskItem.Click += new System.EventHandler(OnSpecifyShare);

            this.ResumeLayout();
        }

        /// <summary>
        /// Like the other On... handlers, this one passes the original sender on, so listeners see
        /// the clicked task item rather than this control.
        /// </summary>
        private void OnViewEditProperties(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnDownloadSoftwareListUpdate(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnSearchForNewSoftwareTitles(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnInputNewSoftwareTitlesManually(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnManageSoftwareLicenses(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }
 
        private void OnSpecifyShare(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnSharePermissions(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnAddNewSoftware(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnEditSoftware(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnDeleteSoftware(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnSelectAll(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        private void OnClearAll(object sender, System.EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }

        /// <summary>
        /// The null check avoids a NullReferenceException when nobody has subscribed to
        /// RelatedTaskItemClicked.
        /// </summary>
        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            if (RelatedTaskItemClicked != null)
            {
                RelatedTaskItemClicked(sender, e);
            }
        }
	}
}
