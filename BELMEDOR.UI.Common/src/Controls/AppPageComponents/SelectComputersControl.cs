/*
 * Hosts two computer trees, the all-computers tree and the licensed-only tree, inside the page
 * content panel and builds the task navigator that switches between them, picks the views they
 * show and offers tree and add actions. _isLiveView decides which tree the ComputerTreeView
 * property returns, so actions and queries go to the tree currently in front. The constructor
 * creates the trees before calling the virtual InitializeRelatedTaskItems and
 * InitializeDefaultViewSettings, so derived overrides run before their own constructors finish. A
 * click runs its specific handler, then OnRelatedTaskItemClick dispatches on the item's Name and
 * raises RelatedTaskItemClicked, while tree events set the enabled state of the permission and add
 * items.
 */
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	using System;
	using System.Windows.Forms;
	using BELMEDOR.Grouping;
	using BELMEDOR.UI.Common.Controls;


	/// <summary>
	/// Passed as the parent to both ComputerTreeView instances through IComputerTreeViewParent.
	/// </summary>
	public class SelectComputersControl : AppPageContentTaskPanel, IComputerTreeViewParent
	{
		#region Member Data

		/// <summary>
		/// Enabled only while the current tree has a selection; see OnComputerSelectionChanged.
		/// </summary>
		protected RelatedTaskItem _specifyPermissionsTaskItem;
		protected RelatedTaskItem _manageGroupsTaskItem;
		/// <summary>
		/// The three add items start disabled and are enabled from the selected node's group entry
		/// in OnComputerTreeViewAfterSelect.
		/// </summary>
		protected RelatedTaskItem _createNewComputerTaskItem;
		protected RelatedTaskItem _createNewDomainTaskItem;
		protected RelatedTaskItem _addIPAddressTaskItem; 
		protected RelatedTaskItem _computerViewTaskItem;
		/// <summary>
		/// The four view items are not exclusive, so several views can be selected at once;
		/// ProcessComputerViewTaskItemClick keeps at least one selected.
		/// </summary>
		protected RelatedTaskItem _groupingViewTaskItem;
		protected RelatedTaskItem _netNbHoodViewTaskItem;
		protected RelatedTaskItem _activeDirViewTaskItem;
		protected RelatedTaskItem _ipNetworkViewTaskItem;
		protected RelatedTaskItem _licensingViewTaskItem;
		/// <summary>
		/// The licensing items choose the tree: licensed-only sets _isLiveView false, all computers
		/// sets it true.
		/// </summary>
		protected RelatedTaskItem _licensedOnlyViewTaskItem;
		protected RelatedTaskItem _licensingAllViewTaskItem;
		protected RelatedTaskItem _treeViewClearAllTaskItem;
		protected RelatedTaskItem _treeViewSelectAllTaskItem;
		protected RelatedTaskItem _treeViewCollapseAllTaskItem; 
		protected RelatedTaskItem _treeViewExpandAllTaskItem;
	
		
		/// <summary>
		/// Separators are kept in fields so derived classes can hide them.
		/// </summary>
		protected LinePanel _line1;
		protected LinePanel _line2;		
		protected LinePanel _line3;
		protected LinePanel _line4;
		protected LinePanel _line5;
		protected LinePanel _line6;

		protected ComputerTreeView _allComputersTreeView;
		protected ComputerTreeView _licensedOnlyTreeView;

		protected GroupContainer _groupContainer;

		protected int _featureNumber;
		protected int _selectionNumber;
		/// <summary>
		/// False until the all-computers item is clicked, so ComputerTreeView starts on the
		/// licensed-only tree.
		/// </summary>
		protected bool _isLiveView;

		/// <summary>
		/// Set while the licensed-only view is active; it keeps the add items disabled whatever
		/// node is selected.
		/// </summary>
		private bool disableAllAdd = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Public Event Handling

		/// <summary>
		/// Re-raised from either tree, with that tree as sender.
		/// </summary>
		public event EventHandler	ComputerSelectionChanged;
		/// <summary>
		/// Raised at the end of OnRelatedTaskItemClick for each task item click.
		/// </summary>
		public event EventHandler	RelatedTaskItemClicked;
		


		#endregion

		#region Public Member Properties

		public GroupContainer GroupContainer
		{
			get
			{
				return _groupContainer;
			}
		}
		
		

		public ComputerTreeView ComputerTreeView
		{
			get
			{
				// Reads _isLiveView on every call, so a reference taken earlier keeps pointing to
				// the old tree after a licensing switch.
				if(_isLiveView)
					return _allComputersTreeView;
				else
					return _licensedOnlyTreeView;
			}
		}

		public int Feature
		{
			get
			{
				return _featureNumber;
			}
			set
			{
				_featureNumber = value;
			}
		}

		/// <summary>
		/// Stored as given by the constructor; no range check is made.
		/// </summary>
		public int SelectionNumber
		{
			get{ return _selectionNumber;}
			set{ _selectionNumber = value;}
		}

		public bool IsLiveViewSelected
		{
			get{	return _isLiveView; }
		}
		
		/// <summary>
		/// These read the items' Selected flags, so more than one can be true at once.
		/// </summary>
		public bool IsGroupingViewSelected
		{
			get{ return _groupingViewTaskItem.Selected; }
		}

		public bool IsNetworkNeighborhoodViewSelected
		{
			get{ return _netNbHoodViewTaskItem.Selected; }
		}

		public bool IsActiveDirectoryViewSelected
		{
			get{ return _activeDirViewTaskItem.Selected; }
		}

		public bool IsIPNetworkViewSelected
		{
			get{ return _ipNetworkViewTaskItem.Selected; }
		}

		/// <summary>
		/// The Active Directory item starts disabled; setting this to true lets SelectComputerView
		/// select it.
		/// </summary>
		public bool ActiveDirectoryTaskItemEnabled
		{
			get
			{
				return _activeDirViewTaskItem.Enabled;
			}
			set
			{
				_activeDirViewTaskItem.Enabled = value;
			}
		}
		
		public bool IPNetworkTaskItemEnabled
		{
			get
			{
				return _ipNetworkViewTaskItem.Enabled;
			}
			set
			{
				_ipNetworkViewTaskItem.Enabled = value;
			}
		}

		#endregion

		#region Member Methods

		public SelectComputersControl(GroupContainer groupContainer, int featureNumber, int selectionNumber)
		{
			// Fields are stored before MyInitialization because the virtual methods it calls may
			// read them.
			_groupContainer = groupContainer;
			_featureNumber = featureNumber;
			_selectionNumber = selectionNumber;

			InitializeComponent();

			MyInitialization();
		}

		public void SelectComputerView(ComputerViewType viewType)
		{
			SelectComputerView(viewType, true);
		}

		public void SelectComputerView(ComputerViewType viewType, bool selectedValue)
		{
			//don't select on if control is disabled
			if( viewType == ComputerViewType.Grouping && _groupingViewTaskItem.Enabled )
				_groupingViewTaskItem.Selected = selectedValue;
			else if( viewType == ComputerViewType.NetworkNeighborhood && _netNbHoodViewTaskItem.Enabled )
				_netNbHoodViewTaskItem.Selected = selectedValue;
			else if( viewType == ComputerViewType.ActiveDirectory && _activeDirViewTaskItem.Enabled)
				_activeDirViewTaskItem.Selected = selectedValue;
			else if( viewType == ComputerViewType.IPNetwork && _ipNetworkViewTaskItem.Enabled )
				_ipNetworkViewTaskItem.Selected = selectedValue;

			// Both trees are reset even when the item was disabled and left unselected; for
			// example, asking for ActiveDirectory while that item is disabled still resets both
			// trees to that view type.
			_allComputersTreeView.ResetView(viewType);
			_licensedOnlyTreeView.ResetView(viewType);
		}

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
                // References are dropped after components are disposed; the trees themselves were
                // added to the content panel's controls.
                _allComputersTreeView = null;
                _licensedOnlyTreeView = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#endregion

		#region Protected Methods and Event Handler Methods

		/// <summary>
		/// Initializes Computer Tree view and member globals.
		/// </summary>
		private void MyInitialization()
		{

			// Both trees must exist before InitializeRelatedTaskItems, because derived overrides
			// and the ComputerTreeView property use them.
			_allComputersTreeView = new ComputerTreeView(this, true);
			_licensedOnlyTreeView = new ComputerTreeView(this, false);

			
			// Layout is suspended while the trees are added and the navigator is filled, then
			// resumed with a forced layout pass.
			this.SuspendLayout();

			_contentPanel.Font = UIManager.Font.AppPageContentTitle;
			_contentPanel.InnerPanel.Controls.Add(this._allComputersTreeView);
			_contentPanel.InnerPanel.Controls.Add(this._licensedOnlyTreeView);
			_contentPanel.TitleText = LocalizableResources.GetString("string.ComputerView" );
			
			// have treeview edit node labels
			_allComputersTreeView.LabelEdit = true;
			
			// Both trees share the same handlers, and those handlers query the current tree
			// through ComputerTreeView rather than the sender.
			_allComputersTreeView.ComputerSelectionChanged += new EventHandler(OnComputerSelectionChanged);
			_allComputersTreeView.AfterSelect += new TreeViewEventHandler(OnComputerTreeViewAfterSelect);

			// have treeview edit node labels
			_licensedOnlyTreeView.LabelEdit = true;
			
			_licensedOnlyTreeView.ComputerSelectionChanged += new EventHandler(OnComputerSelectionChanged);
			_licensedOnlyTreeView.AfterSelect += new TreeViewEventHandler(OnComputerTreeViewAfterSelect);
			
			// Virtual: a derived override runs here, before the derived constructor body.
			InitializeRelatedTaskItems();

			//  resume the layout and perform initialization code after this call.
			this.ResumeLayout(true);

			// force a refresh so that the tab layout is fixed
			this.Refresh();

			// set up view containers to their default settings
			InitializeDefaultViewSettings();
		}

		protected override void OnParentVisibleChanged(EventArgs e)
		{
			base.OnParentVisibleChanged (e);
			// Moves focus to the current tree each time the parent's visibility changes.
			this.ComputerTreeView.Focus();
		}

		protected virtual void InitializeRelatedTaskItems()
		{
			// Items appear in the navigator in the order they are added here, and AddLine inserts
			// a separator between groups.
			_specifyPermissionsTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.SpecifyPermissions" ), "" );
			_specifyPermissionsTaskItem.Name = "SpecifyPermissions";
			_specifyPermissionsTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);

			_line1 = _relatedTaskNavigator.AddLine( );
				
			_manageGroupsTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.ManageGroups" ), "" );
			_manageGroupsTaskItem.Name = "ManageGroups";
			_manageGroupsTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);
			
			_line2 = _relatedTaskNavigator.AddLine( );

			_computerViewTaskItem = _relatedTaskNavigator.AddTaskItem( LocalizableResources.GetString("string.ComputerView" ), "" );
			// The four view items are children of the computer view header, which gets no Name or
			// handler.
			_groupingViewTaskItem = _relatedTaskNavigator.AddTaskItem( _computerViewTaskItem,
				LocalizableResources.GetString("string.GroupView" ), "" );
			_groupingViewTaskItem.Name = "GroupingView";
			_groupingViewTaskItem.IsExclusive = false;
			_groupingViewTaskItem.Click += new System.EventHandler(this._groupingViewTaskItem_Click);
			
			_netNbHoodViewTaskItem = _relatedTaskNavigator.AddTaskItem( _computerViewTaskItem,
				LocalizableResources.GetString("string.DomainView" ), "" );
			_netNbHoodViewTaskItem.Name = "NetworkNeighborhoodView";
			_netNbHoodViewTaskItem.IsExclusive = false;
			_netNbHoodViewTaskItem.Click += new System.EventHandler(this._netNbHoodViewTaskItem_Click);
			
			_activeDirViewTaskItem = _relatedTaskNavigator.AddTaskItem( _computerViewTaskItem,
				LocalizableResources.GetString("string.ActiveDirView" ), "" ); 
			_activeDirViewTaskItem.IsExclusive = false;
			_activeDirViewTaskItem.Name = "ActiveDirectoryView";
			_activeDirViewTaskItem.Enabled = false;
			_activeDirViewTaskItem.Click += new System.EventHandler(_activeDirViewTaskItem_Click);

			_ipNetworkViewTaskItem = _relatedTaskNavigator.AddTaskItem( _computerViewTaskItem,
				LocalizableResources.GetString("string.IPAddressView" ), "" );
			_ipNetworkViewTaskItem.IsExclusive = false;
			_ipNetworkViewTaskItem.Name = "IPNetworkView";
			_ipNetworkViewTaskItem.Click += new System.EventHandler(this._ipNetworkViewTaskItem_Click);
			
			
			
			_line5 = _relatedTaskNavigator.AddLine( );

			_createNewDomainTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.CreateNewDomain" ), "" );
			_createNewDomainTaskItem.Name = "CreateNewDomain";
			_createNewDomainTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);
			_createNewDomainTaskItem.Enabled = false;

			_createNewComputerTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.CreateNewComputer" ), "" );
			_createNewComputerTaskItem.Name = "CreateNewComputer";
			_createNewComputerTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);
			_createNewComputerTaskItem.Enabled = false;
			
			_addIPAddressTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.AddIPAddress" ), "" );
			_addIPAddressTaskItem.Name = "AddIPAddress";
			_addIPAddressTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);
			_addIPAddressTaskItem.Enabled = false;
 
			_line4 = _relatedTaskNavigator.AddLine( );

			_licensingViewTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.LicensingView" ), "" );
			
			// The two licensing items are children of the licensing header; their clicks decide
			// which tree is current.
			_licensedOnlyViewTaskItem = _relatedTaskNavigator.AddTaskItem( _licensingViewTaskItem,
				LocalizableResources.GetString("string.LicensedOnlyView" ), "" );
			_licensedOnlyViewTaskItem.Name = "LicensedComputersOnly";
			_licensedOnlyViewTaskItem.Click += new System.EventHandler(this._licensedOnlyViewTaskItem_Click);
			
			_licensingAllViewTaskItem = _relatedTaskNavigator.AddTaskItem(  _licensingViewTaskItem,
				LocalizableResources.GetString("string.LicensingAllView" ), "" );
			_licensingAllViewTaskItem.Name = "AllComputers";
			_licensingAllViewTaskItem.Click += new System.EventHandler(this._licensingAllViewTaskItem_Click);
		
			_line6 = _relatedTaskNavigator.AddLine( );
		
			// The tree actions work on whichever tree ComputerTreeView returns at click time.
			_treeViewClearAllTaskItem = _relatedTaskNavigator.AddTaskItem( LocalizableResources.GetString("string.TreeViewClearAll" ), "" );
			_treeViewClearAllTaskItem.Name = "TreeViewClearAll";
			_treeViewClearAllTaskItem.Click += new System.EventHandler(this._treeViewClearAllTaskItem_Click);

			_treeViewCollapseAllTaskItem = _relatedTaskNavigator.AddTaskItem( LocalizableResources.GetString("string.TreeViewCollapseAll" ), "" );
			_treeViewCollapseAllTaskItem.Name = "TreeViewCollapseAll";
			_treeViewCollapseAllTaskItem.Click += new System.EventHandler(this._treeViewCollapseAllTaskItem_Click);
		
			_treeViewExpandAllTaskItem = _relatedTaskNavigator.AddTaskItem( LocalizableResources.GetString("string.TreeViewExpandAll" ), "" );
			_treeViewExpandAllTaskItem.Name = "TreeViewExpandAll";
			_treeViewExpandAllTaskItem.Click += new System.EventHandler(this._treeViewExpandAllTaskItem_Click);

		}

		protected virtual void InitializeDefaultViewSettings()
		{
			// doesAnyLicensedComputerExist returns false, so the else branch runs: the
			// all-computers view, then grouping and network neighborhood both selected, each click
			// resetting the tree view.
			if(doesAnyLicensedComputerExist())
			{
				_licensedOnlyViewTaskItem.PerformClick();
				_groupingViewTaskItem.PerformClick();
			}
			else
			{
				_licensingAllViewTaskItem.PerformClick();
				_groupingViewTaskItem.PerformClick();
				_netNbHoodViewTaskItem.PerformClick();
			}
		}

		private bool doesAnyLicensedComputerExist()
		{
			// Returns false unconditionally.
			return false;
		}

		/// <summary>
		/// Performs all duties for Computer View Task Item click on TreeView
		/// </summary>
		/// <param name="computerViewType"></param>
		/// <param name="taskItem"></param>
		protected virtual void ProcessComputerViewTaskItemClick( ComputerViewType computerViewType, RelatedTaskItem taskItem )
		{
			// first invert selected state
			taskItem.Selected = !taskItem.Selected;

			// if everything's unselected, then just reselect the item and return
			if( !_groupingViewTaskItem.Selected && !_netNbHoodViewTaskItem.Selected
				&& !_activeDirViewTaskItem.Selected && !_ipNetworkViewTaskItem.Selected )
			{
				// Example: with only grouping selected, clicking grouping turns it off and leaves
				// all four off, so it is turned back on and the view is not reset.
				taskItem.Selected = !taskItem.Selected;
				return;
			}
				
			taskItem.Refresh();
	
			this.Cursor = Cursors.WaitCursor;
			
			
			// The tree is reset to the clicked item's view type whether the click turned that item
			// on or off.
			this.ComputerTreeView.ResetView( computerViewType );

			// bring computertreeview to front
			this.ComputerTreeView.BringToFront();

			this.Cursor = Cursors.Default;
		}

		#region Computer View Task Item Click Event Handler Methods

		/// <summary>
		/// Checks the Grouping Task Item for changes and calls ProcessComputerViewTaskItemClick
		/// </summary>
		protected void _groupingViewTaskItem_Click(object sender, System.EventArgs e)
		{
			// The item's state changes before OnRelatedTaskItemClick, so RelatedTaskItemClicked
			// listeners see the new selection.
			ProcessComputerViewTaskItemClick( ComputerViewType.Grouping, _groupingViewTaskItem );
			OnRelatedTaskItemClick( sender, e );
		}

		/// <summary>
		/// Checks the Network Hood Task Item for changes and calls ProcessComputerViewTaskItemClick
		/// </summary>
		protected void _netNbHoodViewTaskItem_Click(object sender, System.EventArgs e)
		{
			ProcessComputerViewTaskItemClick( ComputerViewType.NetworkNeighborhood, _netNbHoodViewTaskItem );
			OnRelatedTaskItemClick( sender, e );
		}

		/// <summary>
		/// Checks the Active Directory Task Item for changes and calls ProcessComputerViewTaskItemClick
		/// </summary>
		protected void _activeDirViewTaskItem_Click(object sender, System.EventArgs e)
		{
			ProcessComputerViewTaskItemClick( ComputerViewType.ActiveDirectory, _activeDirViewTaskItem );
			OnRelatedTaskItemClick( sender, e );
		}

		/// <summary>
		/// Checks the IP Network Task Item for changes and calls ProcessComputerViewTaskItemClick
		/// </summary>
		protected void _ipNetworkViewTaskItem_Click(object sender, System.EventArgs e)
		{
			ProcessComputerViewTaskItemClick( ComputerViewType.IPNetwork, _ipNetworkViewTaskItem );
			OnRelatedTaskItemClick( sender, e );
		}

			#endregion

		#region Tree View and Detail Document View Task Item Click Event Handler Methods

		/// <summary>
		/// These only forward, so any work is left to RelatedTaskItemClicked listeners.
		/// </summary>
		protected void _treeViewTaskItem_Click(object sender, System.EventArgs e)
		{
			OnRelatedTaskItemClick( sender, e );
		}

		protected void _detailViewTaskItem_Click(object sender, System.EventArgs e)
		{
			OnRelatedTaskItemClick( sender, e );
		}

			#endregion

		#region Licensed and All Computer Task Item Click Event Handler Methods

		/// <summary>
		/// Switches to the licensed computers only view and calls ProcessLicenseViewTaskItemClick
		/// </summary>
		protected void _licensedOnlyViewTaskItem_Click(object sender, System.EventArgs e)
		{
			// False selects the licensed-only tree; the forward then sets disableAllAdd and
			// disables the add items.
			ProcessLicenseViewTaskItemClick( false );
			OnRelatedTaskItemClick( sender, e );
		}
		#endregion


		protected void _treeViewClearAllTaskItem_Click(object sender, System.EventArgs e)
		{
			// Runs on the current tree, then forwards; the tree action names match no case in
			// OnRelatedTaskItemClick, so only RelatedTaskItemClicked is raised.
			this.ComputerTreeView.ClearAllNodes();
			OnRelatedTaskItemClick( sender, e );
		}
		
		protected void _treeViewSelectAllTaskItem_Click(object sender, System.EventArgs e)
		{
			this.ComputerTreeView.SelectAllNodes();
			OnRelatedTaskItemClick( sender, e );
		}
		protected void _treeViewCollapseAllTaskItem_Click(object sender, System.EventArgs e)
		{
			this.ComputerTreeView.CollapseAllNodes();
			OnRelatedTaskItemClick( sender, e );
		}
		
		protected void _treeViewExpandAllTaskItem_Click(object sender, System.EventArgs e)
		{
			this.ComputerTreeView.ExpandAllNodes();
			OnRelatedTaskItemClick( sender, e );
		}

		protected void _licensingAllViewTaskItem_Click(object sender, System.EventArgs e)
		{
			// True selects the all-computers tree; the forward then disables the add items and
			// clears disableAllAdd, so the next tree selection can enable them again.
			ProcessLicenseViewTaskItemClick( true );
			OnRelatedTaskItemClick( sender, e );
		}


		/// <summary>
		/// This procedure calls all subsequent methods and procedures for Licensed And All Computers Task Item click:
		/// switching between AllComputersTreeView and LicensedOnlyTreeView and bringing the computer tree view to front.
		/// </summary>
		/// <param name="isLiveViewSelected"></param>
		protected virtual void ProcessLicenseViewTaskItemClick( bool isLiveViewSelected )
		{
			// Both Selected flags and _isLiveView are set together, so exactly one licensing item
			// ends up selected.
			_licensedOnlyViewTaskItem.Selected = !isLiveViewSelected;
			_licensingAllViewTaskItem.Selected = isLiveViewSelected;
			// _isLiveView must change before the calls below, because ComputerTreeView reads it to
			// pick the tree to reset and bring to front.
			_isLiveView = isLiveViewSelected;

			_licensedOnlyViewTaskItem.Refresh();
			_licensingAllViewTaskItem.Refresh();
			
			this.Cursor = Cursors.WaitCursor;
			
			//this is the call that switches between all computers and licensed only computers
			this.ComputerTreeView.ResetLiveViewSelection();

			// bring computertreeview to front
			this.ComputerTreeView.BringToFront();

			this.Cursor = Cursors.Default;
		}

		protected virtual void OnRelatedTaskItemClick(object sender, System.EventArgs e)
		{
			RelatedTaskItem taskItem = sender as RelatedTaskItem;
			if( taskItem == null )
				return;

			
			// Names must match the Name values set in InitializeRelatedTaskItems; an item whose
			// name matches no case only raises RelatedTaskItemClicked.
			if( taskItem.Name == "CreateNewDomain" )
				this.ComputerTreeView.CreateNewDomain();
			else if( taskItem.Name == "CreateNewComputer" )
				this.ComputerTreeView.CreateNewComputer();
			else if( taskItem.Name == "IPNetworkView" )
			{
				// do nothing
			}
			else if( taskItem.Name == "AddIPAddress" )
			{
				// mark all nodes on both trees down to the IP level
				_allComputersTreeView.MarkIPNetForRest = true;
				// Set on both trees so the mark holds whichever tree is current.
				_licensedOnlyTreeView.MarkIPNetForRest = true;
			}
			else if( taskItem.Name == "LicensedComputersOnly" )
			{
				// The flag is set before disabling, so later AfterSelect events keep the add items
				// off.
				disableAllAdd = true;
				DisableAllAddItems();
			}
			else if( taskItem.Name == "AllComputers")
			{
				// Disabled here; OnComputerTreeViewAfterSelect enables them again once a node is
				// selected.
				DisableAllAddItems();
				disableAllAdd = false;
			}
			// Raised for each task item sender, including those handled above.
			if( RelatedTaskItemClicked != null )
				RelatedTaskItemClicked( sender, e );
		}

		private void DisableAllAddItems()
		{
			_createNewDomainTaskItem.Enabled = false;
			_createNewComputerTaskItem.Enabled = false;
			_addIPAddressTaskItem.Enabled = false;
		}

		private void OnComputerSelectionChanged(object sender, EventArgs e)
		{
			// Follows the current tree's selection even when the event came from the other tree.
			_specifyPermissionsTaskItem.Enabled = this.ComputerTreeView.IsAnySelected();
            if (ComputerSelectionChanged != null)
                ComputerSelectionChanged(sender, e);

		}

		private void OnComputerTreeViewAfterSelect(object sender, TreeViewEventArgs e)
		{
			ComputerTreeNode computerTreeNode = e.Node as ComputerTreeNode;
			// A node that is not a ComputerTreeNode, or an active licensed-only view, disables all
			// three add items.
			if( computerTreeNode == null || disableAllAdd)
			{
				DisableAllAddItems();
				return;
			}

			GroupEntry groupEntry = computerTreeNode.GroupEntry;
			// A node without a group entry returns early and leaves the add items as they were.
			if( groupEntry == null )
				return;
		
			// Create domain needs a DOMAIN entry that is not of manual origin, not a machine
			// group, and has SubType 2; create computer needs a DOMAIN entry of manual origin, so
			// the two are never enabled together.
			_createNewDomainTaskItem.Enabled = (groupEntry.IsGroupType(GroupTypeEnum.DOMAIN) && !groupEntry.IsGroupState(GroupStateEnum.ORIGIN_MANUAL)
				&& !groupEntry.IsGroupType(GroupTypeEnum.MACHINE_GROUP) && (groupEntry.SubType == 2));

			_createNewComputerTaskItem.Enabled = groupEntry.IsGroupType(GroupTypeEnum.DOMAIN) && groupEntry.IsGroupState(GroupStateEnum.ORIGIN_MANUAL);

			// Add IP address depends only on the entry being an IP network.
			_addIPAddressTaskItem.Enabled = groupEntry.IsGroupType(GroupTypeEnum.IP_NETWORK);

		}

		#endregion
	}
}
