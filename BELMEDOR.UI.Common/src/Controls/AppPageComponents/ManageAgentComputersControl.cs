/*
 * Specializes the computer-selection panel for agent management: it adds install, uninstall,
 * set-as-local and set-as-remote actions and a feature view of three filters highlighted one at a
 * time, and it hides the base panel's add, group and permission items. The base constructor calls
 * the overridden InitializeRelatedTaskItems and InitializeDefaultViewSettings before this class's
 * constructor body runs, so those overrides build the items and pick the licensed-only tree first,
 * and MyInitialization then adjusts the trees. The four agent actions stay disabled until the
 * licensed-only tree reports a selection, and each filter click records its number in _selection
 * before forwarding to the shared click handler.
 */
using System;
using System.Windows.Forms;

using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class ManageAgentComputersControl : SelectComputersControl
	{

		#region  Member Data

		/// <summary>
		/// Agent actions; UpdateControls enables or disables all four together.
		/// </summary>
		protected RelatedTaskItem _installSKAgentItemTaskItem;
		protected RelatedTaskItem _uninstallSKAgentItemTaskItem;
		protected RelatedTaskItem _setasRemoteTaskItem;
		protected RelatedTaskItem _settasLocalTaskItem ;
		/// <summary>
		/// Parent header that the three filter items are nested under; it gets no Name or click
		/// handler.
		/// </summary>
		protected RelatedTaskItem _featureViewTaskItem;
		protected RelatedTaskItem _machinesWithAgentTaskItem;
		protected RelatedTaskItem _machinesWithoutAgentTaskItem;
		protected RelatedTaskItem _remoteMachinesTaskItem;

		/// <summary>
		/// Last chosen filter: 1 with agent, 2 without agent, 3 remote. A field initializer runs
		/// before the base constructor, so the value is already 1 during the virtual calls that
		/// constructor makes.
		/// </summary>
		protected int	 _selection = 1;


		#endregion

	

		#region Methods

		/// <summary>
		/// Constructor and Initialization
		/// </summary>
		public ManageAgentComputersControl(GroupContainer groupContainer,
			int featureNumber, int selectionNumber)
			: base(groupContainer, featureNumber, selectionNumber)
		{
			// Runs after the base constructor has created both trees, built the task items and
			// clicked the licensed-only view.
			MyInitialization();
		}

		#region Initialization

		private void MyInitialization()
		{
			// Only the licensed-only tree shows check boxes; the all-computers tree is shown
			// without them.
			_licensedOnlyTreeView.CheckBoxes = true;
			_licensedOnlyTreeView.LoadCheckState = false;
			_allComputersTreeView.CheckBoxes = false;
			// InitializeDefaultViewSettings has already clicked the licensed-only view, which
			// leaves _isLiveView false, so filter mode is turned on for the licensed-only tree
			// only.
			this.ComputerTreeView.MachineFilterMode = true;
		}
		#endregion

		#region Related Task Item Initialization and Event Handler Methods


		protected override void InitializeRelatedTaskItems()
		{
			// The agent items are added before the base call, so they come first in the navigator.
			_installSKAgentItemTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.InstallSKAgentTaskItem"), "" );
			_installSKAgentItemTaskItem.Name = "InstallSKAgent";
			_installSKAgentItemTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);

			_uninstallSKAgentItemTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.UninstallSKAgentTaskItem"), "" );
			_uninstallSKAgentItemTaskItem.Name = "UninstallSKAgent";
			_uninstallSKAgentItemTaskItem.Click +=new EventHandler(OnRelatedTaskItemClick);
			

			_relatedTaskNavigator.AddLine();
			_settasLocalTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.SetAsLocalTaskItem"), "" );
			_settasLocalTaskItem.Name = "Setaslocal";

			_settasLocalTaskItem.Click += new EventHandler(OnRelatedTaskItemClick); 
			
			
			_setasRemoteTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.SetAsRemoteTaskItem"), "" );
			_setasRemoteTaskItem.Name = "SetAsRemote";
			_setasRemoteTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);

			_relatedTaskNavigator.AddLine();
			_featureViewTaskItem = _relatedTaskNavigator.AddTaskItem( 
				LocalizableResources.GetString("string.FeatureView"), "" );
			
			// The three filters are children of the feature header and marked exclusive; the
			// without-agent filter starts highlighted.
			_machinesWithoutAgentTaskItem = _relatedTaskNavigator.AddTaskItem( _featureViewTaskItem, 
				LocalizableResources.GetString("string.MachineWithoutAgentTaskItem"), "" );
			_machinesWithoutAgentTaskItem.Name = "MachinewWithoutAgent";
			_machinesWithoutAgentTaskItem.Click += new EventHandler(OnmachinesWithoutAgentTaskItemClick);
			_machinesWithoutAgentTaskItem.IsExclusive =true;
			_machinesWithoutAgentTaskItem.Selected = true;
			_uninstallSKAgentItemTaskItem.Enabled = false;
			
			_machinesWithAgentTaskItem = _relatedTaskNavigator.AddTaskItem( _featureViewTaskItem, 
				LocalizableResources.GetString("string.MachineWithAgentTaskItem"), "" );
			_machinesWithAgentTaskItem.Name = "MachinewWithAgent";
			_machinesWithAgentTaskItem.Click += new EventHandler(OnmachinesWithAgentTaskItemClick);
			_machinesWithAgentTaskItem.IsExclusive = true;

			_remoteMachinesTaskItem = _relatedTaskNavigator.AddTaskItem( _featureViewTaskItem, 
				LocalizableResources.GetString("string.RemoteMachinesTaskItem"), "" );
			_remoteMachinesTaskItem.Name = "RemoteMachines";
			_remoteMachinesTaskItem.Click += new EventHandler(OnremoteMachinesTaskItemClick);
			_remoteMachinesTaskItem.IsExclusive = true;

			_relatedTaskNavigator.AddLine();

			
			// Builds the base items, which must exist before the lines below hide them.
			base.InitializeRelatedTaskItems ();

			// Bound to whichever tree ComputerTreeView returns at this moment; _isLiveView is
			// still false here, so only selection changes in the licensed-only tree reach
			// UpdateControls.
			this.ComputerTreeView.ComputerSelectionChanged+=new EventHandler(ComputerTreeView_AfterSelect);

			_installSKAgentItemTaskItem.Enabled = false;
			_uninstallSKAgentItemTaskItem.Enabled = false;
			_setasRemoteTaskItem.Enabled = false;
			_settasLocalTaskItem.Enabled = false;
			
			// Hiding rather than removing keeps these fields set for base code that still enables
			// and disables them.
			_addIPAddressTaskItem.Visible = false;
			_createNewComputerTaskItem.Visible = false;
			_createNewDomainTaskItem.Visible = false;
			_manageGroupsTaskItem.Visible = false;
			_specifyPermissionsTaskItem.Visible = false;


			// Each separator is checked because the base may leave a line field unassigned.
			if(_line1 != null)
				_line1.Visible = false;
			
			if(_line2 != null)
				_line2.Visible = false;
			
			if(_line3 != null)
				_line3.Visible = false;

			if(_line4 != null)
				_line4.Visible = false;

		}

		protected override void InitializeDefaultViewSettings()
		{
			// force a refresh so that the tab layout is fixed
			this.Refresh();
			
			// Unlike the base version, this always opens the licensed-only view with grouping and
			// does not check for licensed computers.
			_licensedOnlyViewTaskItem.PerformClick();
			_groupingViewTaskItem.PerformClick();
		}

        /// <summary>
        /// Default event handler, fire additional user event if registered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected override void OnRelatedTaskItemClick(object sender, System.EventArgs e)
		{

			// Senders that are not task items are ignored and raise nothing.
			RelatedTaskItem taskItem = sender as RelatedTaskItem; 
			if( taskItem == null )
				return;


			// Checked nodes are removed from the current tree and the group container is saved
			// straight away, before the base handler raises RelatedTaskItemClicked.
			if( taskItem.Name == "DeleteSelectedItems" )
			{
                ComputerTreeView.DeleteCheckedNodes();
                
                //Save the group
				_groupContainer.Save();
			}

			base.OnRelatedTaskItemClick (sender, e);
		
		}

		protected void OnmachinesWithoutAgentTaskItemClick(object sender, EventArgs e)
		{
			// Order: highlight, record the filter, refresh enable states, then forward so
			// listeners get RelatedTaskItemClicked with this item as sender; its name matches none
			// of the base handler's cases.
			ProcessFeatureViewTaskItemClick( 2 );
			_selection = 2;
			UpdateControls();
			OnRelatedTaskItemClick( sender, e );
		}
		
		protected void OnmachinesWithAgentTaskItemClick(object sender, EventArgs e)
		{
			ProcessFeatureViewTaskItemClick( 1 );
			_selection = 1;
			UpdateControls();
			OnRelatedTaskItemClick( sender, e );
		}
		
		protected void OnremoteMachinesTaskItemClick(object sender, EventArgs e)
		{
			ProcessFeatureViewTaskItemClick( 3 );
			_selection = 3;
			UpdateControls();
			OnRelatedTaskItemClick( sender, e );
		}

		protected void OnlocalMachineTaskItemClick(object sender, EventArgs e)
		{
			// Passing 4 matches no filter, so all three highlights are cleared; _selection is left
			// unchanged.
			ProcessFeatureViewTaskItemClick( 4 );
		}

		/// <summary>
		/// Performs all duties for Feature View Task Item click on TreeView
		/// </summary>
		/// <param name="nFeature"></param>
		protected virtual void ProcessFeatureViewTaskItemClick(  int nFeature )
		{
			// first clear selected state
			 _machinesWithAgentTaskItem.Selected = false;
			_machinesWithoutAgentTaskItem.Selected = false;
			_remoteMachinesTaskItem.Selected = false;

			// 1 maps to with agent, 2 to without agent, 3 to remote; any other value leaves all
			// three cleared.
			if( nFeature == 1)
				_machinesWithAgentTaskItem.Selected = true;
			else if( nFeature == 2)
				_machinesWithoutAgentTaskItem.Selected = true;
			else if( nFeature == 3)
				_remoteMachinesTaskItem.Selected = true;

			// Repaints so the changed highlights show at once.
			_machinesWithoutAgentTaskItem.Refresh();
			_machinesWithAgentTaskItem.Refresh();
			_remoteMachinesTaskItem.Refresh();

		}


		#endregion

		#region Machine Manage Event Handing 
		
		/// <summary>
		/// Default Event Handler on Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ComputerTreeView_AfterSelect(object sender, EventArgs e)
		{
			// Wired to the tree's ComputerSelectionChanged event in InitializeRelatedTaskItems,
			// not to AfterSelect.
			UpdateControls();
		}
			#endregion
		#endregion

		#region Update Controls
		protected void UpdateControls()
		{
			// All four actions follow whether anything is selected, whichever filter _selection
			// holds.
			bool isAnySelected = this.ComputerTreeView.IsAnySelected();
			_installSKAgentItemTaskItem.Enabled = isAnySelected;
			_uninstallSKAgentItemTaskItem.Enabled = isAnySelected;
			_setasRemoteTaskItem.Enabled = isAnySelected;
			_settasLocalTaskItem.Enabled = isAnySelected;
		}
		#endregion
	}
}
