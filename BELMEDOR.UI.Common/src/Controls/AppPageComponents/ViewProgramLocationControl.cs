/*
 * Shows program location data in a grid inside a titled content panel and offers Print and
 * PrintPreview task items. The host supplies data as XML through LoadData, which passes it
 * straight to the grid's PopulateGridData, and empties the grid with ClearData. Print and preview
 * clicks are handled inside the control: each wraps the grid in a new SyncfusionGridPrintable and
 * hands it to a new PrintManager, without raising RelatedTaskItemClicked. That event is raised
 * only by OnRelatedTaskItemClicked, which forwards the sender unchanged.
 */
using System;
using System.Data;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using BELMEDOR.UI.Common.Controls.DataGrids;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// This control requires to use under a <seealso cref="AppPage"/> class or implemet <seealso cref="IAppPageComponent"/> interface
	/// </summary>
	public class ViewProgramLocationControl : AppPageContentTaskPanel
	{
		/// <summary>
		/// Created during construction in MyInitialization; LoadData, ClearData and both print
		/// handlers use it, so it is set before any of them can run.
		/// </summary>
		protected ProgramLocationGrid _programLocationGrid;
        protected RelatedTaskItem _viewEditPropertiesTaskItem;
        protected RelatedTaskItem _printTaskItem;
        protected RelatedTaskItem _printPreviewTaskItem;

        /// <summary>
        /// Listeners get the clicked task item as sender and can identify it by its Name.
        /// </summary>
        public event EventHandler RelatedTaskItemClicked;
		public ProgramLocationGrid ProgramLocationGrid { get { return _programLocationGrid; } }

        #region Initialize
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent creates the components container before MyInitialization builds the
        /// grid and task items.
        /// </summary>
        public ViewProgramLocationControl()
        {
            InitializeComponent();
            MyInitialization();
        }

        /// <summary>
        /// isLoadingComplete is passed through unchanged; the grid decides how partial and final
        /// loads differ.
        /// </summary>
        public void LoadData(string xmlData, bool isLoadingComplete)
        {
            _programLocationGrid.PopulateGridData(xmlData, isLoadingComplete);
        }

        public void ClearData()
        {
            // Removes rows 1 through RowCount and keeps row 0; with 4 rows, RemoveRange(1, 4)
            // empties all data rows.
            _programLocationGrid.Rows.RemoveRange(1, _programLocationGrid.RowCount);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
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
        /// Uses _contentPanel and _relatedTaskNavigator from the base panel; the grid goes into the
        /// inner panel and the task items into the navigator while layout is suspended.
        /// </summary>
        private void MyInitialization()
        {
            _programLocationGrid = new ProgramLocationGrid();

            this.SuspendLayout();
            _contentPanel.Font = UIManager.Font.AppPageContentTitle;
            _contentPanel.InnerPanel.Controls.Add(_programLocationGrid);
            _contentPanel.TitleText = LocalizableResources.GetString("string.ProgramLocation");

            _printTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.Print"), string.Empty);
            // Names set here let a RelatedTaskItemClicked listener recognise the item from its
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
        /// A new printable is created on every click, so printing reflects the grid's current rows.
        /// </summary>
        private void OnPrintTaskItemClicked(object sender, EventArgs e)
        {
            BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable printable = new BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable(_programLocationGrid);
            BELMEDOR.UI.Base.Print.PrintManager printMgr = new BELMEDOR.UI.Base.Print.PrintManager(printable);
            printMgr.Print();
        }

        /// <summary>
        /// Builds the same printable as printing but calls PrintPreview, which opens a preview
        /// instead of printing.
        /// </summary>
        private void OnPrintPreviewTaskItemClicked(object sender, EventArgs e)
        {   
            BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable printable = new BELMEDOR.UI.Base.Grid.SyncfusionGridPrintable(_programLocationGrid);
            BELMEDOR.UI.Base.Print.PrintManager printMgr = new BELMEDOR.UI.Base.Print.PrintManager(printable);
            printMgr.PrintPreview();
        }

        /// <summary>
        /// Invokes RelatedTaskItemClicked only when at least one handler is attached, so a host
        /// with no subscribers sees nothing.
        /// </summary>
        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            if (RelatedTaskItemClicked != null) { RelatedTaskItemClicked(sender, e); }
        }
        #endregion
    }
}
