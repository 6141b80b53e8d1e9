/*
 * A task panel for choosing computers. Its content area hosts a ComputerControl in live-view mode,
 * and its side navigator offers items that switch the computer source view (domain, Active
 * Directory, IP address) and the display mode (tree or detail). Construction stores the group
 * container and feature number, builds the ComputerControl from them, fills the navigator, and
 * then selects the network-neighborhood view as the starting state. The click handlers on view
 * items update the ComputerControl and the items' selection marks, then relay the click through
 * RelatedTaskItemClicked. GroupContainerChanged is raised whenever the GroupContainer property is
 * assigned.
 */
using System.Drawing;
using System.Windows.Forms;

using BELMEDOR;
using BELMEDOR.UI.Common.AppPageComponents;
using Syncfusion.Windows.Forms.Tools;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents {
	// ***
	// *** Add Remove Computers Control
	// ***

	public class AddRemoveComputersControl : AppPageContentTaskPanel {

		protected RelatedTaskItem _propertiesTaskItem = null;
		protected RelatedTaskItem _manageSKLicensesTaskItem = null;
		protected RelatedTaskItem _selectAllTaskItem = null;
		protected RelatedTaskItem _clearAllTaskItem = null;
		protected RelatedTaskItem _computerViewTaskItem = null;
		protected RelatedTaskItem _viewByTaskItem = null;
		protected RelatedTaskItem _treeViewTaskItem = null;
		protected RelatedTaskItem _detailViewTaskItem = null;

		// Computer View
		protected RelatedTaskItem _netNbHoodViewTaskItem = null;
		protected RelatedTaskItem _activeDirViewTaskItem = null;
		protected RelatedTaskItem _ipNetworkViewTaskItem = null;

		/// <summary>
		/// Shows the name of the chosen computer view directly after the content panel's "Computer
		/// View: " title; its position is computed from the measured title width in
		/// MyInitialization.
		/// </summary>
		protected Label _contentTitleSubLabel = null;
		protected ComputerControl _computerControl = null;
		protected int _featureNumber = 0;

		/// <summary>
		/// This container is handed to the ComputerControl only at construction; assigning the
		/// property later changes this field and raises the event, but not the ComputerControl's
		/// own container.
		/// </summary>
		protected BELMEDOR.Grouping.GroupContainer _groupContainer = null;

		public event System.EventHandler GroupContainerChanged;
		public event System.EventHandler RelatedTaskItemClicked;

		public BELMEDOR.Grouping.GroupContainer GroupContainer{
			get{return _groupContainer;}
			set{
				_groupContainer = value;
				// The sender is the new container rather than this control, and the event is
				// raised even when the value is null or unchanged.
				if(GroupContainerChanged != null) GroupContainerChanged(value, new System.EventArgs());
			}
		} // property - GroupContainer

		/// <summary>
		/// Delegates to the hosted ComputerControl, which updates its selected view whenever a view
		/// type is applied to it.
		/// </summary>
		public ComputerView SelectedComputerView{
			get{return _computerControl.SelectedComputerView;}
		} // property - SelectedComputerView

		private System.ComponentModel.Container components = null;

		public AddRemoveComputersControl(BELMEDOR.Grouping.GroupContainer groupContainer, int featureNumber) {
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// Local initializations
			MyInitialization(groupContainer, featureNumber);
		}

		public void SetSaveForCheckedNodes() {

			_computerControl.SetSaveForCheckedNodes();
		} // method - SetSaveForCheckedNodes

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization(BELMEDOR.Grouping.GroupContainer groupContainer, int featureNumber) {
			_groupContainer = groupContainer;
			_featureNumber = featureNumber;
			// The final argument turns on live view; the ComputerControl is created here, before
			// layout, because it is added to the inner panel below.
			_computerControl = new ComputerControl(_groupContainer, _featureNumber, true);
			_contentTitleSubLabel = new Label();

			// Suspend the layout for smooth control.
			this.SuspendLayout();

			_computerControl.LoadDatabaseCheckState = true;

			// Content panel
			_contentPanel.Controls.Add(_contentTitleSubLabel);
			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(_computerControl);
			_contentPanel.TitleText = LocalizableResources.GetString("string.ComputerView") + ": ";
			// Measures the title text in the panel's own font so the sub-label can start right
			// after it; for example, a title measuring 120 pixels with a left padding of 10 puts
			// the label at x = 130.
			Graphics graphics = this._contentPanel.CreateGraphics();
			SizeF stringSize = graphics.MeasureString(_contentPanel.TitleText, _contentPanel.Font);
			_contentTitleSubLabel.BackColor = Color.Transparent;
			_contentTitleSubLabel.Font = UIManager.Font.Normal;
			_contentTitleSubLabel.Size = new Size(200, 20);
			// The y value centers the label's font height within the title bar; for example, a
			// title height of 30 and a font height of 14 give (30 - 14) / 2 = 8.
			_contentTitleSubLabel.Location = new Point((int)stringSize.Width + UIManager.Measurement.WorkAreaPaddingLeft, (_contentPanel.TitleHeight - _contentTitleSubLabel.Font.Height) / 2);
			// Raises the label above the panel's other children so it draws over the title area.
			_contentTitleSubLabel.BringToFront();
			
			// Added disabled, with an empty second argument and no click handler, so it shows as
			// inactive.
			_manageSKLicensesTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ManageSKLicenses"), "");
			_manageSKLicensesTaskItem.Enabled = false;

			this._relatedTaskNavigator.AddLine();
			_selectAllTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.SelectAll"), "");
			_selectAllTaskItem.Enabled = false;
			_clearAllTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ClearAll"), "");
			_clearAllTaskItem.Enabled = false;

			this._relatedTaskNavigator.AddLine();
			_computerViewTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ComputerView"), "");
			// Passing _computerViewTaskItem as the first argument nests the three source views
			// under the Computer View item.
			_netNbHoodViewTaskItem = this._relatedTaskNavigator.AddTaskItem(_computerViewTaskItem, LocalizableResources.GetString("string.DomainView"), "");
			_netNbHoodViewTaskItem.Click += new System.EventHandler(_netNbHoodViewTaskItem_Click);
			_activeDirViewTaskItem = this._relatedTaskNavigator.AddTaskItem(_computerViewTaskItem, LocalizableResources.GetString("string.ActiveDirView"), "");
			_activeDirViewTaskItem.Click += new System.EventHandler(_activeDirViewTaskItem_Click);
			_ipNetworkViewTaskItem = this._relatedTaskNavigator.AddTaskItem(_computerViewTaskItem, LocalizableResources.GetString("string.IPAddressView"), "");
			// The IP address view starts disabled, and its handler only relays the click without
			// switching the view type.
			_ipNetworkViewTaskItem.Enabled = false;
			_ipNetworkViewTaskItem.Click += new System.EventHandler(_ipNetworkViewTaskItem_Click);

			this._relatedTaskNavigator.AddLine();
			_viewByTaskItem = this._relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.ViewBy"), "");
			_treeViewTaskItem = this._relatedTaskNavigator.AddTaskItem(_viewByTaskItem, LocalizableResources.GetString("string.TreeView"), "");
			_treeViewTaskItem.Click += new System.EventHandler(_treeViewTaskItem_Click);
			_detailViewTaskItem = this._relatedTaskNavigator.AddTaskItem(_viewByTaskItem, LocalizableResources.GetString("string.DetailView"), "");
			// The detail view starts disabled; its handler switches every view to grid mode.
			_detailViewTaskItem.Enabled = false;
			_detailViewTaskItem.Click += new System.EventHandler(_detailViewTaskItem_Click);

			// Resume layout.
			this.ResumeLayout();

			// Set initial state
			this.ProcessComputerViewTaskItemClick(ComputerViewType.NetworkNeighborhood, _netNbHoodViewTaskItem);
		} // method - MyInitialization

		/// <summary>
		/// If the item is already selected, nothing happens, so repeated clicks do not reapply the
		/// view type. Otherwise it sets the type first (the ComputerControl then picks its view and
		/// brings it to front), clears all three source-view marks, and marks the clicked item. The
		/// result is that exactly one of the three items stays selected, and the sub-label shows
		/// that item's text.
		/// </summary>
		private void ProcessComputerViewTaskItemClick(ComputerViewType computerViewType, RelatedTaskItem taskItem) {

			if(!taskItem.Selected) {
				_computerControl.SelectedComputerViewType = computerViewType;
				_activeDirViewTaskItem.Selected = false;
				_netNbHoodViewTaskItem.Selected = false;
				_ipNetworkViewTaskItem.Selected = false;
				taskItem.Selected = true;

				_contentTitleSubLabel.Text = taskItem.Text;
				// Forces the label to repaint with its new text.
				_contentTitleSubLabel.Invalidate();
			} // if
		} // method - ProcessComputerViewTaskItemClick

		// ***
		// *** Computer View Event Handlers
		// ***

		private void _netNbHoodViewTaskItem_Click(object sender, System.EventArgs e) {
			ProcessComputerViewTaskItemClick(ComputerViewType.NetworkNeighborhood, _netNbHoodViewTaskItem);
			RelatedTaskItem_Click(sender, e);
		} // method - _netNbHoodViewTaskItem_Click

		private void _activeDirViewTaskItem_Click(object sender, System.EventArgs e) {
			ProcessComputerViewTaskItemClick(ComputerViewType.ActiveDirectory, _activeDirViewTaskItem);
			RelatedTaskItem_Click(sender, e);
		} // method - _activeDirViewTaskItem_Click

		private void _ipNetworkViewTaskItem_Click(object sender, System.EventArgs e) {
			RelatedTaskItem_Click(sender, e);
		} // method - _ipNetworkViewTaskItem_Click

		private void _treeViewTaskItem_Click(object sender, System.EventArgs e) {

			// The tree and detail items are toggled as a pair with no guard, so clicking an item
			// that is already selected reapplies its mode.
			_computerControl.ShowTreeView();
			_treeViewTaskItem.Selected = true;
			_detailViewTaskItem.Selected = false;

			RelatedTaskItem_Click(sender, e);
		} // method - _treeViewTaskItem_Click

		private void _detailViewTaskItem_Click(object sender, System.EventArgs e) {

			_computerControl.ShowGridView();
			_treeViewTaskItem.Selected = false;
			_detailViewTaskItem.Selected = true;

			RelatedTaskItem_Click(sender, e);
		} // method - _detailViewTaskItem_Click

		// ***
		// *** General Control Event Handlers
		// ***

		private void RelatedTaskItem_Click(object sender, System.EventArgs e) {

			// The sender is the clicked task item; the null check skips raising the event when no
			// handler is subscribed.
			if(RelatedTaskItemClicked != null) RelatedTaskItemClicked(sender, e);
		} // method - RelatedTaskItem_Click
	} // class - AddRemoveComputersControl
} // namespace - BELMEDOR.UI.Common.Controls.AppPageComponents
