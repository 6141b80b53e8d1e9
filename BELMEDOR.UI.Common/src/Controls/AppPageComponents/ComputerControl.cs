/*
 * Stacks four ComputerView panels (grouping, network neighborhood, Active Directory and IP
 * network) inside one control that fills its parent. All four are built over the same group
 * container, feature number and live-view flag. Setting SelectedComputerViewType raises an event
 * that this control handles itself: it maps the type to its view, creates that view's root entry
 * and loads its data on first use, then calls BringToFront on it. Drag, drop and tree/grid mode
 * are applied to all four views at once. InitializeComputerView does nothing while no group
 * container is set.
 */
using System.Collections;
using System.Windows.Forms;

using BELMEDOR;
using Syncfusion.Windows.Forms.Tools;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents {
	// ***
	// *** Computer Control
	// ***

	public class ComputerControl : UserControl {
		protected ComputerView _groupingView = null;
		protected ComputerView _netNbHoodView = null;
		protected ComputerView _activeDirView = null;
		protected ComputerView _ipNetworkView = null;
		/// <summary>
		/// Stays null until a view type is assigned; a type that matches no case leaves the
		/// previous view selected.
		/// </summary>
		protected ComputerView _selectedComputerView = null;
		protected ComputerViewType _selectedComputerViewType;
		/// <summary>
		/// Created empty in MyInitialization and returned by SelectedGroupEntries.
		/// </summary>
		protected System.Collections.ArrayList _selectedGroupEntries = null;
		protected bool _allowDrag = false;
		protected bool _allowDrop = false;
		protected bool _labelEdit = false;
		protected bool _loadSelectedCheckState = false;
		protected bool _loadDatabaseCheckState = false;
		protected int _featureNumber = 0;

		protected BELMEDOR.Grouping.GroupContainer _groupContainer = null;
		protected bool _liveView = false;

		public event System.EventHandler ComputerSelectionChanged;
		public event System.EventHandler GroupContainerChanged;
		public event System.EventHandler SelectedComputerViewTypeChanged;

		public BELMEDOR.Grouping.GroupContainer GroupContainer{
			get{return _groupContainer;}
			set { 
				_groupContainer = value;
				// The sender is the new container; the handler this control subscribes returns
				// without acting, so the views receive the new container only the next time
				// InitializeComputerView runs for each of them.
				if(GroupContainerChanged != null)	GroupContainerChanged(value, new System.EventArgs());
			}
		} // property - GroupContainer

		/// <summary>
		/// The view switch happens inside this setter through the self-subscribed event, so
		/// SelectedComputerView is already updated when the assignment returns; assigning the same
		/// type again repeats the lookup and BringToFront.
		/// </summary>
		public ComputerViewType SelectedComputerViewType {
			get { return _selectedComputerViewType; }
			set { 
				_selectedComputerViewType = value;
				if(SelectedComputerViewTypeChanged != null) SelectedComputerViewTypeChanged(value, new System.EventArgs());
			}
		}

		public ComputerView SelectedComputerView {
			get { return _selectedComputerView; }
		} // property - SelectedComputerView

		public ComputerView GroupingView{
			get{return _groupingView;}
		} // property - GroupingView

		public ComputerView NetworkNeighborhoodView{
			get{return _netNbHoodView;}
		} // property - NetworkNeighborhoodView

		public ComputerView ActiveDirectoryView{
			get{return _activeDirView;}
		} // property - ActiveDirectoryView

		public ComputerView IPNetworkView{
			get{return _ipNetworkView;}
		} // property - IPNetworkView

		public bool AllowDrag {
			get { return _allowDrag; }
			set { 
				// The chained assignment copies the value into each view's tree, which relies on
				// all four views already existing after construction.
				_allowDrag = 
					_groupingView.TreeView.AllowDrag =
					_netNbHoodView.TreeView.AllowDrag =
					_activeDirView.TreeView.AllowDrag =
					_ipNetworkView.TreeView.AllowDrag = value;  
			}
		}

		public override bool AllowDrop {
			get { return _allowDrop; }
			set { 
				// Also sets base.AllowDrop, so the control itself accepts drops as well as the
				// four trees.
				_allowDrop = base.AllowDrop =
					_groupingView.TreeView.AllowDrop =
					_netNbHoodView.TreeView.AllowDrop =
					_activeDirView.TreeView.AllowDrop =
					_ipNetworkView.TreeView.AllowDrop = value; 
			}
		}

		public bool LabelEdit {
			get { return _labelEdit; }
			set { _labelEdit = value; }
		}

		public bool LoadSelectedCheckState {
			get { return _loadSelectedCheckState; }
			set { 
			}
		}

		public bool LoadDatabaseCheckState {
			get { return _loadDatabaseCheckState; }
			set { 
			}
		}

		public System.Collections.ArrayList SelectedGroupEntries{
			get{return _selectedGroupEntries;}
		} // property - SelectedGroupEntries

		private System.ComponentModel.Container components = null;

		public ComputerControl(BELMEDOR.Grouping.GroupContainer groupContainer, int featureNumber, bool liveView) {
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// Local initializations
			MyInitialization(groupContainer, featureNumber, liveView);
		}

		/// <summary>
		/// All roots are cleared first so that InitializeComputerView rebuilds each one from the
		/// container, and only then is each view reset. The IP view has no matching branch, so its
		/// root stays null. With no container, every root stays null and only the resets run.
		/// </summary>
		public void ResetComputerViews() {
			// Clear the old computer views
			_groupingView.RootEntry = null;
			_netNbHoodView.RootEntry = null;
			_activeDirView.RootEntry = null;
			_ipNetworkView.RootEntry = null;

			// Initialize the computer views
			InitializeComputerView(this._groupingView);
			InitializeComputerView(this._netNbHoodView);
			InitializeComputerView(this._activeDirView);
			InitializeComputerView(this._ipNetworkView);
							
			// Reset the computer views
			this._groupingView.ResetComputerView();
			this._netNbHoodView.ResetComputerView();
			this._activeDirView.ResetComputerView();
			this._ipNetworkView.ResetComputerView();
		} // method - ResetComputerViews

		public void SetSaveForCheckedNodes() {
		} // method - SetSaveForCheckedNodes
		
		/// <summary>
		/// Assigns the container, creates a root only when none exists (choosing the add method by
		/// comparing the view's identity against each field), and then calls LoadData(false)
		/// whether or not a root was just created. Any exception from these steps is caught and
		/// discarded, so a view can keep a new root even when its data load failed.
		/// </summary>
		public void InitializeComputerView(ComputerView computerView) {

			if(this._groupContainer == null) {
				return;
			} // if

			try {
				computerView.GroupContainer = _groupContainer;
				// For the IP view no branch matches, so its root stays as it is and LoadData runs
				// on it unchanged.
				if(computerView.RootEntry == null) {
					if(computerView == _groupingView) {
						computerView.RootEntry = _groupContainer.AddGrouping();
					}
					else if (computerView == _netNbHoodView) {
						computerView.RootEntry = this._groupContainer.AddNetworkNeighborhood();
					}
					else if (computerView == _activeDirView) {
						computerView.RootEntry = this._groupContainer.AddActiveDirectory();
					}
				} // if

				computerView.LoadData(false);
			} 
			catch(System.Exception)	{
			}
		} // method - InitializeComputerView

		public void ShowTreeView() {
			
			// The same mode is applied to all four views, so switching the source view later keeps
			// the chosen mode.
			_groupingView.ShowTreeView();
			_netNbHoodView.ShowTreeView();
			_activeDirView.ShowTreeView();
			_ipNetworkView.ShowTreeView();
		} // method - ShowTreeView

		public void ShowGridView() {

			_groupingView.ShowGridView();
			_netNbHoodView.ShowGridView();
			_activeDirView.ShowGridView();
			_ipNetworkView.ShowGridView();
		} // method - ShowGridView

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

		private void MyInitialization(BELMEDOR.Grouping.GroupContainer groupContainer, int featureNumber, bool liveView) {
			_featureNumber = featureNumber;
			_groupContainer = groupContainer;
			_liveView = liveView;

			_selectedGroupEntries = new System.Collections.ArrayList();

			// Computer views
			_groupingView = new ComputerView(_groupContainer, this._featureNumber, _liveView);
			_netNbHoodView = new ComputerView(_groupContainer, this._featureNumber, _liveView);
			_activeDirView = new ComputerView(_groupContainer, this._featureNumber, _liveView);
			_ipNetworkView = new ComputerView(_groupContainer, this._featureNumber, _liveView);

			// Suspend the layout for smooth control.
			this.SuspendLayout();

			// Configure computer views
			_groupingView.Dock = DockStyle.Top;
			_netNbHoodView.Dock = DockStyle.Top;
			_activeDirView.Dock = DockStyle.Top;
			_ipNetworkView.Dock = DockStyle.Top;

			// Docking is laid out from the last-added control first, so with all four docked Top,
			// the grouping view (added last) takes the top position.
			this.Controls.Add(_ipNetworkView);
			this.Controls.Add(_activeDirView);
			this.Controls.Add(_netNbHoodView);
			this.Controls.Add(_groupingView);
			
			this.Dock = DockStyle.Fill;

			// These self-subscriptions are what make assigning SelectedComputerViewType switch
			// views, and they are attached during construction so they are in place before any
			// outside code sets the type.
			this.GroupContainerChanged += new System.EventHandler(ComputerControl_GroupContainerChanged);
			this.SelectedComputerViewTypeChanged += new System.EventHandler(ComputerControl_SelectedComputerViewTypeChanged);

			// Resume layout.
			this.ResumeLayout();
		} // method - MyInitialization

		private void ComputerControl_GroupContainerChanged(object sender, System.EventArgs e) {

			if(_groupContainer == null) return;

		} // method - ComputerControl_GroupContainerChanged

		private void ComputerControl_SelectedComputerViewTypeChanged(object sender, System.EventArgs e) {

			// For example, NetworkNeighborhood selects _netNbHoodView; a value with no case keeps
			// the current view.
			switch(_selectedComputerViewType) {
				case ComputerViewType.Grouping:
					_selectedComputerView = _groupingView;
					break;
				case ComputerViewType.NetworkNeighborhood:
					_selectedComputerView = _netNbHoodView;
					break;
				case ComputerViewType.ActiveDirectory:
					_selectedComputerView = _activeDirView;
					break;
				case ComputerViewType.IPNetwork:
					_selectedComputerView = _ipNetworkView;
					break;
			} // switch

			// Null only when no type has matched since construction.
			if(_selectedComputerView == null)
				return;

			// The root is created on first selection; for the IP view, or while the container is
			// null, it stays null, so initialization runs again on every selection.
			if(_selectedComputerView.RootEntry == null){
				InitializeComputerView(_selectedComputerView);
			} // if

			_selectedComputerView.BringToFront();
		} // method - ComputerControl_SelectedComputerViewTypeChanged
	} // class - ComputerControl
} // namespace - BELMEDOR.UI.Common.Controls.AppPageComponents
