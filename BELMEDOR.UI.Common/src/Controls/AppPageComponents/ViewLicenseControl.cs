/*
 * Lists licenses in a grid within a titled content panel and offers four task items in three
 * groups: PurchaseLicenses, then AddLicenses and RemoveLicenses, then ViewLicenses. Every click is
 * forwarded through RelatedTaskItemClicked so the host does the actual work. The control manages
 * only enabled states, driven by two things: grid row selection changes, and the grid's row count,
 * rechecked after the host has handled add, remove or view. Viewing also calls the grid's
 * ShowLicenseGrid once listeners return.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using System.ComponentModel;
using BELMEDOR.UI.Common.Controls.DataGrids;
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// This control requires to use under a <seealso cref="AppPage"/> class or implemet <seealso cref="IAppPageComponent"/> interface
	/// </summary>
    public class ViewLicenseControl : AppPageContentTaskPanel
    {
        /// <summary>
        /// Created in MyInitialization; its row selection event drives the enabled state of the
        /// remove and view task items.
        /// </summary>
        protected ViewLicenseGrid _viewLicenseGrid;
        protected RelatedTaskItem _purchaseLicensesTaskItem;
        protected RelatedTaskItem _addLicenseTaskItem;
        protected RelatedTaskItem _removeLicensesTaskItem;
        protected RelatedTaskItem _viewLicenseTaskItem;
        /// <summary>
        /// Raised for every task item with the clicked item as sender; the host tells items apart
        /// by Name.
        /// </summary>
        public event EventHandler RelatedTaskItemClicked;
        public ViewLicenseGrid ViewLicenseGrid { get { return _viewLicenseGrid; } }

        #region Control Initializer
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must come first because it creates the components container;
        /// MyInitialization then builds the grid and task items.
        /// </summary>
        public ViewLicenseControl()
        {
            InitializeComponent();
            MyInitialization();
        }

        #endregion

        #region Clean up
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

        #region Instantize and Initialization
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// This routine all initializes the sceen layout
        /// </summary>
        private void MyInitialization()
        {
            _viewLicenseGrid = new ViewLicenseGrid();
            // Subscribed before any data is loaded, so every later selection change updates the
            // task items.
            _viewLicenseGrid.GridRowSelectionChanged += new GridRowSelectionChangedEventHandler(_viewLicenseGrid_GridRowSelectionChanged);
           
            this.SuspendLayout();
            _contentPanel.Font = UIManager.Font.AppPageContentTitle;
            _contentPanel.TitleText = LocalizableResources.GetString("string.ViewByLicenses");
            _contentPanel.InnerPanel.Controls.Add(_viewLicenseGrid);
            _purchaseLicensesTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.PurchaseLicenses"), string.Empty);
            _purchaseLicensesTaskItem.Name = "PurchaseLicenses";
            _purchaseLicensesTaskItem.Click += new EventHandler(OnPurchaseLicenses);

            // Draws a separator between the purchase item and the add/remove group.
            _relatedTaskNavigator.AddLine();

            _addLicenseTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.AddLicenses"), string.Empty);
            _addLicenseTaskItem.Name = "AddLicenses";
            _addLicenseTaskItem.Click += new EventHandler(OnAddLicenses);

            _removeLicensesTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.RemoveLicenses"), string.Empty);
            _removeLicensesTaskItem.Name = "RemoveLicenses";
            _removeLicensesTaskItem.Click += new EventHandler(OnRemoveLicenses);
            // RemoveLicenses starts disabled and is enabled only once rows are selected or the
            // grid has rows after a task click.
            _removeLicensesTaskItem.Enabled = false;

            _relatedTaskNavigator.AddLine();

            _viewLicenseTaskItem = _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ViewLicenseTaskItem"), string.Empty);
            _viewLicenseTaskItem.Name = "ViewLicenses";
            _viewLicenseTaskItem.Click += new EventHandler(OnViewLicenses);
            // ViewLicenses starts disabled and is enabled only by a selection whose top row is not
            // 0.
            _viewLicenseTaskItem.Enabled = false;            

            this.ResumeLayout();
        }
        #endregion

        #region _viewLicenseGrid GridRowSelectionChanged event handler
        /// <summary>
        /// Enables RemoveLicenses and ViewLicenses when at least one selection exists, then
        /// disables ViewLicenses again when the top selected row is 0. For example, a selection
        /// whose top row is 0 leaves Remove enabled and View disabled, while one whose top row is 3
        /// enables both. Any exception is swallowed, leaving whatever states were set before it.
        /// </summary>
        private void _viewLicenseGrid_GridRowSelectionChanged(object sender, GridRowSelectionChangedEventArgs e)
        {
            try
            {
                //here at least one row is selected in grid 
                //and row is not root node
                //then enable remove licences task item
                this._removeLicensesTaskItem.Enabled = this._viewLicenseGrid.Selections.Count >= 1;

                this._viewLicenseTaskItem.Enabled = this._viewLicenseGrid.Selections.Count >= 1;

                if (e.SelectedTopRowIndex == 0)
                    this._viewLicenseTaskItem.Enabled = false;
            }
            catch
            { }
        }
        #endregion

        #region Task Item Clicked Event Handler
        private void OnPurchaseLicenses(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }
        private void OnCheckForUpdates(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
        }
        private void OnAddLicenses(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
            // Listeners run synchronously before this line, so the recheck reflects any rows the
            // host added; it tests RowCount rather than selection, so Remove stays enabled
            // whenever the grid has any rows.
            _removeLicensesTaskItem.Enabled = _viewLicenseGrid.RowCount > 0;
        }
        private void OnRemoveLicenses(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
            // Rechecked after the host's removal, so Remove is disabled once the grid has no rows
            // left.
            _removeLicensesTaskItem.Enabled = _viewLicenseGrid.RowCount > 0;
        }

        private void OnViewLicenses(object sender, EventArgs e)
        {
            OnRelatedTaskItemClicked(sender, e);
            _removeLicensesTaskItem.Enabled = _viewLicenseGrid.RowCount > 0;
            // Called after the listeners and the Remove recheck, so the grid shows licenses after
            // the host has handled the view request.
            this._viewLicenseGrid.ShowLicenseGrid();
        }

        /// <summary>
        /// Raises the event only when subscribed, passing the original sender and arguments.
        /// </summary>
        private void OnRelatedTaskItemClicked(object sender, EventArgs e)
        {
            if (RelatedTaskItemClicked != null) { RelatedTaskItemClicked(sender, e); }
        }
        #endregion
    }
}
