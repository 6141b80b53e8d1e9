/*
 * Adapts SelectComputersControl for managing licensed computers. It turns on check boxes in the
 * licensed-only tree, adds a delete item and two exclusive feature view items before the base
 * items, and hides several base items and lines. A feature view click passes a feature number to
 * ProcessFeatureViewTaskItemClick, which marks the matching item. The click then goes through
 * OnRelatedTaskItemClick, which deletes the checked nodes and saves the group container before the
 * base handling runs.
 */
using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Microsoft.Win32;
using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	public class ManageLicensedComputersControl: SelectComputersControl
	{
		protected RelatedTaskItem		_deleteSelectedItemTaskItem;

		protected RelatedTaskItem		_featureViewTaskItem;
		protected RelatedTaskItem			_inventoryViewTaskItem;
		protected RelatedTaskItem			      _pushInstallViewTaskItem;
		
		public ManageLicensedComputersControl(GroupContainer groupContainer, int featureNumber, int selectionNumber): base(groupContainer, featureNumber, selectionNumber)
		{
			MyInitialization();
		}

		public RelatedTaskItem RemoveLicenseTaskItem
		{
			get	{ return _deleteSelectedItemTaskItem; }
		}

		#region Initialization

		private void MyInitialization()
		{
			// Check boxes on the licensed-only tree give DeleteSelectedItems the checked nodes to
			// act on; LoadCheckState is turned off, and the all-computers tree gets no boxes.
			_licensedOnlyTreeView.CheckBoxes			= true;
			_licensedOnlyTreeView.LoadCheckState		= false;
			_allComputersTreeView.CheckBoxes			= false;
		}

		protected override  void InitializeRelatedTaskItems()
		{
			// Initialization of RelatedTaskItems 
			_deleteSelectedItemTaskItem			= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.DeleteSelectedItems"), "");
			// Starts disabled; UpdateControls enables it when the tree reports any selection.
			_deleteSelectedItemTaskItem.Name = "DeleteSelectedItems";
			_deleteSelectedItemTaskItem.Enabled = false;
			_deleteSelectedItemTaskItem.Click += new EventHandler(OnRelatedTaskItemClick);

			_relatedTaskNavigator.AddLine();

			_featureViewTaskItem				= _relatedTaskNavigator.AddTaskItem(LocalizableResources.GetString("string.FeatureView"), "");
            // Both feature items are added under _featureViewTaskItem and marked exclusive.
            _inventoryViewTaskItem				= _relatedTaskNavigator.AddTaskItem(_featureViewTaskItem, LocalizableResources.GetString("string.InventoryReporting"), "");
            _inventoryViewTaskItem.Name = "InventoryView";
            _inventoryViewTaskItem.Click += new EventHandler(OnInventoryViewRelatedTaskItemClick);
            _inventoryViewTaskItem.IsExclusive = true;

            _pushInstallViewTaskItem			= _relatedTaskNavigator.AddTaskItem(_featureViewTaskItem, LocalizableResources.GetString("string.SoftwareDeployment"), "");
            _pushInstallViewTaskItem.Name = "PushInstallView";
            _pushInstallViewTaskItem.Click += new EventHandler(OnPushInstallViewRelatedTaskItemClick);
            _pushInstallViewTaskItem.IsExclusive = true;

			_relatedTaskNavigator.AddLine();

			// The base items are added after this control's own items, and several of them are
			// then hidden.
			base.InitializeRelatedTaskItems();

			_addIPAddressTaskItem.Visible = false;
			_createNewComputerTaskItem.Visible = false;
			_createNewDomainTaskItem.Visible = false;
			_manageGroupsTaskItem.Visible = false;
			_specifyPermissionsTaskItem.Visible = false;

			// Each line is hidden only if it is not null.
			if (_line1 != null) _line1.Visible = false;
			if (_line2 != null) _line2.Visible = false;
			if (_line3 != null) _line3.Visible = false;
			if (_line4 != null) _line4.Visible = false;
		}

		protected override void InitializeDefaultViewSettings()
		{
			this.Refresh();
			// PerformClick runs each item's click handler, so the default view is set by the same
			// path as a user click; the inventory click selects its item through
			// ProcessFeatureViewTaskItemClick(0).
			_licensedOnlyViewTaskItem.PerformClick();
			_groupingViewTaskItem.PerformClick();
			_inventoryViewTaskItem.PerformClick();
		}

		#endregion

		#region Event Handling

		protected override void OnRelatedTaskItemClick(object sender, System.EventArgs e)
		{
			RelatedTaskItem task = sender as RelatedTaskItem;
			
			if(task == null)
				return;

			if(task.Name == "DeleteSelectedItems")
			{
				// The checked nodes are deleted and the group container saved at once, before the
				// base handler runs.
				ComputerTreeView.DeleteCheckedNodes();
				_groupContainer.Save();
			}

			base.OnRelatedTaskItemClick(sender, e);
		}

		protected void OnInventoryViewRelatedTaskItemClick(object sender, System.EventArgs e)
		{
			ProcessFeatureViewTaskItemClick(0);
			OnRelatedTaskItemClick(sender, e);
		}

		protected void OnPushInstallViewRelatedTaskItemClick(object sender, System.EventArgs e)
		{
			ProcessFeatureViewTaskItemClick(1);
			OnRelatedTaskItemClick(sender, e);
		}

		protected void OnmachinesWithoutAgentTaskItemClick(object sender, System.EventArgs e)
		{
			ProcessFeatureViewTaskItemClick(2);
			OnRelatedTaskItemClick(sender, e);
		}

		protected void OnremoteMachinesTaskItemClick(object sender, System.EventArgs e)
		{
			ProcessFeatureViewTaskItemClick(3);
			OnRelatedTaskItemClick(sender, e);
		}

		protected void OnlocalMachineTaskItemClick(object sender, System.EventArgs e)
		{
			ProcessFeatureViewTaskItemClick(4);
			OnRelatedTaskItemClick(sender, e);
		}

		/// <summary>
		/// Both items are cleared first; then 0 selects the inventory item and 1 the deployment
		/// item, while 2, 3, 4 or any other value leaves both cleared.
		/// </summary>
		protected virtual void ProcessFeatureViewTaskItemClick(int nFeature)
		{

			_inventoryViewTaskItem.Selected = false;
			_pushInstallViewTaskItem.Selected = false;

			if (nFeature == 0)
			{
				_inventoryViewTaskItem.Selected = true;
			}
			else if (nFeature == 1)
			{
				_pushInstallViewTaskItem.Selected = true;
			}
					
			_inventoryViewTaskItem.Refresh();
			_pushInstallViewTaskItem.Refresh();
		}


        #endregion

        #region Event
		private void ComputerTreeView_AfterSelect(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		protected void UpdateControls()
		{
			// The delete item follows the tree: with no node selected it is disabled.
			bool anySelected = ComputerTreeView.IsAnySelected();

			_deleteSelectedItemTaskItem.Enabled = anySelected;
		}

		#endregion
	}
}
